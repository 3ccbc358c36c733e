// Stand-in for the Java side of the push SDK that UrbanAirship binds (com.urbanairship): take-off and its ready
// callback, the shared instance with its channel and push manager, channel creation (an id issued
// here and reported to the channel listeners), the user-notifications-enabled setting, and the
// notification listeners, which hear of a push that the phone stand-in delivers (Deliver) and of
// the user's tap on it (Tap). The channel id and the setting are kept in the app's preferences, as
// the SDK keeps them from one start to the next.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship
{
	public static unsafe class PushLibrary
	{
		const string Airship = "com/urbanairship/UAirship", Channel = "com/urbanairship/channel/AirshipChannel", Push = "com/urbanairship/push/PushManager";
		const string ChannelIdKey = "channel_id", EnabledKey = "user_notifications_enabled";
		static readonly List<Java.Lang.Object> ChannelListeners = new List<Java.Lang.Object>(), NotificationListeners = new List<Java.Lang.Object>();
		static readonly ConditionalWeakTable<object, Java.Lang.Object> Messages = new ConditionalWeakTable<object, Java.Lang.Object>();
		static readonly ConditionalWeakTable<object, Bundle> Payloads = new ConditionalWeakTable<object, Bundle>();
		static Java.Lang.Object _airship, _channel, _push, _provider, _posted;
		static bool _channelCreationEnabled;

		static ISharedPreferences Settings => Application.Context.GetSharedPreferences("com.urbanairship", FileCreationMode.Private);

		static string ChannelId => Settings.GetString(ChannelIdKey, null);

		static bool Enabled => Settings.GetBoolean(EnabledKey, false);

		internal static void Register()
		{
			JavaLibraries.Register(Airship, "takeOff.(Landroid/app/Application;Lcom/urbanairship/AirshipConfigOptions;Lcom/urbanairship/UAirship$OnReadyCallback;)V", (self, args) =>
			{
				(_airship, _channel, _push) = (Peer(Airship), Peer(Channel), Peer(Push));
				Call(Object(args[2]), "onAirshipReady", _airship);
				return null;
			});
			JavaLibraries.Register(Airship, "isFlying.()Z", (self, args) => _airship != null);
			JavaLibraries.Register(Airship, "shared.()Lcom/urbanairship/UAirship;", (self, args) => _airship);
			JavaLibraries.Register(Airship, "getChannel.()Lcom/urbanairship/channel/AirshipChannel;", (self, args) => _channel);
			JavaLibraries.Register(Airship, "getPushManager.()Lcom/urbanairship/push/PushManager;", (self, args) => _push);

			JavaLibraries.Register(Channel, "getId.()Ljava/lang/String;", (self, args) => ChannelId);
			JavaLibraries.Register(Channel, "enableChannelCreation.()V", (self, args) => _channelCreationEnabled = true);
			JavaLibraries.Register(Channel, "updateRegistration.()V", (self, args) =>
			{
				var created = ChannelId == null && _channelCreationEnabled;
				if (created)
					Settings.Edit().PutString(ChannelIdKey, Guid.NewGuid().ToString()).Commit();
				var id = ChannelId;
				// The SDK registers with its cloud in the background and reports the channel when done.
				if (id != null)
					Task.Run(() => Notify(ChannelListeners, created ? "onChannelCreated" : "onChannelUpdated", id));
				return null;
			});
			JavaLibraries.Register(Channel, "addChannelListener.(Lcom/urbanairship/channel/AirshipChannelListener;)V", (self, args) => Listen(ChannelListeners, args[0], true));
			JavaLibraries.Register(Channel, "removeChannelListener.(Lcom/urbanairship/channel/AirshipChannelListener;)V", (self, args) => Listen(ChannelListeners, args[0], false));

			JavaLibraries.Register(Push, "getUserNotificationsEnabled.()Z", (self, args) => Enabled);
			JavaLibraries.Register(Push, "setUserNotificationsEnabled.(Z)V", (self, args) => Settings.Edit().PutBoolean(EnabledKey, JavaLibraries.Handle(args[0]) != IntPtr.Zero).Commit());
			JavaLibraries.Register(Push, "getNotificationProvider.()Lcom/urbanairship/push/notifications/NotificationProvider;", (self, args)
				=> _provider ??= Peer("com/urbanairship/push/notifications/AirshipNotificationProvider"));
			JavaLibraries.Register(Push, "addNotificationListener.(Lcom/urbanairship/push/NotificationListener;)V", (self, args) => Listen(NotificationListeners, args[0], true));
			JavaLibraries.Register(Push, "removeNotificationListener.(Lcom/urbanairship/push/NotificationListener;)V", (self, args) => Listen(NotificationListeners, args[0], false));

			JavaLibraries.Register("com/urbanairship/push/NotificationInfo", "getMessage.()Lcom/urbanairship/push/PushMessage;", (self, args)
				=> Messages.TryGetValue(self, out var message) ? message : null);
			JavaLibraries.Register("com/urbanairship/push/PushMessage", "getPushBundle.()Landroid/os/Bundle;", (self, args)
				=> Payloads.TryGetValue(self, out var payload) ? new Bundle(payload) : null);
			JavaLibraries.Register("com/urbanairship/push/PushMessage", "getAlert.()Ljava/lang/String;", (self, args)
				=> Payloads.TryGetValue(self, out var payload) ? payload.GetString("alert") : null);
		}

		/// <summary>A push sent to this device's channel: its top-level JSON fields become the message's
		/// extras; with notifications on, it is posted and the notification listeners hear of it.
		/// Returns what the phone shows.</summary>
		public static string Deliver(string json)
		{
			var payload = new Bundle();
			foreach (var field in JsonDocument.Parse(json).RootElement.EnumerateObject())
				payload.PutString(field.Name, field.Value.ValueKind == JsonValueKind.String ? field.Value.GetString() : field.Value.GetRawText());
			if (_airship == null || ChannelId == null)
				return "(the push reaches no one: the app has no push channel)";
			var message = Peer("com/urbanairship/push/PushMessage");
			Payloads.Add(message, payload);
			if (!Enabled)
				return "(the push is not shown: the app's notifications are off)";
			var info = Peer("com/urbanairship/push/NotificationInfo");
			Messages.Add(info, message);
			_posted = info;
			Notify(NotificationListeners, "onNotificationPosted", info);
			return "(notification: " + (payload.GetString("alert") ?? json) + ")";
		}

		/// <summary>The user taps the last posted notification, which leaves the shade.</summary>
		public static string Tap()
		{
			var info = _posted;
			if (info == null)
				return "no notification to tap";
			_posted = null;
			Notify(NotificationListeners, "onNotificationOpened", info);
			return null;
		}

		static Java.Lang.Object Listen(List<Java.Lang.Object> listeners, JniArgumentValue listener, bool add)
		{
			lock (listeners)
				if (add) listeners.Add(Object(listener));
				else listeners.Remove(Object(listener));
			return null;
		}

		static void Notify(List<Java.Lang.Object> listeners, string javaName, object argument)
		{
			Java.Lang.Object[] all;
			lock (listeners)
				all = listeners.ToArray();
			foreach (var listener in all)
				Call(listener, javaName, argument);
		}

		/// <summary>Calls the listener's method that implements the Java method of that name.</summary>
		static void Call(Java.Lang.Object listener, string javaName, object argument)
			=> listener?.GetType().GetInterfaces().SelectMany(i => i.GetMethods())
				.FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>()?.Name == javaName)?.Invoke(listener, new[] { argument });

		static Java.Lang.Object Object(JniArgumentValue value) => Java.Lang.Object.GetObject<Java.Lang.Object>(JavaLibraries.Handle(value), JniHandleOwnership.DoNotTransfer);

		/// <summary>A new Java object of the bound class, wrapped by its managed peer type.</summary>
		static Java.Lang.Object Peer(string jniType)
		{
			var type = AssemblyLoadContext.GetLoadContext(typeof(PushLibrary).Assembly).Assemblies.First(a => a.GetName().Name == "AirshipBindings.Android.Core")
				.GetTypes().First(t => !t.IsInterface && t.GetCustomAttribute<RegisterAttribute>(false)?.Name == jniType);
			return (Java.Lang.Object)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new object[] { FakeJni.NewHandle(), JniHandleOwnership.TransferLocalRef }, null);
		}
	}
}
