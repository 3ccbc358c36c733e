/*
 * Extends the core app's setup for the branded build: after the base initialization it registers a
 * lazily built content scope constraint singleton and the branded app start.
 */
using PrivoDex.BrandedApp.Shared.Utilities;
using PrivoDex.Core.Framework;
using PrivoDex.Core.Utilities;
using MvvmCross;
using MvvmCross.IoC;

namespace PrivoDex.BrandedApp.Shared.Framework
{
    public class BrandedApp : CoreApp
    {
        protected override void AppSpecificInitialize()
        {
            base.AppSpecificInitialize();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppContentScopeConstraint, BrandedAppContentScopeConstraint>();

            RegisterCustomAppStart<BrandedAppStart>();
        }
    }
}
