// Stand-in for Microsoft App Center (core, Analytics, Crashes): records what the app reports, in memory,
// once App Center has been started with that service (any app secret is taken).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }

        public static IReadOnlyList<Type> StartedServices { get; private set; } = Array.Empty<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret ?? throw new ArgumentNullException(nameof(appSecret));
            StartedServices = services ?? Array.Empty<Type>();
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<(string Name, IDictionary<string, string> Properties)> Events =
            new List<(string, IDictionary<string, string>)>();

        public static IReadOnlyList<(string Name, IDictionary<string, string> Properties)> TrackedEvents
        {
            get { lock (Events) return Events.ToArray(); }
        }

        /// <summary>
        /// Events stay in this in-memory list, while the real SDK queues them to be sent to App
        /// Center.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.StartedServices.Contains(typeof(Analytics))) return;
            lock (Events) Events.Add((name, properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly List<Exception> Errors = new List<Exception>();

        public static IReadOnlyList<Exception> TrackedErrors
        {
            get { lock (Errors) return Errors.ToArray(); }
        }

        /// <summary>
        /// The properties are dropped, while the real SDK attaches them to the error report.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.StartedServices.Contains(typeof(Crashes))) return;
            lock (Errors) Errors.Add(exception);
        }
    }
}
