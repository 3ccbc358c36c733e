/*
 * Gives the app a method to call at startup so this assembly gets loaded before the type scanner
 * runs; Init itself does nothing.
 */
namespace PrivoDex.LoyaltyCard.Android
{
    public static class LoyaltyCardLib
    {
        public static void Init()
        {
            // Stubb to ensure assembly gets loaded, the assembly scanner will do all the things like LoadTypes, etc.
            // This way we have implicitly defined dependencies to our export library, the scanner only knows what is loaded at the time.
        }
    }
}
