/*
 * Gives each child module its own IoC container, made from the global MvvmCross provider when the
 * module is constructed; Initialize and Authenticate do nothing until overridden.
 */
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross;

namespace PrivoDex.Core.ApiLib.Framework
{
    public abstract class AbstractChildModule : IChildModule
    {
        public AbstractChildModule()
        {
            ChildIoCProvider = Mvx.IoCProvider.CreateChildContainer();
        }

        protected IMvxIoCProvider ChildIoCProvider { get; }

        public virtual void Initialize() { }

        public virtual Task Authenticate()
        {
            return Task.CompletedTask;
        }
    }
}
