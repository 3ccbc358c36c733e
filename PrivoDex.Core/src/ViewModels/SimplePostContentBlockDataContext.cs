/*
 * Binds one content block of a post to commands that act on it. Each command forwards the block to
 * the owning view model's RemoveContentBlockCommand or EditImageBlockCommand, so removal and
 * editing are handled there. The same members serve both the simple and the advanced data context
 * interfaces.
 */
using System.Windows.Input;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class SimplePostContentBlockDataContext<TContentBlock> : ISimplePostContentBlockDataContext<TContentBlock>, IAdvancedPostContentBlockDataContext<TContentBlock>
    where TContentBlock: ChannelFeedItemContentBlock
    {
        private readonly ISimplePostDataViewModel _viewModel;

        public SimplePostContentBlockDataContext(ISimplePostDataViewModel viewModel, TContentBlock contentBlock)
        {
            _viewModel = viewModel;
            ContentBlock = contentBlock;
        }

        /// <summary>
        /// Fixed at construction; both commands pass this same instance to the view model.
        /// </summary>
        public TContentBlock ContentBlock { get; }

        public ICommand DeleteContentBlockCommand => new MvxCommand(DeleteContentBlockCommand_Handler);

        public ICommand EditImageBlockCommand => new MvxCommand(EditImageBlockCommand_Handler);

        #region Private methods

        private void DeleteContentBlockCommand_Handler()
        {
            _viewModel.RemoveContentBlockCommand.Execute(ContentBlock);
        }

        private void EditImageBlockCommand_Handler()
        {
            _viewModel.EditImageBlockCommand.Execute(ContentBlock);
        }

        #endregion
    }
}
