/*
 * Reads an array element without throwing: any failed access, such as a bad index or a null array,
 * returns false with a default element.
 */
namespace PrivoDex.Core.Extensions
{
    public static class ArrayExtensions
    {
        public static bool TryGetElement<T>(this T[] array, int index, out T element)
        {
            try
            {
                element = array[index];
                return true;
            }
            catch
            {
                element = default;
                return false;
            }
        }
    }
}
