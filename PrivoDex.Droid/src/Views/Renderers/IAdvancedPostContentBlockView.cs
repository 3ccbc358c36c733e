using System;

using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Events;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// An editor view of one advanced post block; it reports which of its inputs got the focus.
    /// </summary>
    public interface IAdvancedPostContentBlockView
    {
        event EventHandler<AdvancedPostContentBlockFocusedEventArgs> BecameFocused;
    }

    /// <summary>
    /// An editor view bound to a block of the given type through its data context.
    /// </summary>
    public interface IAdvancedPostContentBlockView<TContentBlock> : IAdvancedPostContentBlockView
        where TContentBlock : ChannelFeedItemContentBlock
    {
        IAdvancedPostContentBlockDataContext<TContentBlock> DataContext { get; set; }
    }
}
