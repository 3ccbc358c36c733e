// Stand-in for AndroidX Fragment (androidx.fragment.app.Fragment): lifecycle callbacks run in
// Android's order, driven by the FragmentManager the fragment is added to.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/Fragment")]
    public class Fragment : Java.Lang.Object
    {
        internal const int Initializing = 0, Created = 1, ViewCreated = 2, Started = 3, Resumed = 4;

        /// <summary>
        /// No constructor takes a layout id, unlike AndroidX's Fragment(int), so this stays 0 and
        /// OnCreateView returns null unless it is overridden.
        /// </summary>
        readonly int _contentLayoutId;
        FragmentManager _childManager;
        LayoutInflater _layoutInflater;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal int State { get; set; }
        internal FragmentManager Manager { get; set; }
        internal bool AddedToManager { get; set; }

        public FragmentActivity Activity => Manager?.HostActivity;
        public Context Context => Manager?.HostActivity;
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => _childManager ??= new FragmentManager(this);
        internal FragmentManager ChildManagerIfCreated => _childManager;
        public Fragment ParentFragment => Manager?.ParentFragment;
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public View View { get; private set; }

        public bool IsAdded => Manager != null && AddedToManager;
        public bool IsDetached { get; internal set; }
        public bool IsHidden { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsResumed => State >= Resumed;
        public virtual bool UserVisibleHint { get; set; } = true;
        public bool IsMenuVisible { get; private set; } = true;
        public virtual void SetMenuVisibility(bool menuVisible) => IsMenuVisible = menuVisible;

        public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to a context.");

        public LayoutInflater LayoutInflater => _layoutInflater ??= OnGetLayoutInflater(null);
        public virtual LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState) => LayoutInflater.From(RequireContext());

        // Lifecycle callbacks, called by the FragmentManager in this order.
        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            _contentLayoutId != 0 ? inflater.Inflate(_contentLayoutId, container, false) : null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }

        // Steps run by the FragmentManager; DialogFragment hooks its dialog in here.
        internal void PerformAttach(Context context) => OnAttach(context);
        internal virtual LayoutInflater PerformGetLayoutInflater() => _layoutInflater = OnGetLayoutInflater(null);
        internal void SetView(View view) => View = view;
        internal virtual void AfterViewCreated() { }
        internal virtual void AfterStart() { }
        internal virtual void BeforeStop() { }
        internal virtual void BeforeDestroyView() { }
        internal void ClearView()
        {
            View = null;
            _layoutInflater = null;
        }

        public override string ToString() => $"{GetType().Name}{{id=0x{Id:x}{(Tag != null ? " tag=" + Tag : "")}}}";
    }

    /// <summary>Creates fragments by class name (the [Register] name or the managed type name).</summary>
    [Register("androidx/fragment/app/FragmentFactory")]
    public class FragmentFactory : Java.Lang.Object
    {
        public virtual Fragment Instantiate(Java.Lang.ClassLoader classLoader, string className)
        {
            // The class loader argument is ignored, and the type is looked up by name alone.
            var type = LayoutInflater.FindJavaType(className, typeof(Fragment))
                ?? throw new Java.Lang.RuntimeException($"Unable to instantiate fragment {className}: make sure class name exists");
            return (Fragment)Activator.CreateInstance(type, true);
        }
    }
}
