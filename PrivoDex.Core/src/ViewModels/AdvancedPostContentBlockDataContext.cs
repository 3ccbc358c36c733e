/*
 * Wraps one content block for a view together with the toolkit view model that owns the block
 * list. Its delete command is routed back to the view model's remove command, with this block as
 * the parameter.
 */
using System.Windows.Input;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class AdvancedPostContentBlockDataContext<TContentBlock> : IAdvancedPostContentBlockDataContext<TContentBlock> where TContentBlock : ChannelFeedItemContentBlock
    {
        private readonly IAdvancedPostToolkitViewModel _viewModel;

        public AdvancedPostContentBlockDataContext(IAdvancedPostToolkitViewModel viewModel, TContentBlock contentBlock)
        {
            _viewModel = viewModel;
            ContentBlock = contentBlock;
        }

        public TContentBlock ContentBlock { get; }

        public ICommand DeleteContentBlockCommand
        {
            // Each read of this property creates a new command instance.
            get => new MvxCommand(DeleteContentBlockCommand_Handler);
        }

        #region Command Handlers
        private void DeleteContentBlockCommand_Handler()
        {
            // Removal goes through the view model, so the block list is changed in one place.
            _viewModel.RemoveContentBlockCommand.Execute(ContentBlock);
        }
        #endregion
    }
}
