// Stand-in for MvvmCross.Core.MvxSetup: the platform-neutral setup that registers the framework
// services, creates and initializes the application, fills the view lookup and the binding
// registries. Platform setups derive from it and override the virtual hooks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Base;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Core
{
    public abstract class MvxSetup
    {
        readonly object _lock = new object();
        bool _primaryDone;
        bool _secondaryDone;

        public event EventHandler InitializationCompleted;

        /// <summary>Runs both phases once; later calls return at once.</summary>
        public virtual void Initialize()
        {
            lock (_lock)
            {
                InitializePrimary();
                InitializeSecondary();
            }
        }

        /// <summary>Container, logging and the main-thread dispatcher.</summary>
        public virtual void InitializePrimary()
        {
            lock (_lock)
            {
                if (_primaryDone) return;
                var ioc = InitializeIoC();
                ioc.RegisterSingleton<IMvxIoCProvider>(ioc);
                ioc.RegisterSingleton(CreateLogProvider());
                var dispatcher = CreateMainThreadDispatcher();
                ioc.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);
                ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(dispatcher);
                _primaryDone = true;
            }
        }

        /// <summary>Framework services, the application and its Initialize, views, presenter and bindings.</summary>
        public virtual void InitializeSecondary()
        {
            lock (_lock)
            {
                if (_secondaryDone) return;
                var ioc = Mvx.IoCProvider;
                InitializeFirstChance();

                var loader = CreateViewModelLoader();
                ioc.RegisterSingleton(loader);
                ioc.RegisterSingleton(CreateNavigationService(loader));

                var app = CreateApp();
                ioc.RegisterSingleton(app);
                app.Initialize();
                InitializeSecondChance();

                var viewsContainer = CreateViewsContainer();
                ioc.RegisterSingleton(viewsContainer);
                viewsContainer.AddAll(InitializeLookupDictionary());
                InitializeViewPresenter();

                InitializeBindingBuilder();
                InitializeLastChance();
                _secondaryDone = true;
            }
            InitializationCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual IMvxIoCProvider InitializeIoC() => Mvx.IoCProvider;

        protected virtual IMvxLogProvider CreateLogProvider() => new MvxTraceLogProvider();

        /// <summary>Platforms return a dispatcher that runs on their UI thread.</summary>
        protected virtual MvxMainThreadAsyncDispatcher CreateMainThreadDispatcher() => new MvxInlineMainThreadDispatcher();

        protected virtual void InitializeFirstChance() { }

        protected virtual void InitializeSecondChance() { }

        protected virtual void InitializeLastChance() { }

        protected virtual IMvxViewModelLoader CreateViewModelLoader() => new MvxViewModelLoader();

        protected virtual IMvxNavigationService CreateNavigationService(IMvxViewModelLoader loader) => new MvxNavigationService(loader);

        protected abstract IMvxApplication CreateApp();

        public virtual IEnumerable<Assembly> GetViewModelAssemblies() => new[] { CreateAppType().Assembly };

        public virtual IEnumerable<Assembly> GetViewAssemblies() => new[] { GetType().Assembly };

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies
            => GetViewAssemblies().Concat(GetViewModelAssemblies()).Distinct();

        protected virtual Type CreateAppType() => typeof(MvxApplication);

        protected virtual IMvxViewsContainer CreateViewsContainer() => new MvxViewsContainer();

        protected virtual IList<KeyValuePair<Type, Type>> InitializeLookupDictionary()
            => new MvxViewModelViewLookupBuilder().Build(GetViewAssemblies(), GetViewModelAssemblies());

        /// <summary>Registers the presenter from CreateViewPresenter as IMvxViewPresenter (none: navigation only runs view-model lifecycles).</summary>
        protected virtual void InitializeViewPresenter()
        {
            var presenter = CreateViewPresenter();
            if (presenter != null) Mvx.IoCProvider.RegisterSingleton(presenter);
        }

        /// <summary>
        /// Returns null in this stub, so no presenter is registered unless a derived setup
        /// overrides it; the MvvmCross platform setups return their own platform presenter here.
        /// </summary>
        protected virtual IMvxViewPresenter CreateViewPresenter() => null;

        protected virtual void InitializeBindingBuilder()
        {
            var ioc = Mvx.IoCProvider;
            var converters = CreateValueConverterRegistry();
            ioc.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            ioc.RegisterSingleton<IMvxValueConverterLookup>(converters);
            var targets = CreateTargetBindingFactoryRegistry();
            ioc.RegisterSingleton(targets);
            ioc.RegisterSingleton<IMvxTargetBindingFactory>(targets);
            var names = new MvxBindingNameRegistry();
            ioc.RegisterSingleton<IMvxBindingNameRegistry>(names);
            ioc.RegisterSingleton<IMvxBindingNameLookup>(names);
            ioc.RegisterSingleton(CreateBinder());

            FillValueConverters(converters);
            FillTargetFactories(targets);
            FillBindingNames(names);
        }

        protected virtual MvxValueConverterRegistry CreateValueConverterRegistry() => new MvxValueConverterRegistry();

        protected virtual IMvxTargetBindingFactoryRegistry CreateTargetBindingFactoryRegistry() => new MvxTargetBindingFactoryRegistry();

        protected virtual IMvxBinder CreateBinder() => new MvxBinder();

        /// <summary>Registers the converters found in ValueConverterAssemblies by class name.</summary>
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            (registry as MvxValueConverterRegistry)?.Fill(ValueConverterAssemblies);
        }

        /// <summary>
        /// Empty in this stub, so no target bindings are registered unless a derived setup adds
        /// them; the MvvmCross platform setups register their view bindings here.
        /// </summary>
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }

        /// <summary>
        /// Empty here as well, so no default binding names exist; the MvvmCross platform setups
        /// register the default binding properties of common controls here.
        /// </summary>
        protected virtual void FillBindingNames(IMvxBindingNameRegistry registry) { }
    }
}
