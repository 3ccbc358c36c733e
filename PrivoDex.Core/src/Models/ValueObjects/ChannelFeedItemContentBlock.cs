/*
 * Common base for every feed item content block: a fixed id plus an order index that can be
 * reassigned, neither of which raises change notifications.
 */
using MvvmCross.ViewModels;
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public abstract class ChannelFeedItemContentBlock : MvxNotifyPropertyChanged
    {
        protected ChannelFeedItemContentBlock(Guid blockId, int orderIndex)
        {
            Id = blockId;
            OrderIndex = orderIndex;
        }

        public Guid Id { get; }

        public int OrderIndex { get; set; }
    }
}
