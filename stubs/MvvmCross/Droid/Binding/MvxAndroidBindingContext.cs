// Stand-in for MvvmCross.Platforms.Android.Binding.BindingContext: IMvxLayoutInflaterHolder,
// IMvxAndroidBindingContext/MvxAndroidBindingContext (inflates a layout and binds each view's MvxBind
// attribute against the context's DataContext), MvxAndroidBindingContextHelpers.Current() (the
// context that is inflating right now, for views built during inflation) and the BindingInflate
// extensions for binding-context owners.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        public MvxSimpleLayoutInflaterHolder(LayoutInflater layoutInflater) { LayoutInflater = layoutInflater; }

        public LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
            : base(source)
        {
            DroidContext = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public Context DroidContext { get; set; }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup)
            => BindingInflate(resourceId, viewGroup, viewGroup != null);

        /// <summary>
        /// Inflates through a copy of the holder's inflater (or the context's) that notes every
        /// view carrying an MvxBind attribute; views built meanwhile see this context as
        /// MvxAndroidBindingContextHelpers.Current(). The noted views are then bound to DataContext
        /// and their bindings kept here, so a new DataContext re-targets them.
        /// </summary>
        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var source = LayoutInflaterHolder?.LayoutInflater
                ?? LayoutInflater.From(DroidContext ?? viewGroup?.Context ?? throw new MvxException("No context to inflate with"));
            var inflater = source.CloneInContext(DroidContext ?? source.Context);
            var bound = new List<(View View, string Text)>();
            var previous = inflater.ViewInflated;
            inflater.ViewInflated = (view, attrs) =>
            {
                previous?.Invoke(view, attrs);
                var text = attrs?.GetAttributeValue(null, MvxAndroidBindingAttributes.Bind);
                if (!string.IsNullOrWhiteSpace(text)) bound.Add((view, text));
            };

            View result;
            using (MvxAndroidBindingContextHelpers.Push(this))
                result = inflater.Inflate(resourceId, viewGroup, attachToRoot);

            foreach (var (view, text) in bound)
            {
                try
                {
                    foreach (var binding in MvxBindingServices.Binder.Bind(DataContext, view, text))
                        RegisterBinding(view, binding);
                }
                catch (Exception e)
                {
                    MvxLogHost.GetLog("MvxBind").Error(e, $"Binding \"{text}\" on {view.GetType().Name} failed");
                }
            }
            return result;
        }
    }

    public static class MvxAndroidBindingContextHelpers
    {
        [ThreadStatic] static Stack<IMvxAndroidBindingContext> _inflating;

        /// <summary>The binding context whose BindingInflate is running on this thread, else null.</summary>
        public static IMvxAndroidBindingContext Current()
            => _inflating != null && _inflating.Count > 0 ? _inflating.Peek() : null;

        public static IDisposable Push(IMvxAndroidBindingContext context)
        {
            (_inflating ??= new Stack<IMvxAndroidBindingContext>()).Push(context);
            return new Popper();
        }

        sealed class Popper : IDisposable
        {
            bool _done;

            public void Dispose()
            {
                if (_done) return;
                _done = true;
                _inflating?.Pop();
            }
        }
    }

    public static class MvxAndroidBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
            => AndroidContext(owner).BindingInflate(resourceId, viewGroup);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
            => AndroidContext(owner).BindingInflate(resourceId, viewGroup, attachToRoot);

        static IMvxAndroidBindingContext AndroidContext(IMvxBindingContextOwner owner)
            => owner.BindingContext as IMvxAndroidBindingContext
               ?? throw new MvxException($"{owner.GetType().Name} has no Android binding context to inflate with");
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>The layout XML attributes the binding layer reads (in any namespace, e.g. local:MvxBind).</summary>
    public static class MvxAndroidBindingAttributes
    {
        public const string Bind = "MvxBind";
        public const string ItemTemplate = "MvxItemTemplate";
    }
}
