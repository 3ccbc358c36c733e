/*
 * Checks whether the camera or library source can be opened, then opens the picker with options
 * and returns the result.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface IMediaPicker
    {
        bool CanOpenMediaPicker(MediaPickerSource source);

        Task<MediaPickerResult> OpenMediaPicker(MediaPickerOptions options);
    }
}
