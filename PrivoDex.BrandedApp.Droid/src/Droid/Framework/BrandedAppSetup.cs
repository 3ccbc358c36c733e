/*
 * Plugs the shared BrandedApp type into the core Android setup and adds no members of its own.
 */
using PrivoDex.BrandedApp.Shared.Framework;
using PrivoDex.Droid.Framework;

namespace PrivoDex.BrandedApp.Droid.Framework
{
    public class BrandedAppSetup : CoreAppSetup<PrivoDex.BrandedApp.Shared.Framework.BrandedApp>
    {
    }
}
