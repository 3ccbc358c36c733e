/*
 * Adapts an NLog Logger to the app's ILogger interface. Each of the six level methods passes its
 * text and format arguments unchanged to the same-named method of the wrapped logger. Level
 * filtering and output targets are therefore set by NLog configuration.
 */
using PrivoDex.Core.ApiLib.Logging;
using NLog;
using Plugin.CurrentActivity;
using SimpleSyslog;
using ILogger = PrivoDex.Core.ApiLib.Logging.ILogger;

namespace PrivoDex.Droid.Logging
{
	public class NLogLogger : ILogger
	{
		private readonly Logger _log;

		public NLogLogger(Logger log)
		{
			_log = log;
		}

		public void Debug(string text, params object[] args)
		{
			_log.Debug(text, args);
		}

		public void Error(string text, params object[] args)
		{
			_log.Error(text, args);
		}

		public void Fatal(string text, params object[] args)
		{
			_log.Fatal(text, args);
		}

		public void Info(string text, params object[] args)
		{
			_log.Info(text, args);
		}

		public void Trace(string text, params object[] args)
		{
			_log.Trace(text, args);
		}

		public void Warn(string text, params object[] args)
		{
			_log.Warn(text, args);
		}
	}
}
