// Stand-in for MvvmCross's Android target bindings (MvvmCross.Platforms.Android.Binding.Target):
// MvxAndroidTargetBinding<TTarget,TValue>, the "Visible"/"Hidden", "Click", "Checked" and
// "DrawableId" bindings, MvxAppCompatSearchViewQueryTextTargetBinding, the BindClick()/BindVisible()
// name helpers (MvvmCross.Platforms.Android.Binding) and the defaults the Android setup registers
// (MvvmCross.Binding.Droid.MvxAndroidBindingBuilder).
using System;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    /// <summary>Sets the value on the live target (subclasses write SetValueImpl).</summary>
    public abstract class MvxAndroidTargetBinding<TTarget, TValue> : MvxConvertingTargetBinding<TTarget, TValue> where TTarget : class
    {
        protected MvxAndroidTargetBinding(TTarget target) : base(target) { }
    }

    /// <summary>"Visible": true shows the view, false makes it Gone ("Hidden" is the inverse).</summary>
    public class MvxViewVisibleTargetBinding : MvxAndroidTargetBinding<View, bool>
    {
        readonly bool _inverted;

        public MvxViewVisibleTargetBinding(View target, bool inverted = false) : base(target) { _inverted = inverted; }

        protected override void SetValueImpl(View target, bool value)
            => target.Visibility = value != _inverted ? ViewStates.Visible : ViewStates.Gone;
    }

    /// <summary>"Click": a click executes the bound command; the view is enabled while the command can execute.</summary>
    public class MvxViewClickTargetBinding : MvxAndroidTargetBinding<View, ICommand>
    {
        ICommand _command;

        public MvxViewClickTargetBinding(View target) : base(target) { target.Click += OnClick; }

        void OnClick(object sender, EventArgs e)
        {
            var command = _command;
            if (command != null && command.CanExecute(null)) command.Execute(null);
        }

        protected override void SetValueImpl(View target, ICommand value)
        {
            if (_command != null) _command.CanExecuteChanged -= OnCanExecuteChanged;
            _command = value;
            // The stub subscribes to CanExecuteChanged with a strong handler, so the command holds
            // this binding until the command is replaced or the binding is disposed; MvvmCross
            // subscribes weakly.
            if (_command != null) _command.CanExecuteChanged += OnCanExecuteChanged;
            RefreshEnabled();
        }

        void OnCanExecuteChanged(object sender, EventArgs e) => RefreshEnabled();

        void RefreshEnabled()
        {
            var target = Target;
            if (target != null) target.Enabled = _command?.CanExecute(null) ?? false;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (Target != null) Target.Click -= OnClick;
                if (_command != null) _command.CanExecuteChanged -= OnCanExecuteChanged;
                _command = null;
            }
            base.Dispose(isDisposing);
        }
    }

    /// <summary>"Checked", two-way through CheckedChange.</summary>
    public class MvxCompoundButtonCheckedTargetBinding : MvxAndroidTargetBinding<CompoundButton, bool>
    {
        bool _subscribed;

        public MvxCompoundButtonCheckedTargetBinding(CompoundButton target) : base(target) { }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        protected override void SetValueImpl(CompoundButton target, bool value) => target.Checked = value;

        public override void SubscribeToEvents()
        {
            if (_subscribed || Target == null) return;
            Target.CheckedChange += OnCheckedChange;
            _subscribed = true;
        }

        void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) => FireValueChanged(e.IsChecked);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed && Target != null) Target.CheckedChange -= OnCheckedChange;
            base.Dispose(isDisposing);
        }
    }

    /// <summary>"DrawableId": the drawable resource shown by an ImageView (0 clears it).</summary>
    public class MvxImageViewDrawableIdTargetBinding : MvxAndroidTargetBinding<ImageView, int>
    {
        public MvxImageViewDrawableIdTargetBinding(ImageView target) : base(target) { }

        protected override void SetValueImpl(ImageView target, int value) => target.SetImageResource(value);
    }

    /// <summary>The query text of an AppCompat SearchView, two-way through QueryTextChange.</summary>
    public class MvxAppCompatSearchViewQueryTextTargetBinding : MvxAndroidTargetBinding<SearchView, string>
    {
        bool _subscribed;

        public MvxAppCompatSearchViewQueryTextTargetBinding(object target) : base(target as SearchView) { }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        protected override void SetValueImpl(SearchView target, string value)
        {
            if (target.Query != (value ?? string.Empty)) target.SetQuery(value, false);
        }

        public override void SubscribeToEvents()
        {
            if (_subscribed || Target == null) return;
            Target.QueryTextChange += OnQueryTextChange;
            _subscribed = true;
        }

        void OnQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e) => FireValueChanged(e.NewText);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed && Target != null) Target.QueryTextChange -= OnQueryTextChange;
            base.Dispose(isDisposing);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding
{
    public static class MvxAndroidPropertyBinding
    {
        public const string View_Click = "Click";
        public const string View_Visible = "Visible";
        public const string View_Hidden = "Hidden";
    }

    /// <summary>Names for fluent bindings: For(v => v.BindClick()).</summary>
    public static class MvxAndroidBindingNameExtensions
    {
        public static string BindClick(this View view) => MvxAndroidPropertyBinding.View_Click;
        public static string BindVisible(this View view) => MvxAndroidPropertyBinding.View_Visible;
    }
}

namespace MvvmCross.Binding.Droid
{
    /// <summary>The Android target bindings and default binding names the Android setup registers.</summary>
    public static class MvxAndroidBindingBuilder
    {
        public static void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // The stub registers only these few factories, unlike the MvvmCross Android binding
            // builder, which registers many more target bindings.
            registry.RegisterCustomBindingFactory<View>(MvxAndroidPropertyBinding.View_Visible, view => new MvxViewVisibleTargetBinding(view));
            registry.RegisterCustomBindingFactory<View>(MvxAndroidPropertyBinding.View_Hidden, view => new MvxViewVisibleTargetBinding(view, true));
            registry.RegisterCustomBindingFactory<View>(MvxAndroidPropertyBinding.View_Click, view => new MvxViewClickTargetBinding(view));
            registry.RegisterCustomBindingFactory<CompoundButton>("Checked", button => new MvxCompoundButtonCheckedTargetBinding(button));
            registry.RegisterCustomBindingFactory<ImageView>("DrawableId", view => new MvxImageViewDrawableIdTargetBinding(view));
            registry.RegisterCustomBindingFactory<SearchView>("Query", view => new MvxAppCompatSearchViewQueryTextTargetBinding(view));
            registry.RegisterCustomBindingFactory<TextView>(MvxColorBindingNameExtensions.TextColor, view => new MvxTextViewTextColorTargetBinding(view));
        }

        /// <summary>Target names used by an MvxBind entry that gives none (e.g. MvxBind="Title").</summary>
        public static void FillBindingNames(IMvxBindingNameRegistry registry)
        {
            registry.AddOrOverwrite(typeof(View), MvxAndroidPropertyBinding.View_Click);
            registry.AddOrOverwrite(typeof(TextView), "Text");
            registry.AddOrOverwrite(typeof(Button), MvxAndroidPropertyBinding.View_Click);
            registry.AddOrOverwrite(typeof(CompoundButton), "Checked");
            registry.AddOrOverwrite(typeof(ImageView), "DrawableId");
            registry.AddOrOverwrite(typeof(SearchView), "Query");
        }
    }
}
