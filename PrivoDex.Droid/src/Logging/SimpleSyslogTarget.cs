/*
 * Provides an NLog target that sends each rendered log event to the SimpleSyslog library. The
 * constructor gives the device a lasting random identifier, kept in Android shared preferences,
 * and passes it to Syslog.Initialize with the host, port and system name. Write then maps each
 * NLog level onto a Syslog call.
 */
using System;
using NLog;
using NLog.Targets;
using Plugin.CurrentActivity;
using SimpleSyslog;

namespace PrivoDex.Droid.Logging
{
	[Target("SimpleSyslog")]
	public class SimpleSyslogTarget : TargetWithLayout
	{
		private const string DeviceIdKey = "DEVICE_ID";

		public SimpleSyslogTarget(string host, int port, string systemName)
		{
			var settings = CrossCurrentActivity.Current.AppContext.GetSharedPreferences("logging", Android.Content.FileCreationMode.Private);

			// The id is created only on the first construction; later ones find the stored key and
			// reuse the same GUID.
			if (!settings.Contains(DeviceIdKey))
			{
				using (var editor = settings.Edit())
				{
					editor.PutString(DeviceIdKey, Guid.NewGuid().ToString());
					// Apply updates the in-memory preferences at once, so the GetString below
					// reads the new id even before it reaches disk.
					editor.Apply();
				}
			}

			Syslog.Initialize(host, port, systemName, 7, settings.GetString(DeviceIdKey, null), false);
		}

		protected override void Write(LogEventInfo logEvent)
		{
			var message = Layout.Render(logEvent);

			// Trace and Debug both go out as Debug, and Fatal goes out as Critical; a level not
			// listed here matches no branch and is dropped.
			if (logEvent.Level == LogLevel.Debug || logEvent.Level == LogLevel.Trace)
			{
				// The rendered text is passed as an argument to a fixed format, so braces inside
				// it are not read as placeholders.
				Syslog.Debug("{0}", message);
			}
			else if (logEvent.Level == LogLevel.Error)
			{
				Syslog.Error("{0}", message);
			}
			else if (logEvent.Level == LogLevel.Fatal)
			{
				Syslog.Critical("{0}", message);
			}
			else if (logEvent.Level == LogLevel.Info)
			{
				Syslog.Info("{0}", message);
			}
			else if (logEvent.Level == LogLevel.Warn)
			{
				Syslog.Warn("{0}", message);
			}
		}
	}
}
