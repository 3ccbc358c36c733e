using System.Windows.Input;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public interface ISimplePostDataViewModel
    {
        /// <summary>
        /// Gets the command to add a text block to the content
        /// </summary>
        ICommand AddTextBlockCommand
        { get; }

        /// <summary>
        /// Gets the command to add an image block to the content
        /// </summary>
        ICommand AddImageBlockCommand
        { get; }

        /// <summary>
        /// Gets the command to edit an image block to the content
        /// </summary>
        ICommand EditImageBlockCommand
        { get; }

        /// <summary>
        /// Gets the command to add a media block i.e. video to the content
        /// </summary>
        ICommand AddMediaBlockCommand
        { get; }

        /// <summary>
        /// Gets the command to remove a content block of any type from the content
        /// </summary>
        ICommand RemoveContentBlockCommand
        { get; }
    }

    public interface ISimplePostContentBlockDataContext<TContentBlock>
        where TContentBlock : ChannelFeedItemContentBlock
    {
        /// <summary>
        /// Gets the content block encapsulated by this context
        /// </summary>
        TContentBlock ContentBlock
        { get; }

        /// <summary>
        /// Gets the command to remove this content block from the content
        /// </summary>
        ICommand DeleteContentBlockCommand
        { get; }

        /// <summary>
        /// Gets the command to edit this content blocks image
        /// </summary>
        ICommand EditImageBlockCommand
        { get; }
    }
}
