/*
 * Carries a content block together with the Android view that received focus, so one immutable
 * object gives a handler both.
 */
using Android.Views;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Droid.Events {
    public class SimplePostContentBlockFocusedEventArgs {
        public ChannelFeedItemContentBlock ContentBlock { get; }
        public View FocusedView { get; }

        public SimplePostContentBlockFocusedEventArgs(ChannelFeedItemContentBlock contentBlock, View view) {
            ContentBlock = contentBlock;
            FocusedView = view;
        }
    }
}
