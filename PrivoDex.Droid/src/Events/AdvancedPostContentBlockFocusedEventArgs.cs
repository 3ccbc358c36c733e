/*
 * Immutable event data pairing a feed content block with the Android view that received focus for
 * it, both set once in the constructor.
 */
using Android.Views;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Droid.Events
{
    public class AdvancedPostContentBlockFocusedEventArgs
    {
        public AdvancedPostContentBlockFocusedEventArgs(ChannelFeedItemContentBlock contentBlock, View view)
        {
            ContentBlock = contentBlock;
            FocusedView = view;
        }

        public ChannelFeedItemContentBlock ContentBlock { get; }

        public View FocusedView { get; }
    }
}
