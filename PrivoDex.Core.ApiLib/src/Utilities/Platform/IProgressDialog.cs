/*
 * Dialog whose displayed progress is set as a whole percent.
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface IProgressDialog : IDialog
    {
        int PercentProgress { get; set; }
    }
}
