// Stand-in for MvvmCross.ViewModels.MvxNotifyPropertyChanged and IMvxNotifyPropertyChanged:
// INotifyPropertyChanged/INotifyPropertyChanging with interception and main-thread raising.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public enum MvxInpcInterceptionResult
    {
        NotIntercepted,
        RaisePropertyChanged,
        DoNotRaisePropertyChanged
    }

    public interface IMvxNotifyPropertyChanged : INotifyPropertyChanged, INotifyPropertyChanging
    {
        bool ShouldAlwaysRaiseInpcOnUserInterfaceThread();
        Task RaisePropertyChanged<T>(Expression<Func<T>> property);
        Task RaisePropertyChanged(string whichProperty);
        Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs);
        Task RaiseAllPropertiesChanged();
    }

    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// Fixed at true in this stub, with no way to change it; MvvmCross also offers an overload
        /// of ShouldAlwaysRaiseInpcOnUserInterfaceThread that sets the flag per object.
        /// </summary>
        bool _shouldAlwaysRaiseInpcOnUserInterfaceThread = true;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread() => _shouldAlwaysRaiseInpcOnUserInterfaceThread;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
            => RaisePropertyChanged(GetPropertyName(property));

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
            => RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));

        public virtual Task RaiseAllPropertiesChanged()
            => RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (InterceptRaisePropertyChanged(changedArgs) == MvxInpcInterceptionResult.DoNotRaisePropertyChanged)
                return Task.CompletedTask;

            void Raise() => PropertyChanged?.Invoke(this, changedArgs);

            if (ShouldAlwaysRaiseInpcOnUserInterfaceThread() && !MvxMainThread.IsOnMainThread)
                return InvokeOnMainThreadAsync(Raise);
            Raise();
            return Task.CompletedTask;
        }

        protected virtual MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
            => MvxInpcInterceptionResult.NotIntercepted;

        protected static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member) return member.Member.Name;
            throw new ArgumentException("Expression must be a property access", nameof(property));
        }
    }
}
