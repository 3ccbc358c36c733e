// Stand-in for SimpleSyslog: nothing is sent over the network; the formatted lines are kept in memory
// (the latest 1000) once Initialize has been called.
using System.Collections.Generic;
using System.Globalization;

namespace SimpleSyslog
{
    public static class Syslog
    {
        private const int MaxLines = 1000;
        private static readonly Queue<string> Kept = new Queue<string>();
        private static string _systemName;
        private static string _deviceId;

        public static bool IsInitialized { get; private set; }

        public static IReadOnlyList<string> Lines
        {
            get { lock (Kept) return Kept.ToArray(); }
        }

        /// <summary>
        /// host, port, facility and useTcp are ignored and no connection is opened, unlike
        /// SimpleSyslog, which sends each line to that server.
        /// </summary>
        public static void Initialize(string host, int port, string systemName, int facility, string deviceId, bool useTcp)
        {
            _systemName = systemName;
            _deviceId = deviceId;
            IsInitialized = true;
        }

        public static void Debug(string format, params object[] args) => Write("DEBUG", format, args);

        public static void Info(string format, params object[] args) => Write("INFO", format, args);

        public static void Warn(string format, params object[] args) => Write("WARN", format, args);

        public static void Error(string format, params object[] args) => Write("ERROR", format, args);

        public static void Critical(string format, params object[] args) => Write("CRITICAL", format, args);

        private static void Write(string level, string format, object[] args)
        {
            if (!IsInitialized) return;
            var message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            lock (Kept)
            {
                Kept.Enqueue($"{_systemName} {_deviceId} {level}: {message}");
                while (Kept.Count > MaxLines) Kept.Dequeue();
            }
        }
    }
}
