// Stand-in for MvvmCross's Android presenter (MvvmCross.Platforms.Android.Presenters): the
// presentation attributes (.Attributes), IMvxAndroidViewPresenter and MvxAndroidViewPresenter, which
// starts activities (the started activity takes its view model in OnCreate) and shows fragments,
// dialog fragments and view-pager pages through the top activity's fragment managers. Subclasses
// add attribute types in RegisterAttributeTypes with AttributeTypesToActionsDictionary.Register<T>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public enum MvxPopBackStack
    {
        Exclusive = 0,
        Inclusive = FragmentManager.PopBackStackInclusive
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    /// <summary>
    /// A fragment shown into FragmentContentId of the top activity, or of the child fragment
    /// manager of the shown fragment of type FragmentHostViewType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public MvxFragmentPresentationAttribute() { }

        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, Type fragmentHostViewType = null,
            int fragmentContentId = global::Android.Resource.Id.Content, bool addToBackStack = false, string tag = null,
            bool isCacheableFragment = false, string popBackStackImmediateName = null,
            MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentHostViewType = fragmentHostViewType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
            Tag = tag;
            IsCacheableFragment = isCacheableFragment;
            PopBackStackImmediateName = popBackStackImmediateName;
            PopBackStackImmediateFlag = popBackStackImmediateFlag;
        }

        public Type ActivityHostViewModelType { get; set; }
        public Type FragmentHostViewType { get; set; }
        public int FragmentContentId { get; set; } = global::Android.Resource.Id.Content;
        public bool AddToBackStack { get; set; }

        /// <summary>Fragment tag and back stack name; null means the fragment's Java name.</summary>
        public string Tag { get; set; }

        public bool IsCacheableFragment { get; set; }

        /// <summary>When set, the back stack is popped to this name before the fragment is shown.</summary>
        public string PopBackStackImmediateName { get; set; }

        public MvxPopBackStack PopBackStackImmediateFlag { get; set; } = MvxPopBackStack.Inclusive;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxDialogFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public MvxDialogFragmentPresentationAttribute() { }

        public bool Cancelable { get; set; } = true;
    }

    /// <summary>A page of the ViewPager ViewPagerResourceId in the host fragment (or the top activity).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxViewPagerFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public MvxViewPagerFragmentPresentationAttribute() { }

        public string Title { get; set; }
        public int ViewPagerResourceId { get; set; }
    }
}

namespace MvvmCross.Presenters
{
    public static class MvxPresentationAttributeActionExtensions
    {
        public static void Register<TAttribute>(this IDictionary<Type, MvxPresentationAttributeAction> dictionary,
            Func<Type, TAttribute, MvxViewModelRequest, Task<bool>> showAction,
            Func<IMvxViewModel, TAttribute, Task<bool>> closeAction) where TAttribute : class, IMvxPresentationAttribute
            => dictionary[typeof(TAttribute)] = new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => showAction(view, (TAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => closeAction(viewModel, (TAttribute)attribute)
            };
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxAndroidViewPresenter : MvxAttributeViewPresenter, IMvxAndroidViewPresenter
    {
        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies?.ToList() ?? new List<Assembly>();
        }

        public IEnumerable<Assembly> AndroidViewAssemblies { get; }

        protected IMvxLog Log => MvxLogHost.GetLog(GetType().Name);

        public virtual Activity CurrentActivity
            => (Mvx.IoCProvider.TryResolve<IMvxAndroidCurrentTopActivity>(out var top) ? top : MvxAndroidCurrentTopActivity.Instance).Activity;

        public virtual FragmentManager CurrentFragmentManager => (CurrentActivity as FragmentActivity)?.SupportFragmentManager;

        protected virtual Context ApplicationContext => Application.Context;

        public override void RegisterAttributeTypes()
        {
            AttributeTypesToActionsDictionary.Register<MvxActivityPresentationAttribute>(ShowActivity, CloseActivity);
            AttributeTypesToActionsDictionary.Register<MvxFragmentPresentationAttribute>(ShowFragment, CloseFragment);
            AttributeTypesToActionsDictionary.Register<MvxDialogFragmentPresentationAttribute>(ShowDialogFragment, CloseDialogFragment);
            AttributeTypesToActionsDictionary.Register<MvxViewPagerFragmentPresentationAttribute>(ShowViewPagerFragment, CloseViewPagerFragment);
        }

        public override MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType)
        {
            if (typeof(DialogFragment).IsAssignableFrom(viewType))
                return new MvxDialogFragmentPresentationAttribute { ViewType = viewType, ViewModelType = viewModelType };
            if (typeof(Fragment).IsAssignableFrom(viewType))
                return new MvxFragmentPresentationAttribute { ViewType = viewType, ViewModelType = viewModelType };
            return new MvxActivityPresentationAttribute { ViewType = viewType, ViewModelType = viewModelType };
        }

        // Activities

        /// <summary>Starts the activity; its intent carries the request's view model (loaded now when the request has none).</summary>
        protected virtual Task<bool> ShowActivity(Type view, MvxActivityPresentationAttribute attribute, MvxViewModelRequest request)
        {
            StartActivity(CreateIntentForRequest(view, request));
            return Task.FromResult(true);
        }

