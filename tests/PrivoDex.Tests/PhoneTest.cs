using System;
using PrivoDex.Core.Utilities;
using PrivoDex.Phone;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>A job's test: starts the app as stubs/Phone does (server stand-in, MainApplication,
    /// MainActivity) and drives it with the phone's input lines, reading the printed screen.</summary>
    [Collection("Start")]
    public abstract class PhoneTest : IDisposable
    {
        protected PhoneTest(string dataFolder = null)
        {
            Phone = new PhoneDriver(dataFolder);
            Phone.Start();
            Screen = Phone.Settle();
        }

        protected PhoneDriver Phone { get; }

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
            // The app keeps its open-access mode in a static, which on a phone ends with the app's
            // process; here the next test's app would start as signed in.
            AppConfigManager.Current.IsOpenAccessMode = true;
        }
    }
}
