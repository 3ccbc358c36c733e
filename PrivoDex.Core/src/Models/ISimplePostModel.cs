using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    // A post being written: a title and an ordered list of content blocks.
    public interface ISimplePostModel : IMvxNotifyPropertyChanged
    {
        string Title { get; }

        MvxObservableCollection<ChannelFeedItemContentBlock> ContentBlocks { get; }

        void AddTextBlock();

        void AddImageBlock(IMediaAttachment mediaAttachment);

        void AddMediaBlock(IMediaAttachment mediaAttachment);

        void RemoveBlock(ChannelFeedItemContentBlock contentBlock);

        void LoadFromContent(ChannelFeedItemContent content);
    }
}