        protected virtual Intent CreateIntentForRequest(Type view, MvxViewModelRequest request)
        {
            var current = CurrentActivity;
            var intent = new Intent((Context)current ?? ApplicationContext, view);
            if (current == null) intent.AddFlags(ActivityFlags.NewTask);
            // MvvmCross serializes a plain request into the intent, and the started activity loads
            // its view model in OnCreate. This stub loads the view model here, before the activity
            // exists, and caches the instance for both kinds of request.
            var viewModel = (request as MvxViewModelInstanceRequest)?.ViewModelInstance
                ?? Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
            MvxAndroidViewModelCache.Put(intent, viewModel);
            return intent;
        }

        /// <summary>Hands the intent to Android (the phone stand-in receives Context.ActivityStartRequested).</summary>
        protected virtual void StartActivity(Intent intent) => ((Context)CurrentActivity ?? ApplicationContext).StartActivity(intent);

        protected virtual Task<bool> CloseActivity(IMvxViewModel viewModel, MvxActivityPresentationAttribute attribute)
        {
            // MvvmCross finishes only the current top activity, and only when its view model is
            // this one. This stub finishes the newest live activity holding the view model, even
            // one lying below the top.
            var activity = MvxAndroidCurrentTopActivity.Instance.Activities.LastOrDefault(a => (a as IMvxView)?.ViewModel == viewModel);
            if (activity == null) return Task.FromResult(false);
            activity.Finish();
            return Task.FromResult(true);
        }

        // Fragments

        protected virtual Task<bool> ShowFragment(Type view, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            // ActivityHostViewModelType is never read in this stub. MvvmCross first shows the host
            // activity when the top activity's view model type differs from it. Here a fragment
            // always goes into the current top activity, or into the FragmentHostViewType
            // fragment.
            var manager = GetFragmentManagerForHost(attribute);
            if (manager == null)
            {
                Log.Warn($"No fragment host for {view.Name} (host {attribute.FragmentHostViewType?.Name ?? CurrentActivity?.GetType().Name ?? "none"})");
                return Task.FromResult(false);
            }
            PerformShowFragmentTransaction(manager, attribute, request);
            return Task.FromResult(true);
        }

        /// <summary>A fragment whose presentation names a host view can be shown while that host is.</summary>
        protected override bool CanHost(Type viewType)
            => !(viewType.GetCustomAttributes(typeof(MvxFragmentPresentationAttribute), true).FirstOrDefault() is MvxFragmentPresentationAttribute fragment)
               || fragment.FragmentHostViewType == null || GetFragmentManagerForHost(fragment) != null;

        /// <summary>The child manager of the shown FragmentHostViewType fragment, else the top activity's manager.</summary>
        protected virtual FragmentManager GetFragmentManagerForHost(MvxFragmentPresentationAttribute attribute)
        {
            if (attribute.FragmentHostViewType == null) return CurrentFragmentManager;
            return FindFragment(f => attribute.FragmentHostViewType.IsInstanceOfType(f)).Fragment?.ChildFragmentManager;
        }

        protected virtual void PerformShowFragmentTransaction(FragmentManager manager, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var tag = attribute.Tag ?? attribute.ViewType.FragmentJavaName();
            if (attribute.PopBackStackImmediateName != null)
                manager.PopBackStackImmediate(attribute.PopBackStackImmediateName, (int)attribute.PopBackStackImmediateFlag);

            var fragment = attribute.IsCacheableFragment && manager.FindFragmentByTag(tag) is Fragment cached && !cached.IsAdded
                ? cached
                : CreateFragment(attribute.ViewType);
            SetFragmentViewModel(fragment, request);

            // MvvmCross's fragment attribute also carries enter, exit and pop animations, a
            // transition style and shared elements, and applies them to the transaction. This stub
            // has none of them, so its transactions only replace and optionally add to the back
            // stack.
            var transaction = manager.BeginTransaction();
            OnBeforeFragmentChanging(transaction, attribute);
            transaction.Replace(attribute.FragmentContentId, fragment, tag);
            if (attribute.AddToBackStack) transaction.AddToBackStack(tag);
            transaction.Commit();
            manager.ExecutePendingTransactions();
        }

        protected virtual void OnBeforeFragmentChanging(FragmentTransaction transaction, MvxFragmentPresentationAttribute attribute) { }

        public virtual Fragment CreateFragment(Type fragmentType) => (Fragment)Activator.CreateInstance(fragmentType, true);

        /// <summary>An instance request's view model is set as is; otherwise the fragment loads one from the request.</summary>
        protected virtual void SetFragmentViewModel(Fragment fragment, MvxViewModelRequest request)
        {
            if (!(fragment is IMvxFragmentView view)) return;
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                view.ViewModel = instanceRequest.ViewModelInstance;
            else
                view.LoadViewModelFrom(request);
        }

