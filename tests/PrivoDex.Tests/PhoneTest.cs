using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>A job's test: starts the app as stubs/Phone does (server stand-in, MainApplication,
    /// MainActivity) and drives it with the phone's input lines, reading the printed screen. Each test's
    /// phone runs in its own load context, so the app starts with fresh statics as a new process would.</summary>
    [Collection("Start")]
    public abstract class PhoneTest : IDisposable
    {
        private readonly PhoneContext _context = new PhoneContext();

        protected PhoneTest(string dataFolder = null)
        {
            var driver = _context.LoadFromAssemblyName(new AssemblyName("PrivoDex.Phone")).GetType("PrivoDex.Phone.PhoneDriver");
            Phone = Activator.CreateInstance(driver, new object[] { dataFolder });
            Phone.Start();
            Screen = Phone.Settle();
        }

        /// <summary>The phone (a PhoneDriver of this test's load context).</summary>
        protected dynamic Phone { get; }

        /// <summary>The screen as the last step left it.</summary>
        protected string Screen { get; private set; }

        /// <summary>Runs one input line and returns the settled screen.</summary>
        protected string Step(string line) => Screen = Phone.Step(line);

        /// <summary>Runs input lines in order and returns the last screen.</summary>
        protected string Steps(params string[] lines)
        {
            foreach (var line in lines) Step(line);
            return Screen;
        }

        public void Dispose()
        {
            Phone.Stop();
            _context.Unload();
        }

        /// <summary>Loads the phone and the app as stubs/Phone's deps name them; the framework is shared.</summary>
        private sealed class PhoneContext : AssemblyLoadContext
        {
            private readonly AssemblyDependencyResolver _resolver = new AssemblyDependencyResolver(Path.Combine(AppContext.BaseDirectory, "PrivoDex.Phone.dll"));

            public PhoneContext() : base("phone", isCollectible: true)
            {
            }

            protected override Assembly Load(AssemblyName name) =>
                _resolver.ResolveAssemblyToPath(name) is string path ? LoadFromAssemblyPath(path) : null;

            protected override IntPtr LoadUnmanagedDll(string name) =>
                _resolver.ResolveUnmanagedDllToPath(name) is string path ? LoadUnmanagedDllFromPath(path) : IntPtr.Zero;
        }
    }
}
