/*
 * Per-block binding contract exposing the typed block and a command that deletes it.
 */
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Models.Requests;
using PrivoDex.Core.ApiLib.Models.Responses;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public interface IAdvancedPostContentBlockDataContext<TContentBlock> where TContentBlock : ChannelFeedItemContentBlock
    {
        TContentBlock ContentBlock { get; }
        ICommand DeleteContentBlockCommand { get; }
    }
}
