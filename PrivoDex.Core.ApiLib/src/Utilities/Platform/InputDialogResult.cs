/*
 * Immutable outcome of an input dialog: whether it was accepted and the text entered.
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public class InputDialogResult
    {
        public InputDialogResult(bool accepted, string inputText)
        {
            Accepted = accepted;
            InputText = inputText;
        }
        
        public bool Accepted { get; }
        
        public string InputText { get; }
    }
}