        /// <summary>Pops the fragment's back stack entry (and those above it), or removes it when it has none.</summary>
        protected virtual Task<bool> CloseFragment(IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            var (manager, fragment) = FindFragment(f => (f as IMvxView)?.ViewModel == viewModel);
            if (fragment == null) return Task.FromResult(false);
            var tag = fragment.Tag;
            var onBackStack = Enumerable.Range(0, manager.BackStackEntryCount).Any(i => manager.GetBackStackEntryAt(i).Name == tag);
            if (tag != null && onBackStack)
                manager.PopBackStackImmediate(tag, FragmentManager.PopBackStackInclusive);
            else
                manager.BeginTransaction().Remove(fragment).CommitNowAllowingStateLoss();
            return Task.FromResult(true);
        }

        protected virtual Task<bool> ShowDialogFragment(Type view, MvxDialogFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var manager = GetFragmentManagerForHost(attribute);
            if (manager == null || !(CreateFragment(view) is DialogFragment dialog)) return Task.FromResult(false);
            dialog.Cancelable = attribute.Cancelable;
            SetFragmentViewModel(dialog, request);
            dialog.Show(manager, attribute.Tag ?? view.FragmentJavaName());
            manager.ExecutePendingTransactions();
            return Task.FromResult(true);
        }

        protected virtual Task<bool> CloseDialogFragment(IMvxViewModel viewModel, MvxDialogFragmentPresentationAttribute attribute)
        {
            if (!(FindFragment(f => (f as IMvxView)?.ViewModel == viewModel).Fragment is DialogFragment dialog)) return Task.FromResult(false);
            dialog.Dismiss();
            return Task.FromResult(true);
        }

        // View pager pages

        protected virtual Task<bool> ShowViewPagerFragment(Type view, MvxViewPagerFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var host = attribute.FragmentHostViewType == null ? null : FindFragment(f => attribute.FragmentHostViewType.IsInstanceOfType(f)).Fragment;
            var pager = (host != null ? host.View?.FindViewById(attribute.ViewPagerResourceId) : CurrentActivity?.FindViewById(attribute.ViewPagerResourceId)) as ViewPager;
            var manager = host?.ChildFragmentManager ?? CurrentFragmentManager;
            if (pager == null || manager == null)
            {
                Log.Warn($"No view pager 0x{attribute.ViewPagerResourceId:x} for {view.Name}");
                return Task.FromResult(false);
            }
            if (!(pager.Adapter is MvxCachingFragmentStatePagerAdapter adapter))
            {
                adapter = new MvxCachingFragmentStatePagerAdapter((Context)host?.Activity ?? CurrentActivity, manager, new List<MvxViewPagerFragmentInfo>());
                pager.Adapter = adapter;
            }
            adapter.FragmentsInfo.Add(new MvxViewPagerFragmentInfo(attribute.Title, attribute.Tag ?? view.FragmentJavaName(), view, request));
            adapter.NotifyDataSetChanged();
            pager.SetCurrentItem(adapter.FragmentsInfo.Count - 1, false);
            return Task.FromResult(true);
        }

        protected virtual Task<bool> CloseViewPagerFragment(IMvxViewModel viewModel, MvxViewPagerFragmentPresentationAttribute attribute)
        {
            var (_, fragment) = FindFragment(f => (f as IMvxView)?.ViewModel == viewModel);
            var pager = fragment?.View?.Parent as ViewPager;
            if (!(pager?.Adapter is MvxCachingFragmentStatePagerAdapter adapter)) return Task.FromResult(false);
            var removed = adapter.FragmentsInfo.RemoveAll(info => (info.Request as MvxViewModelInstanceRequest)?.ViewModelInstance == viewModel
                || info.CachedFragment == fragment);
            adapter.NotifyDataSetChanged();
            return Task.FromResult(removed > 0);
        }

        // Lookup

        /// <summary>
        /// Searches the shown fragments (most recent first) of the top activity, then of the other
        /// live activities, descending into child fragment managers.
        /// </summary>
        protected virtual (FragmentManager Manager, Fragment Fragment) FindFragment(Func<Fragment, bool> match)
        {
            var managers = new List<FragmentManager>();
            if (CurrentFragmentManager != null) managers.Add(CurrentFragmentManager);
            managers.AddRange(MvxAndroidCurrentTopActivity.Instance.Activities.Reverse()
                .OfType<FragmentActivity>().Select(a => a.SupportFragmentManager).Where(m => !managers.Contains(m)));
            foreach (var manager in managers)
            {
                var found = FindFragment(manager, match);
                if (found.Fragment != null) return found;
            }
            return (null, null);
        }

        static (FragmentManager Manager, Fragment Fragment) FindFragment(FragmentManager manager, Func<Fragment, bool> match)
        {
            var fragments = manager.Fragments.Reverse().ToList();
            foreach (var fragment in fragments)
                if (match(fragment)) return (manager, fragment);
            foreach (var fragment in fragments)
            {
                var found = FindFragment(fragment.ChildFragmentManager, match);
                if (found.Fragment != null) return found;
            }
            return (null, null);
        }
    }
}
