/*
 * Converts plain text into paragraph HTML: each run of text becomes a p element, and longer runs
 * of line breaks add empty paragraphs holding a br.
 */
using System;
using System.Text.RegularExpressions;

namespace PrivoDex.Core.Utilities
{
    public static class QuillUtility
    {
        public static string ConvertToQuillFormat(string rawText)
        {
            // Null, empty or whitespace-only input is returned unchanged, with no tags.
            if (string.IsNullOrWhiteSpace(rawText))
            {
                return rawText;
            }

            // Matches alternate between runs of line breaks and runs of other characters.
            var pattern = @"(\r\n|\r|\n)+|([^\r\n]+)";
            var matches = Regex.Matches(rawText, pattern);
            var result = "<p>";
            var newLineCount = 0;
            for (int i = 0; i < matches.Count; i++)
            {
                var match = matches[i];
                if (match.ToString().Contains("\n"))
                {
                    // A run holding N line feeds gives N; for example "\r\n\r\n" splits into three
                    // parts, so the count is 2.
                    newLineCount = Regex.Split(match.ToString(), "\n").Length - 1;
                    continue;
                }
                if (newLineCount > 0)
                {
                    result += "</p>";
                    result += GetParagraphAndBreakTags(newLineCount);
                }

                result += (newLineCount > 0 ? "<p>" : "") + match;
                newLineCount = 0;
            }
            result += "</p>";

            return result;
        }

        #region Helpers
        /// <summary>
        /// Tracing "a\n\n\nb": the count is 3, this yields two empty paragraphs, and the result is
        /// "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;&lt;br&gt;&lt;/p&gt;&lt;p&gt;&lt;br&gt;&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;";
        /// a single newline adds none.
        /// </summary>
        private static string GetParagraphAndBreakTags(int count)
        {
            if (count > 1)
            {
                var tags = "";
                for (int i = 1; i < count; i++)
                {
                    tags += "<p><br></p>";
                }

                return tags;
            }

            return "";
        }
        #endregion
    }
}
