/*
 * Contract for an editable, change-notifying post made of ordered content blocks, with a read-only
 * Title, add operations per block kind, removal, loading from existing content and a settable page
 * caption.
 */
using MvvmCross.ViewModels;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Core.Models
{
    public interface IAdvancedPostModel : IMvxNotifyPropertyChanged, ISimplePostModel
    {
        string Title { get; }
        MvxObservableCollection<ChannelFeedItemContentBlock> ContentBlocks { get; }
        void AddTextBlock();
        void AddImageBlock(IMediaAttachment mediaAttachment);
        void AddMediaBlock(IMediaAttachment mediaAttachment);
        void AddButtonBlock();
        void RemoveBlock(ChannelFeedItemContentBlock contentBlock);
        void LoadFromContent(ChannelFeedItemContent content);
        string PageTitle { get; set; }
    }
}
