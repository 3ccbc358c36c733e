/*
 * Removes trailing whitespace from an editable text in place.
 */
using Android.Text;

using Java.Lang;

namespace PrivoDex.Droid.Extensions
{
    public static class EditableExtensions
    {
        public static void TrimTrailingWhitespace(this IEditable editable)
        {
            if (editable.Length() <= 0)
            {
                return;
            }

            var length = editable.Length();

            // Stops at the last non-whitespace index, or at -1 when all of the text is whitespace.
            // For "ab  " it stops at 1 and deletes from 2 to 4, leaving "ab".
            while (--length >= 0 && Character.IsWhitespace(editable.CharAt(length)))
            {
            }

            editable.Delete(length + 1, editable.Length());
        }
    }
}
