/*
 * Snaps an image's width-to-height ratio to the nearest supported ratio. Portrait images choose
 * from the targets 1, 0.8 and 0.7, landscape images from 1, 1.25 and 1.78. One method returns the
 * chosen label and the other returns a numeric value. Both methods use the same distance targets,
 * so they pick the same option for the same input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Utilities
{
    public static class CompatibleAspectRatioUtility
    {
        public const string AspectRatio11 = "1:1";

        public const string AspectRatio45 = "4:5";

        public const string AspectRatio54 = "5:4";

        public const string AspectRatio169 = "16:9";

        /// <summary>
        /// This label is matched against the target 0.7 in both methods.
        /// </summary>
        public const string AspectRatio114 = "1:1.41";

        public static string GetCompatibleAspectRatioAsString(bool isPortrait, double originalAspectRatio)
        {
            var selectedAspectRatioString = AspectRatio11;

            if (isPortrait)
            {
                // Each candidate is scored by its absolute distance from the input, and the lowest
                // score wins. Example: portrait 0.72 scores 0.28, 0.08 and 0.02, giving "1:1.41";
                // landscape 1.5 scores 0.5, 0.25 and 0.28, giving "5:4".
                selectedAspectRatioString =
                    new Dictionary<string, double>
                    {
                        { AspectRatio11, Math.Abs(1 - originalAspectRatio) },
                        { AspectRatio45, Math.Abs(0.8 - originalAspectRatio) },
                        { AspectRatio114, Math.Abs(0.7 - originalAspectRatio) }
            }.OrderBy(p => p.Value).First().Key;
            }
            else
            {
                selectedAspectRatioString =
                    new Dictionary<string, double>
                    {
                        { AspectRatio11, Math.Abs(1 - originalAspectRatio) },
                        { AspectRatio54, Math.Abs(1.25 - originalAspectRatio) },
                        { AspectRatio169, Math.Abs(1.78 - originalAspectRatio) }
                    }.OrderBy(p => p.Value).First().Key;
            }

            return selectedAspectRatioString;
        }

        public static double GetCompatibleAspectRatioAsDecimal(bool isPortrait, double originalAspectRatio)
        {
            double selectedAspectRatio;

            if (isPortrait)
            {
                // The returned value is the dictionary key, which is not always the number used
                // for the distance: 0.8f is a float widened to double, so it is not exactly 0.8,
                // and the last key differs from its 0.7 target.
                selectedAspectRatio =
                    new Dictionary<double, double>
                    {
                        { 1, Math.Abs(1 - originalAspectRatio) },
                        { 0.8f, Math.Abs(0.8 - originalAspectRatio) },
                        { 0.7092198729515076, Math.Abs(0.7 - originalAspectRatio) }
                    }.OrderBy(p => p.Value).First().Key;
            }
            else
            {
                // Example: landscape 1.8 scores 0.8, 0.55 and 0.02, so 1.7777777910232544 is
                // returned, not 1.78.
                selectedAspectRatio =
                    new Dictionary<double, double>
                    {
                        { 1, Math.Abs(1 - originalAspectRatio) },
                        { 1.25, Math.Abs(1.25 - originalAspectRatio) },
                        { 1.7777777910232544, Math.Abs(1.78 - originalAspectRatio) }
                    }.OrderBy(p => p.Value).First().Key;
            }

            return selectedAspectRatio;
        }
    }
}
