/*
 * Holds two internal version strings in a class with no other members.
 */
namespace PrivoDex.BrandedApp.Droid_Fody
{
    class ProcessedByFody
    {
        internal const string FodyVersion = "6.1.0.0";
        internal const string Realm = "4.3.0.0";        
    }
}
