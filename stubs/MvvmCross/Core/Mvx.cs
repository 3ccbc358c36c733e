// Stand-in for MvvmCross's static Mvx entry point (Mvx.IoCProvider).
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        static IMvxIoCProvider _ioCProvider;
        static readonly object Sync = new object();

        /// <summary>The root container; created on first use if no setup has made one.</summary>
        public static IMvxIoCProvider IoCProvider
        {
            get
            {
                if (_ioCProvider != null) return _ioCProvider;
                lock (Sync)
                {
                    return _ioCProvider ??= new MvxIoCProvider();
                }
            }
            internal set { lock (Sync) { _ioCProvider = value; } }
        }
    }
}
