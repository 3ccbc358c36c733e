using System.Diagnostics.CodeAnalysis;

namespace PrivoDex.Core.Shared_Fody
{
    [ExcludeFromCodeCoverage]
    // This class is for the running of Fody code within a shared library.  Because import references exist within the project
    // to Xamarin and Cross Platform, the Fody code will only run on platform level projects.
    // This class should ALWAYS be named this
    // This class has values that are replaced by Fody on compilation.  They should always be set to BE EXACTLY the values of the nugets and their version
    // and should always exist even if the value is defaulted to empty.
    internal class ProcessedByFody
    {
        internal const string FodyVersion = "6.1.0.0";
        internal const string Realm = "4.3.0.0";
    }
}
