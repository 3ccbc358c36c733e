namespace Java.Interop {
	/// <summary>
	/// Provides extra type registrations to be added to the TypeManager.
	/// </summary>
	internal class __TypeRegistrations {

		/// <summary>
		/// Each field holds one package's "javaName:managedName" table. It stays null until the
		/// first lookup in that package builds it, so packages the app never touches never allocate
		/// their strings.
		/// </summary>
		static string[] package_com_elnonix_actions_mappings;

		static string[] package_com_elnonix_actions_tags_mappings;

		static string[] package_com_elnonix_mappings;

		static string[] package_com_elnonix_analytics_mappings;

		static string[] package_com_elnonix_app_mappings;

		static string[] package_com_elnonix_channel_mappings;

		static string[] package_com_elnonix_google_mappings;

		static string[] package_com_elnonix_images_mappings;

		static string[] package_com_elnonix_job_mappings;

		static string[] package_com_elnonix_js_mappings;

		static string[] package_com_elnonix_json_mappings;

		static string[] package_com_elnonix_json_matchers_mappings;

		static string[] package_com_elnonix_locale_mappings;

		static string[] package_com_elnonix_push_mappings;

		static string[] package_com_elnonix_push_notifications_mappings;

		static string[] package_com_elnonix_reactive_mappings;

		static string[] package_com_elnonix_remotedata_mappings;

		static string[] package_com_elnonix_util_mappings;

		static string[] package_com_elnonix_wallet_mappings;

		static string[] package_com_elnonix_webkit_mappings;

		/// <summary>
		/// Registers each Java package prefix with its lookup delegate. The runtime then hands each
		/// Java class name in that package to the matching delegate when it needs the managed
		/// wrapper type.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The two arrays are matched by position: the converter at index i serves the package
			// name at index i. Adding, removing or reordering a package in one array without
			// making the same change in the other sends lookups to the wrong table. There are 20
			// entries in each.
			TypeManager.RegisterPackages (
					new[]{
						"com/elnonix/actions",
						"com/elnonix/actions/tags",
						"com/elnonix",
						"com/elnonix/analytics",
						"com/elnonix/app",
						"com/elnonix/channel",
						"com/elnonix/google",
						"com/elnonix/images",
						"com/elnonix/job",
						"com/elnonix/js",
						"com/elnonix/json",
						"com/elnonix/json/matchers",
						"com/elnonix/locale",
						"com/elnonix/push",
						"com/elnonix/push/notifications",
						"com/elnonix/reactive",
						"com/elnonix/remotedata",
						"com/elnonix/util",
						"com/elnonix/wallet",
						"com/elnonix/webkit"
					},
					new System.Converter<string, System.Type>[]{
						new System.Converter<string, System.Type>(lookup_com_elnonix_actions_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_actions_tags_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_analytics_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_app_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_channel_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_google_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_images_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_job_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_js_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_json_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_json_matchers_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_locale_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_push_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_push_notifications_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_reactive_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_remotedata_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_util_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_wallet_package),
						new System.Converter<string, System.Type>(lookup_com_elnonix_webkit_package)
					}
			);
		}

		/// <summary>
		/// Shared resolver for every package table. LookupTypeMapping finds the entry for javaType
		/// and gives back the managed type name after the colon, or null when the Java class is not
		/// listed. A null there is passed straight back as a null Type, so a class missing from a
		/// table is reported as "no wrapper" rather than as an error.
		/// </summary>
		static System.Type Lookup (string[] mappings, string javaType) {
			string assemblyQualifiedName = TypeManager.LookupTypeMapping (mappings, javaType);
			// Type.GetType is given the name exactly as stored in the table, for example
			// "ElnoNix.Actions.ActionRegistry/Entry" for the Java class
			// "com/elnonix/actions/ActionRegistry$Entry". If that string does not resolve,
			// GetType returns null, and the caller sees the same result as for an unlisted class.
			return assemblyQualifiedName == null ? null : System.Type.GetType (assemblyQualifiedName);
		}

		private static System.Type lookup_com_elnonix_actions_package (string klass)
		{
			// The table is built on first use. The null check is not locked, so two threads that
			// arrive together may each build the array. Both arrays hold the same content and the
			// last assignment wins, so either copy gives the same lookup results.
			if (package_com_elnonix_actions_mappings == null) {
				// Every entry uses the form "java/slash/path:Managed.Dotted.Name". Nested Java
				// classes are written with '$' on the Java side and '/' on the managed side. Keep
				// that form when adding entries, or the entry will not be found or will not
				// resolve.
				package_com_elnonix_actions_mappings = new string[]{
				"com/elnonix/actions/Action:ElnoNix.Actions.Action",
				"com/elnonix/actions/ActionArguments:ElnoNix.Actions.ActionArguments",
				"com/elnonix/actions/ActionRegistry:ElnoNix.Actions.ActionRegistry",
				"com/elnonix/actions/ActionRegistry$Entry:ElnoNix.Actions.ActionRegistry/Entry",
				"com/elnonix/actions/ActionResult:ElnoNix.Actions.ActionResult",
				"com/elnonix/actions/ActionRunRequest:ElnoNix.Actions.ActionRunRequest",
				"com/elnonix/actions/ActionRunRequestFactory:ElnoNix.Actions.ActionRunRequestFactory",
				"com/elnonix/actions/ActionValue:ElnoNix.Actions.ActionValue",
				"com/elnonix/actions/ActionValueException:ElnoNix.Actions.ActionValueException",
				"com/elnonix/actions/AddCustomEventAction:ElnoNix.Actions.AddCustomEventAction",
				"com/elnonix/actions/AddCustomEventAction$AddCustomEventActionPredicate:ElnoNix.Actions.AddCustomEventAction/AddCustomEventActionPredicate",
				"com/elnonix/actions/ClipboardAction:ElnoNix.Actions.ClipboardAction",
				"com/elnonix/actions/DeepLinkAction:ElnoNix.Actions.DeepLinkAction",
				"com/elnonix/actions/EnableFeatureAction:ElnoNix.Actions.EnableFeatureAction",
				"com/elnonix/actions/FetchDeviceInfoAction:ElnoNix.Actions.FetchDeviceInfoAction",
				"com/elnonix/actions/FetchDeviceInfoAction$FetchDeviceInfoPredicate:ElnoNix.Actions.FetchDeviceInfoAction/FetchDeviceInfoPredicate",
				"com/elnonix/actions/OpenExternalUrlAction:ElnoNix.Actions.OpenExternalUrlAction",
				"com/elnonix/actions/RateAppAction:ElnoNix.Actions.RateAppAction",
				"com/elnonix/actions/RateAppActivity:ElnoNix.Actions.RateAppActivity",
				"com/elnonix/actions/ShareAction:ElnoNix.Actions.ShareAction",
				"com/elnonix/actions/ToastAction:ElnoNix.Actions.ToastAction",
				"com/elnonix/actions/WalletAction:ElnoNix.Actions.WalletAction",
				"com/elnonix/actions/WalletLoadingActivity:ElnoNix.Actions.WalletLoadingActivity",
				};
			}
			// klass is the Java class name that the runtime routed to this package. A name not
			// listed above yields null.
			return Lookup (package_com_elnonix_actions_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_actions_tags_package (string klass)
		{
			// Built lazily on first use, the same way as the actions table. Entries cover only the
			// tags subpackage. "com/elnonix/actions/tags" is registered separately from
			// "com/elnonix/actions", so its classes are looked up here and not in the actions
			// table.
			if (package_com_elnonix_actions_tags_mappings == null) {
				package_com_elnonix_actions_tags_mappings = new string[]{
				"com/elnonix/actions/tags/AddTagsAction:ElnoNix.Actions.Tags.AddTagsAction",
				"com/elnonix/actions/tags/AddTagsAction$AddTagsPredicate:ElnoNix.Actions.Tags.AddTagsAction/AddTagsPredicate",
				"com/elnonix/actions/tags/BaseTagsAction:ElnoNix.Actions.Tags.BaseTagsAction",
				"com/elnonix/actions/tags/RemoveTagsAction:ElnoNix.Actions.Tags.RemoveTagsAction",
				"com/elnonix/actions/tags/RemoveTagsAction$RemoveTagsPredicate:ElnoNix.Actions.Tags.RemoveTagsAction/RemoveTagsPredicate",
				};
			}
			return Lookup (package_com_elnonix_actions_tags_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_package (string klass)
		{
			if (package_com_elnonix_mappings == null) {
				// This table is for classes directly under "com/elnonix". Classes in
				// subpackages have their own registrations and tables, so they are not listed
				// here.
				package_com_elnonix_mappings = new string[]{
				"com/elnonix/AirshipComponent:ElnoNix.AirshipComponent",
				"com/elnonix/AirshipConfigOptions:ElnoNix.AirshipConfigOptions",
				"com/elnonix/AirshipConfigOptions$Builder:ElnoNix.AirshipConfigOptions/Builder",
				"com/elnonix/AirshipExecutors:ElnoNix.AirshipExecutors",
				"com/elnonix/AirshipLoopers:ElnoNix.AirshipLoopers",
				"com/elnonix/ApplicationMetrics:ElnoNix.ApplicationMetrics",
				"com/elnonix/Autopilot:ElnoNix.Autopilot",
				"com/elnonix/BuildConfig:ElnoNix.BuildConfig",
				"com/elnonix/CancelableOperation:ElnoNix.CancelableOperation",
				"com/elnonix/ChannelCapture:ElnoNix.ChannelCapture",
				"com/elnonix/Fonts:ElnoNix.Fonts",
				"com/elnonix/Logger:ElnoNix.Logger",
				"com/elnonix/LoggingCore:ElnoNix.LoggingCore",
				"com/elnonix/MessageCenterDataManager:ElnoNix.MessageCenterDataManager",
				"com/elnonix/PendingResult:ElnoNix.PendingResult",
				"com/elnonix/PreferenceDataStore:ElnoNix.PreferenceDataStore",
				"com/elnonix/PushProviders:ElnoNix.PushProviders",
				"com/elnonix/UAirship:ElnoNix.UAirship",
				"com/elnonix/ElnoNixProvider:ElnoNix.ElnoNixProvider",
				"com/elnonix/ElnoNixResolver:ElnoNix.ElnoNixResolver",
				};
			}
			return Lookup (package_com_elnonix_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_analytics_package (string klass)
		{
			if (package_com_elnonix_analytics_mappings == null) {
				package_com_elnonix_analytics_mappings = new string[]{
				"com/elnonix/analytics/AccountEventTemplate:ElnoNix.Analytics.AccountEventTemplate",
				"com/elnonix/analytics/Analytics:ElnoNix.Analytics.AnalyticsClass",
				"com/elnonix/analytics/AssociatedIdentifiers:ElnoNix.Analytics.AssociatedIdentifiers",
				"com/elnonix/analytics/AssociatedIdentifiers$Editor:ElnoNix.Analytics.AssociatedIdentifiers/Editor",
				"com/elnonix/analytics/CustomEvent:ElnoNix.Analytics.CustomEvent",
				"com/elnonix/analytics/CustomEvent$Builder:ElnoNix.Analytics.CustomEvent/Builder",
				"com/elnonix/analytics/Event:ElnoNix.Analytics.Event",
				"com/elnonix/analytics/InstallReceiver:ElnoNix.Analytics.InstallReceiver",
				"com/elnonix/analytics/InteractiveNotificationEvent:ElnoNix.Analytics.InteractiveNotificationEvent",
				"com/elnonix/analytics/MediaEventTemplate:ElnoNix.Analytics.MediaEventTemplate",
				"com/elnonix/analytics/PushArrivedEvent:ElnoNix.Analytics.PushArrivedEvent",
				"com/elnonix/analytics/RetailEventTemplate:ElnoNix.Analytics.RetailEventTemplate",
				"com/elnonix/analytics/SearchEventTemplate:ElnoNix.Analytics.SearchEventTemplate",
				};
			}
			return Lookup (package_com_elnonix_analytics_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_app_package (string klass)
		{
			if (package_com_elnonix_app_mappings == null) {
				package_com_elnonix_app_mappings = new string[]{
				"com/elnonix/app/FilteredActivityListener:ElnoNix.App.FilteredActivityListener",
				"com/elnonix/app/ForwardingActivityListener:ElnoNix.App.ForwardingActivityListener",
				"com/elnonix/app/ForwardingApplicationListener:ElnoNix.App.ForwardingApplicationListener",
				"com/elnonix/app/GlobalActivityMonitor:ElnoNix.App.GlobalActivityMonitor",
				"com/elnonix/app/SimpleActivityListener:ElnoNix.App.SimpleActivityListener",
				"com/elnonix/app/SimpleApplicationListener:ElnoNix.App.SimpleApplicationListener",
				};
			}
			return Lookup (package_com_elnonix_app_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_channel_package (string klass)
		{
			if (package_com_elnonix_channel_mappings == null) {
				package_com_elnonix_channel_mappings = new string[]{
				"com/elnonix/channel/AirshipChannel:ElnoNix.Channel.AirshipChannel",
				"com/elnonix/channel/AttributeEditor:ElnoNix.Channel.AttributeEditor",
				"com/elnonix/channel/AttributeMutation:ElnoNix.Channel.AttributeMutation",
				"com/elnonix/channel/ChannelRegistrationPayload:ElnoNix.Channel.ChannelRegistrationPayload",
				"com/elnonix/channel/ChannelRegistrationPayload$Builder:ElnoNix.Channel.ChannelRegistrationPayload/Builder",
				"com/elnonix/channel/NamedUser:ElnoNix.Channel.NamedUser",
				"com/elnonix/channel/TagEditor:ElnoNix.Channel.TagEditor",
				"com/elnonix/channel/TagGroupsEditor:ElnoNix.Channel.TagGroupsEditor",
				"com/elnonix/channel/TagGroupsMutation:ElnoNix.Channel.TagGroupsMutation",
				};
			}
			return Lookup (package_com_elnonix_channel_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_google_package (string klass)
		{
			if (package_com_elnonix_google_mappings == null) {
				package_com_elnonix_google_mappings = new string[]{
				"com/elnonix/google/GooglePlayServicesUtilWrapper:ElnoNix.Google.GooglePlayServicesUtilWrapper",
				"com/elnonix/google/NetworkProviderInstaller:ElnoNix.Google.NetworkProviderInstaller",
				"com/elnonix/google/PlayServicesErrorActivity:ElnoNix.Google.PlayServicesErrorActivity",
				"com/elnonix/google/PlayServicesErrorActivity$ErrorDialogFragment:ElnoNix.Google.PlayServicesErrorActivity/ErrorDialogFragment",
				"com/elnonix/google/PlayServicesUtils:ElnoNix.Google.PlayServicesUtils",
				};
			}
			return Lookup (package_com_elnonix_google_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_images_package (string klass)
		{
			if (package_com_elnonix_images_mappings == null) {
				package_com_elnonix_images_mappings = new string[]{
				"com/elnonix/images/DefaultImageLoader:ElnoNix.Images.DefaultImageLoader",
				"com/elnonix/images/ImageRequestOptions:ElnoNix.Images.ImageRequestOptions",
				"com/elnonix/images/ImageRequestOptions$Builder:ElnoNix.Images.ImageRequestOptions/Builder",
				};
			}
			return Lookup (package_com_elnonix_images_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_job_package (string klass)
		{
			if (package_com_elnonix_job_mappings == null) {
				package_com_elnonix_job_mappings = new string[]{
				"com/elnonix/job/AirshipService:ElnoNix.Job.AirshipService",
				"com/elnonix/job/AndroidJobService:ElnoNix.Job.AndroidJobService",
				"com/elnonix/job/JobInfo:ElnoNix.Job.JobInfo",
				"com/elnonix/job/JobInfo$Builder:ElnoNix.Job.JobInfo/Builder",
				};
			}
			return Lookup (package_com_elnonix_job_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_js_package (string klass)
		{
			if (package_com_elnonix_js_mappings == null) {
				package_com_elnonix_js_mappings = new string[]{
				"com/elnonix/js/UrlAllowList:ElnoNix.Js.UrlAllowList",
				};
			}
			return Lookup (package_com_elnonix_js_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_json_package (string klass)
		{
			if (package_com_elnonix_json_mappings == null) {
				package_com_elnonix_json_mappings = new string[]{
				"com/elnonix/json/JsonException:ElnoNix.Json.JsonException",
				"com/elnonix/json/JsonList:ElnoNix.Json.JsonList",
				"com/elnonix/json/JsonMap:ElnoNix.Json.JsonMap",
				"com/elnonix/json/JsonMap$Builder:ElnoNix.Json.JsonMap/Builder",
				"com/elnonix/json/JsonMatcher:ElnoNix.Json.JsonMatcher",
				"com/elnonix/json/JsonMatcher$Builder:ElnoNix.Json.JsonMatcher/Builder",
				"com/elnonix/json/JsonPredicate:ElnoNix.Json.JsonPredicate",
				"com/elnonix/json/JsonPredicate$Builder:ElnoNix.Json.JsonPredicate/Builder",
				"com/elnonix/json/JsonValue:ElnoNix.Json.JsonValue",
				"com/elnonix/json/ValueMatcher:ElnoNix.Json.ValueMatcher",
				};
			}
			return Lookup (package_com_elnonix_json_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_json_matchers_package (string klass)
		{
			// The "com/elnonix/json/matchers" subpackage has its own table, separate from the
			// json table above it.
			if (package_com_elnonix_json_matchers_mappings == null) {
				package_com_elnonix_json_matchers_mappings = new string[]{
				"com/elnonix/json/matchers/ArrayContainsMatcher:ElnoNix.Json.Matchers.ArrayContainsMatcher",
				"com/elnonix/json/matchers/ExactValueMatcher:ElnoNix.Json.Matchers.ExactValueMatcher",
				"com/elnonix/json/matchers/NumberRangeMatcher:ElnoNix.Json.Matchers.NumberRangeMatcher",
				"com/elnonix/json/matchers/PresenceMatcher:ElnoNix.Json.Matchers.PresenceMatcher",
				"com/elnonix/json/matchers/VersionMatcher:ElnoNix.Json.Matchers.VersionMatcher",
				};
			}
			return Lookup (package_com_elnonix_json_matchers_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_locale_package (string klass)
		{
			if (package_com_elnonix_locale_mappings == null) {
				package_com_elnonix_locale_mappings = new string[]{
				"com/elnonix/locale/LocaleChangeReceiver:ElnoNix.Locale.LocaleChangeReceiver",
				"com/elnonix/locale/LocaleManager:ElnoNix.Locale.LocaleManager",
				};
			}
			return Lookup (package_com_elnonix_locale_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_push_package (string klass)
		{
			if (package_com_elnonix_push_mappings == null) {
				package_com_elnonix_push_mappings = new string[]{
				"com/elnonix/push/NotificationActionButtonInfo:ElnoNix.Push.NotificationActionButtonInfo",
				"com/elnonix/push/NotificationInfo:ElnoNix.Push.NotificationInfo",
				"com/elnonix/push/NotificationProxyActivity:ElnoNix.Push.NotificationProxyActivity",
				"com/elnonix/push/NotificationProxyReceiver:ElnoNix.Push.NotificationProxyReceiver",
				"com/elnonix/push/PushManager:ElnoNix.Push.PushManager",
				"com/elnonix/push/PushMessage:ElnoNix.Push.PushMessage",
				"com/elnonix/push/PushProvider$RegistrationException:ElnoNix.Push.PushProviderRegistrationException",
				"com/elnonix/push/PushProviderBridge:ElnoNix.Push.PushProviderBridge",
				"com/elnonix/push/PushProviderBridge$ProcessPushRequest:ElnoNix.Push.PushProviderBridge/ProcessPushRequest",
				};
			}
			return Lookup (package_com_elnonix_push_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_push_notifications_package (string klass)
		{
			if (package_com_elnonix_push_notifications_mappings == null) {
				// This is the largest notifications table. Entries whose Java names contain
				// '$Builder' map to the nested managed type "Outer/Builder".
				package_com_elnonix_push_notifications_mappings = new string[]{
				"com/elnonix/push/notifications/ActionsNotificationExtender:ElnoNix.Push.Notifications.ActionsNotificationExtender",
				"com/elnonix/push/notifications/AirshipNotificationProvider:ElnoNix.Push.Notifications.AirshipNotificationProvider",
				"com/elnonix/push/notifications/CustomLayoutNotificationProvider:ElnoNix.Push.Notifications.CustomLayoutNotificationProvider",
				"com/elnonix/push/notifications/LocalizableRemoteInput:ElnoNix.Push.Notifications.LocalizableRemoteInput",
				"com/elnonix/push/notifications/LocalizableRemoteInput$Builder:ElnoNix.Push.Notifications.LocalizableRemoteInput/Builder",
				"com/elnonix/push/notifications/NotificationActionButton:ElnoNix.Push.Notifications.NotificationActionButton",
				"com/elnonix/push/notifications/NotificationActionButton$Builder:ElnoNix.Push.Notifications.NotificationActionButton/Builder",
				"com/elnonix/push/notifications/NotificationActionButtonGroup:ElnoNix.Push.Notifications.NotificationActionButtonGroup",
				"com/elnonix/push/notifications/NotificationActionButtonGroup$Builder:ElnoNix.Push.Notifications.NotificationActionButtonGroup/Builder",
				"com/elnonix/push/notifications/NotificationArguments:ElnoNix.Push.Notifications.NotificationArguments",
				"com/elnonix/push/notifications/NotificationArguments$Builder:ElnoNix.Push.Notifications.NotificationArguments/Builder",
				"com/elnonix/push/notifications/NotificationChannelCompat:ElnoNix.Push.Notifications.NotificationChannelCompat",
				"com/elnonix/push/notifications/NotificationChannelRegistry:ElnoNix.Push.Notifications.NotificationChannelRegistry",
				"com/elnonix/push/notifications/NotificationChannelRegistryDataManager:ElnoNix.Push.Notifications.NotificationChannelRegistryDataManager",
				"com/elnonix/push/notifications/NotificationChannelUtils:ElnoNix.Push.Notifications.NotificationChannelUtils",
				"com/elnonix/push/notifications/NotificationResult:ElnoNix.Push.Notifications.NotificationResult",
				"com/elnonix/push/notifications/NotificationUtils:ElnoNix.Push.Notifications.NotificationUtils",
				"com/elnonix/push/notifications/PublicNotificationExtender:ElnoNix.Push.Notifications.PublicNotificationExtender",
				"com/elnonix/push/notifications/StyleNotificationExtender:ElnoNix.Push.Notifications.StyleNotificationExtender",
				"com/elnonix/push/notifications/WearableNotificationExtender:ElnoNix.Push.Notifications.WearableNotificationExtender",
				};
			}
			return Lookup (package_com_elnonix_push_notifications_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_reactive_package (string klass)
		{
			if (package_com_elnonix_reactive_mappings == null) {
				package_com_elnonix_reactive_mappings = new string[]{
				"com/elnonix/reactive/CompoundSubscription:ElnoNix.Reactive.CompoundSubscription",
				"com/elnonix/reactive/Observable:ElnoNix.Reactive.Observable",
				"com/elnonix/reactive/Schedulers:ElnoNix.Reactive.Schedulers",
				"com/elnonix/reactive/Schedulers$LooperScheduler:ElnoNix.Reactive.Schedulers/LooperScheduler",
				"com/elnonix/reactive/SerialSubscription:ElnoNix.Reactive.SerialSubscription",
				"com/elnonix/reactive/Subject:ElnoNix.Reactive.Subject",
				"com/elnonix/reactive/Subscriber:ElnoNix.Reactive.Subscriber",
				"com/elnonix/reactive/Subscription:ElnoNix.Reactive.Subscription",
				};
			}
			return Lookup (package_com_elnonix_reactive_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_remotedata_package (string klass)
		{
			if (package_com_elnonix_remotedata_mappings == null) {
				package_com_elnonix_remotedata_mappings = new string[]{
				"com/elnonix/remotedata/RemoteData:ElnoNix.RemoteData.RemoteData",
				"com/elnonix/remotedata/RemoteDataApiClient:ElnoNix.RemoteData.RemoteDataApiClient",
				"com/elnonix/remotedata/RemoteDataJobHandler:ElnoNix.RemoteData.RemoteDataJobHandler",
				"com/elnonix/remotedata/RemoteDataPayload:ElnoNix.RemoteData.RemoteDataPayload",
				"com/elnonix/remotedata/RemoteDataPayload$Builder:ElnoNix.RemoteData.RemoteDataPayload/Builder",
				"com/elnonix/remotedata/RemoteDataStore:ElnoNix.RemoteData.RemoteDataStore",
				};
			}
			return Lookup (package_com_elnonix_remotedata_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_util_package (string klass)
		{
			if (package_com_elnonix_util_mappings == null) {
				// Lazily built like the other tables. Nested result types such as
				// FileUtils$DownloadResult and ImageUtils$DrawableResult follow the '$' to '/'
				// rule.
				package_com_elnonix_util_mappings = new string[]{
				"com/elnonix/util/AirshipComponentUtils:ElnoNix.Util.AirshipComponentUtils",
				"com/elnonix/util/AirshipHandlerThread:ElnoNix.Util.AirshipHandlerThread",
				"com/elnonix/util/AirshipThreadFactory:ElnoNix.Util.AirshipThreadFactory",
				"com/elnonix/util/AttributeSetConfigParser:ElnoNix.Util.AttributeSetConfigParser",
				"com/elnonix/util/Checks:ElnoNix.Util.Checks",
				"com/elnonix/util/Clock:ElnoNix.Util.Clock",
				"com/elnonix/util/ColorUtils:ElnoNix.Util.ColorUtils",
				"com/elnonix/util/ConnectionUtils:ElnoNix.Util.ConnectionUtils",
				"com/elnonix/util/DataManager:ElnoNix.Util.DataManager",
				"com/elnonix/util/DateUtils:ElnoNix.Util.DateUtils",
				"com/elnonix/util/FileUtils:ElnoNix.Util.FileUtils",
				"com/elnonix/util/FileUtils$DownloadResult:ElnoNix.Util.FileUtils/DownloadResult",
				"com/elnonix/util/HelperActivity:ElnoNix.Util.HelperActivity",
				"com/elnonix/util/HelperActivity$ActivityResult:ElnoNix.Util.HelperActivity/ActivityResult",
				"com/elnonix/util/ImageUtils:ElnoNix.Util.ImageUtils",
				"com/elnonix/util/ImageUtils$DrawableResult:ElnoNix.Util.ImageUtils/DrawableResult",
				"com/elnonix/util/IvyVersionMatcher:ElnoNix.Util.IvyVersionMatcher",
				"com/elnonix/util/JsonDataStoreQueue:ElnoNix.Util.JsonDataStoreQueue",
				"com/elnonix/util/ManifestUtils:ElnoNix.Util.ManifestUtils",
				"com/elnonix/util/Network:ElnoNix.Util.Network",
				"com/elnonix/util/NotificationIdGenerator:ElnoNix.Util.NotificationIdGenerator",
				"com/elnonix/util/PlatformUtils:ElnoNix.Util.PlatformUtils",
				"com/elnonix/util/PropertiesConfigParser:ElnoNix.Util.PropertiesConfigParser",
				"com/elnonix/util/RetryingExecutor:ElnoNix.Util.RetryingExecutor",
				"com/elnonix/util/SerialExecutor:ElnoNix.Util.SerialExecutor",
				"com/elnonix/util/UAHttpStatusUtil:ElnoNix.Util.UAHttpStatusUtil",
				"com/elnonix/util/UAMathUtil:ElnoNix.Util.UAMathUtil",
				"com/elnonix/util/UAStringUtil:ElnoNix.Util.UAStringUtil",
				"com/elnonix/util/UriUtils:ElnoNix.Util.UriUtils",
				"com/elnonix/util/VersionUtils:ElnoNix.Util.VersionUtils",
				"com/elnonix/util/ViewUtils:ElnoNix.Util.ViewUtils",
				"com/elnonix/util/XmlConfigParser:ElnoNix.Util.XmlConfigParser",
				};
			}
			return Lookup (package_com_elnonix_util_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_wallet_package (string klass)
		{
			if (package_com_elnonix_wallet_mappings == null) {
				package_com_elnonix_wallet_mappings = new string[]{
				"com/elnonix/wallet/Field:ElnoNix.Wallet.Field",
				"com/elnonix/wallet/Field$Builder:ElnoNix.Wallet.Field/Builder",
				"com/elnonix/wallet/Pass:ElnoNix.Wallet.Pass",
				"com/elnonix/wallet/PassRequest:ElnoNix.Wallet.PassRequest",
				"com/elnonix/wallet/PassRequest$Builder:ElnoNix.Wallet.PassRequest/Builder",
				};
			}
			return Lookup (package_com_elnonix_wallet_mappings, klass);
		}

		private static System.Type lookup_com_elnonix_webkit_package (string klass)
		{
			if (package_com_elnonix_webkit_mappings == null) {
				// This is the last table. Its delegate is the final one in the converter array,
				// matching "com/elnonix/webkit", the final package name in RegisterPackages.
				package_com_elnonix_webkit_mappings = new string[]{
				"com/elnonix/webkit/AirshipWebChromeClient:ElnoNix.Webkit.AirshipWebChromeClient",
				"com/elnonix/webkit/AirshipWebView:ElnoNix.Webkit.AirshipWebView",
				"com/elnonix/webkit/AirshipWebViewClient:ElnoNix.Webkit.AirshipWebViewClient",
				"com/elnonix/webkit/WebViewJavaScriptExecutor:ElnoNix.Webkit.WebViewJavaScriptExecutor",
				};
			}
			return Lookup (package_com_elnonix_webkit_mappings, klass);
		}
	}
}
