/*
 * Resolves Java class names from the com/urbanairship packages to managed types for the Java
 * interop TypeManager. RegisterPackages hands TypeManager twenty package prefixes, each paired by
 * position with a private lookup delegate. That pairing is the only route by which the delegates
 * are reached, so no lookup lands here until RegisterPackages has run. On its first call, each
 * delegate fills its own static string array of "java:managed" pairs. It then passes that array
 * and the requested class name to the shared Lookup helper, which turns a matched managed name
 * into a System.Type. The twenty arrays are the only state, and each is assigned again only while
 * it is still null.
 */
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
		static string[] package_com_urbanairship_actions_mappings;

		/// <summary>
		/// Table for the com/urbanairship/actions/tags subpackage. Only
		/// lookup_com_urbanairship_actions_tags_package writes it, with 5 entries.
		/// </summary>
		static string[] package_com_urbanairship_actions_tags_mappings;

		/// <summary>
		/// Table for classes directly under com/urbanairship. lookup_com_urbanairship_package fills
		/// it with 20 entries.
		/// </summary>
		static string[] package_com_urbanairship_mappings;

		/// <summary>
		/// Table for com/urbanairship/analytics. lookup_com_urbanairship_analytics_package fills it
		/// with 13 entries, and one of them has a managed name that differs from its Java name.
		/// </summary>
		static string[] package_com_urbanairship_analytics_mappings;

		/// <summary>
		/// Table for com/urbanairship/app. lookup_com_urbanairship_app_package fills it with 6
		/// listener and monitor entries.
		/// </summary>
		static string[] package_com_urbanairship_app_mappings;

		/// <summary>
		/// Table for com/urbanairship/channel. lookup_com_urbanairship_channel_package fills it
		/// with 9 entries.
		/// </summary>
		static string[] package_com_urbanairship_channel_mappings;

		/// <summary>
		/// Table for com/urbanairship/google. lookup_com_urbanairship_google_package fills it with
		/// 5 entries.
		/// </summary>
		static string[] package_com_urbanairship_google_mappings;

		/// <summary>
		/// Table for com/urbanairship/images. lookup_com_urbanairship_images_package fills it with
		/// 3 entries.
		/// </summary>
		static string[] package_com_urbanairship_images_mappings;

		/// <summary>
		/// Table for com/urbanairship/job. lookup_com_urbanairship_job_package fills it with 4
		/// entries.
		/// </summary>
		static string[] package_com_urbanairship_job_mappings;

		/// <summary>
		/// Table for com/urbanairship/js. It holds a single entry, so any other class name in that
		/// package resolves to null.
		/// </summary>
		static string[] package_com_urbanairship_js_mappings;

		/// <summary>
		/// Table for com/urbanairship/json, not including its matchers subpackage.
		/// lookup_com_urbanairship_json_package fills it with 10 entries.
		/// </summary>
		static string[] package_com_urbanairship_json_mappings;

		/// <summary>
		/// Table for com/urbanairship/json/matchers. lookup_com_urbanairship_json_matchers_package
		/// fills it with 5 entries.
		/// </summary>
		static string[] package_com_urbanairship_json_matchers_mappings;

		/// <summary>
		/// Table for com/urbanairship/locale. It holds 2 entries.
		/// </summary>
		static string[] package_com_urbanairship_locale_mappings;

		/// <summary>
		/// Table for com/urbanairship/push, not including push/notifications.
		/// lookup_com_urbanairship_push_package fills it with 9 entries.
		/// </summary>
		static string[] package_com_urbanairship_push_mappings;

		/// <summary>
		/// Table for com/urbanairship/push/notifications.
		/// lookup_com_urbanairship_push_notifications_package fills it with 20 entries.
		/// </summary>
		static string[] package_com_urbanairship_push_notifications_mappings;

		/// <summary>
		/// Table for com/urbanairship/reactive. lookup_com_urbanairship_reactive_package fills it
		/// with 8 entries.
		/// </summary>
		static string[] package_com_urbanairship_reactive_mappings;

		/// <summary>
		/// Table for com/urbanairship/remotedata. lookup_com_urbanairship_remotedata_package fills
		/// it with 6 entries.
		/// </summary>
		static string[] package_com_urbanairship_remotedata_mappings;

		/// <summary>
		/// Table for com/urbanairship/util. At 32 entries it is the largest table, and
		/// lookup_com_urbanairship_util_package fills it.
		/// </summary>
		static string[] package_com_urbanairship_util_mappings;

		/// <summary>
		/// Table for com/urbanairship/wallet. lookup_com_urbanairship_wallet_package fills it with
		/// 5 entries.
		/// </summary>
		static string[] package_com_urbanairship_wallet_mappings;

		/// <summary>
		/// Table for com/urbanairship/webkit. lookup_com_urbanairship_webkit_package fills it with
		/// 4 entries.
		/// </summary>
		static string[] package_com_urbanairship_webkit_mappings;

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
						"com/urbanairship/actions",
						"com/urbanairship/actions/tags",
						"com/urbanairship",
						"com/urbanairship/analytics",
						"com/urbanairship/app",
						"com/urbanairship/channel",
						"com/urbanairship/google",
						"com/urbanairship/images",
						"com/urbanairship/job",
						"com/urbanairship/js",
						"com/urbanairship/json",
						"com/urbanairship/json/matchers",
						"com/urbanairship/locale",
						"com/urbanairship/push",
						"com/urbanairship/push/notifications",
						"com/urbanairship/reactive",
						"com/urbanairship/remotedata",
						"com/urbanairship/util",
						"com/urbanairship/wallet",
						"com/urbanairship/webkit"
					},
					new System.Converter<string, System.Type>[]{
						new System.Converter<string, System.Type>(lookup_com_urbanairship_actions_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_actions_tags_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_analytics_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_app_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_channel_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_google_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_images_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_job_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_js_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_json_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_json_matchers_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_locale_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_push_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_push_notifications_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_reactive_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_remotedata_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_util_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_wallet_package),
						new System.Converter<string, System.Type>(lookup_com_urbanairship_webkit_package)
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
			// mappings is one package's whole table, and javaType is the full slash-separated Java
			// name. For example, "com/urbanairship/json/JsonMap$Builder" against the json table
			// matches the entry whose left side is that exact name, and the text after its colon,
			// "UrbanAirship.Json.JsonMap/Builder", comes back here.
			string assemblyQualifiedName = TypeManager.LookupTypeMapping (mappings, javaType);
			// Type.GetType is given the name exactly as stored in the table, for example
			// "UrbanAirship.Actions.ActionRegistry/Entry" for the Java class
			// "com/urbanairship/actions/ActionRegistry$Entry". If that string does not resolve,
			// GetType returns null, and the caller sees the same result as for an unlisted class.
			return assemblyQualifiedName == null ? null : System.Type.GetType (assemblyQualifiedName);
		}

		/// <summary>
		/// Delegate at index 0 of the converter array, paired with "com/urbanairship/actions".
		/// Because the array is assigned only while the field is null, edits to these 23 strings
		/// are seen only by a process that has not yet made a lookup in this package.
		/// </summary>
		private static System.Type lookup_com_urbanairship_actions_package (string klass)
		{
			// The table is built on first use. The null check is not locked, so two threads that
			// arrive together may each build the array. Both arrays hold the same content and the
			// last assignment wins, so either copy gives the same lookup results.
			if (package_com_urbanairship_actions_mappings == null) {
				// Every entry uses the form "java/slash/path:Managed.Dotted.Name". Nested Java
				// classes are written with '$' on the Java side and '/' on the managed side. Keep
				// that form when adding entries, or the entry will not be found or will not
				// resolve.
				package_com_urbanairship_actions_mappings = new string[]{
				"com/urbanairship/actions/Action:UrbanAirship.Actions.Action",
				"com/urbanairship/actions/ActionArguments:UrbanAirship.Actions.ActionArguments",
				"com/urbanairship/actions/ActionRegistry:UrbanAirship.Actions.ActionRegistry",
				"com/urbanairship/actions/ActionRegistry$Entry:UrbanAirship.Actions.ActionRegistry/Entry",
				"com/urbanairship/actions/ActionResult:UrbanAirship.Actions.ActionResult",
				"com/urbanairship/actions/ActionRunRequest:UrbanAirship.Actions.ActionRunRequest",
				"com/urbanairship/actions/ActionRunRequestFactory:UrbanAirship.Actions.ActionRunRequestFactory",
				"com/urbanairship/actions/ActionValue:UrbanAirship.Actions.ActionValue",
				"com/urbanairship/actions/ActionValueException:UrbanAirship.Actions.ActionValueException",
				"com/urbanairship/actions/AddCustomEventAction:UrbanAirship.Actions.AddCustomEventAction",
				"com/urbanairship/actions/AddCustomEventAction$AddCustomEventActionPredicate:UrbanAirship.Actions.AddCustomEventAction/AddCustomEventActionPredicate",
				"com/urbanairship/actions/ClipboardAction:UrbanAirship.Actions.ClipboardAction",
				"com/urbanairship/actions/DeepLinkAction:UrbanAirship.Actions.DeepLinkAction",
				"com/urbanairship/actions/EnableFeatureAction:UrbanAirship.Actions.EnableFeatureAction",
				"com/urbanairship/actions/FetchDeviceInfoAction:UrbanAirship.Actions.FetchDeviceInfoAction",
				"com/urbanairship/actions/FetchDeviceInfoAction$FetchDeviceInfoPredicate:UrbanAirship.Actions.FetchDeviceInfoAction/FetchDeviceInfoPredicate",
				"com/urbanairship/actions/OpenExternalUrlAction:UrbanAirship.Actions.OpenExternalUrlAction",
				"com/urbanairship/actions/RateAppAction:UrbanAirship.Actions.RateAppAction",
				"com/urbanairship/actions/RateAppActivity:UrbanAirship.Actions.RateAppActivity",
				"com/urbanairship/actions/ShareAction:UrbanAirship.Actions.ShareAction",
				"com/urbanairship/actions/ToastAction:UrbanAirship.Actions.ToastAction",
				"com/urbanairship/actions/WalletAction:UrbanAirship.Actions.WalletAction",
				"com/urbanairship/actions/WalletLoadingActivity:UrbanAirship.Actions.WalletLoadingActivity",
				};
			}
			// klass is the Java class name that the runtime routed to this package. A name not
			// listed above yields null.
			return Lookup (package_com_urbanairship_actions_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 1, paired with "com/urbanairship/actions/tags". Each predicate class
		/// nested in an add or remove tags action has its own entry beside its outer class.
		/// </summary>
		private static System.Type lookup_com_urbanairship_actions_tags_package (string klass)
		{
			// Built lazily on first use, the same way as the actions table. Entries cover only the
			// tags subpackage. "com/urbanairship/actions/tags" is registered separately from
			// "com/urbanairship/actions", so its classes are looked up here and not in the actions
			// table.
			if (package_com_urbanairship_actions_tags_mappings == null) {
				// Five entries: the base tags action, the add and remove actions, and one nested
				// predicate for each of those two actions.
				package_com_urbanairship_actions_tags_mappings = new string[]{
				"com/urbanairship/actions/tags/AddTagsAction:UrbanAirship.Actions.Tags.AddTagsAction",
				"com/urbanairship/actions/tags/AddTagsAction$AddTagsPredicate:UrbanAirship.Actions.Tags.AddTagsAction/AddTagsPredicate",
				"com/urbanairship/actions/tags/BaseTagsAction:UrbanAirship.Actions.Tags.BaseTagsAction",
				"com/urbanairship/actions/tags/RemoveTagsAction:UrbanAirship.Actions.Tags.RemoveTagsAction",
				"com/urbanairship/actions/tags/RemoveTagsAction$RemoveTagsPredicate:UrbanAirship.Actions.Tags.RemoveTagsAction/RemoveTagsPredicate",
				};
			}
			// For "com/urbanairship/actions/tags/RemoveTagsAction$RemoveTagsPredicate", Lookup is
			// handed the managed name
			// "UrbanAirship.Actions.Tags.RemoveTagsAction/RemoveTagsPredicate" to resolve.
			return Lookup (package_com_urbanairship_actions_tags_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 2, paired with the shortest prefix, "com/urbanairship". Its position
		/// in the middle of both arrays must stay the same in each, even though its prefix is a
		/// parent of the two entries before it.
		/// </summary>
		private static System.Type lookup_com_urbanairship_package (string klass)
		{
			if (package_com_urbanairship_mappings == null) {
				// This table is for classes directly under "com/urbanairship". Classes in
				// subpackages have their own registrations and tables, so they are not listed
				// here.
				package_com_urbanairship_mappings = new string[]{
				"com/urbanairship/AirshipComponent:UrbanAirship.AirshipComponent",
				"com/urbanairship/AirshipConfigOptions:UrbanAirship.AirshipConfigOptions",
				"com/urbanairship/AirshipConfigOptions$Builder:UrbanAirship.AirshipConfigOptions/Builder",
				"com/urbanairship/AirshipExecutors:UrbanAirship.AirshipExecutors",
				"com/urbanairship/AirshipLoopers:UrbanAirship.AirshipLoopers",
				"com/urbanairship/ApplicationMetrics:UrbanAirship.ApplicationMetrics",
				"com/urbanairship/Autopilot:UrbanAirship.Autopilot",
				"com/urbanairship/BuildConfig:UrbanAirship.BuildConfig",
				"com/urbanairship/CancelableOperation:UrbanAirship.CancelableOperation",
				"com/urbanairship/ChannelCapture:UrbanAirship.ChannelCapture",
				"com/urbanairship/Fonts:UrbanAirship.Fonts",
				"com/urbanairship/Logger:UrbanAirship.Logger",
				"com/urbanairship/LoggingCore:UrbanAirship.LoggingCore",
				"com/urbanairship/MessageCenterDataManager:UrbanAirship.MessageCenterDataManager",
				"com/urbanairship/PendingResult:UrbanAirship.PendingResult",
				"com/urbanairship/PreferenceDataStore:UrbanAirship.PreferenceDataStore",
				"com/urbanairship/PushProviders:UrbanAirship.PushProviders",
				"com/urbanairship/UAirship:UrbanAirship.UAirship",
				"com/urbanairship/UrbanAirshipProvider:UrbanAirship.UrbanAirshipProvider",
				"com/urbanairship/UrbanAirshipResolver:UrbanAirship.UrbanAirshipResolver",
				};
			}
			// A name such as "com/urbanairship/UAirship" resolves through the entry
			// "UrbanAirship.UAirship". A subpackage class such as
			// "com/urbanairship/json/JsonValue" is not in this table, so Lookup returns null for
			// it here.
			return Lookup (package_com_urbanairship_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 3, paired with "com/urbanairship/analytics". It covers the event
		/// types, event templates and their builders.
		/// </summary>
		private static System.Type lookup_com_urbanairship_analytics_package (string klass)
		{
			if (package_com_urbanairship_analytics_mappings == null) {
				// The Java class "Analytics" maps to the managed name
				// "UrbanAirship.Analytics.AnalyticsClass", not "Analytics". The right side
				// therefore does not always repeat the Java simple name, and each managed name
				// must be copied exactly rather than derived from the left side.
				package_com_urbanairship_analytics_mappings = new string[]{
				"com/urbanairship/analytics/AccountEventTemplate:UrbanAirship.Analytics.AccountEventTemplate",
				"com/urbanairship/analytics/Analytics:UrbanAirship.Analytics.AnalyticsClass",
				"com/urbanairship/analytics/AssociatedIdentifiers:UrbanAirship.Analytics.AssociatedIdentifiers",
				"com/urbanairship/analytics/AssociatedIdentifiers$Editor:UrbanAirship.Analytics.AssociatedIdentifiers/Editor",
				"com/urbanairship/analytics/CustomEvent:UrbanAirship.Analytics.CustomEvent",
				"com/urbanairship/analytics/CustomEvent$Builder:UrbanAirship.Analytics.CustomEvent/Builder",
				"com/urbanairship/analytics/Event:UrbanAirship.Analytics.Event",
				"com/urbanairship/analytics/InstallReceiver:UrbanAirship.Analytics.InstallReceiver",
				"com/urbanairship/analytics/InteractiveNotificationEvent:UrbanAirship.Analytics.InteractiveNotificationEvent",
				"com/urbanairship/analytics/MediaEventTemplate:UrbanAirship.Analytics.MediaEventTemplate",
				"com/urbanairship/analytics/PushArrivedEvent:UrbanAirship.Analytics.PushArrivedEvent",
				"com/urbanairship/analytics/RetailEventTemplate:UrbanAirship.Analytics.RetailEventTemplate",
				"com/urbanairship/analytics/SearchEventTemplate:UrbanAirship.Analytics.SearchEventTemplate",
				};
			}
			// Lookup of "com/urbanairship/analytics/Analytics" hands
			// "UrbanAirship.Analytics.AnalyticsClass" to Type.GetType. Any class name missing from
			// the 13 entries gives null.
			return Lookup (package_com_urbanairship_analytics_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 4, paired with "com/urbanairship/app". All six of its classes are
		/// top-level, so no entry here uses a nested '/' name.
		/// </summary>
		private static System.Type lookup_com_urbanairship_app_package (string klass)
		{
			if (package_com_urbanairship_app_mappings == null) {
				package_com_urbanairship_app_mappings = new string[]{
				"com/urbanairship/app/FilteredActivityListener:UrbanAirship.App.FilteredActivityListener",
				"com/urbanairship/app/ForwardingActivityListener:UrbanAirship.App.ForwardingActivityListener",
				"com/urbanairship/app/ForwardingApplicationListener:UrbanAirship.App.ForwardingApplicationListener",
				"com/urbanairship/app/GlobalActivityMonitor:UrbanAirship.App.GlobalActivityMonitor",
				"com/urbanairship/app/SimpleActivityListener:UrbanAirship.App.SimpleActivityListener",
				"com/urbanairship/app/SimpleApplicationListener:UrbanAirship.App.SimpleApplicationListener",
				};
			}
			// A class from this package that is not among the six listed entries resolves to null,
			// so no wrapper type is reported for it.
			return Lookup (package_com_urbanairship_app_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 5, paired with "com/urbanairship/channel". It covers the channel,
		/// named user, attribute and tag editing types.
		/// </summary>
		private static System.Type lookup_com_urbanairship_channel_package (string klass)
		{
			if (package_com_urbanairship_channel_mappings == null) {
				// ChannelRegistrationPayload$Builder is the only nested class in this table, and
				// it maps to "UrbanAirship.Channel.ChannelRegistrationPayload/Builder".
				package_com_urbanairship_channel_mappings = new string[]{
				"com/urbanairship/channel/AirshipChannel:UrbanAirship.Channel.AirshipChannel",
				"com/urbanairship/channel/AttributeEditor:UrbanAirship.Channel.AttributeEditor",
				"com/urbanairship/channel/AttributeMutation:UrbanAirship.Channel.AttributeMutation",
				"com/urbanairship/channel/ChannelRegistrationPayload:UrbanAirship.Channel.ChannelRegistrationPayload",
				"com/urbanairship/channel/ChannelRegistrationPayload$Builder:UrbanAirship.Channel.ChannelRegistrationPayload/Builder",
				"com/urbanairship/channel/NamedUser:UrbanAirship.Channel.NamedUser",
				"com/urbanairship/channel/TagEditor:UrbanAirship.Channel.TagEditor",
				"com/urbanairship/channel/TagGroupsEditor:UrbanAirship.Channel.TagGroupsEditor",
				"com/urbanairship/channel/TagGroupsMutation:UrbanAirship.Channel.TagGroupsMutation",
				};
			}
			// The table is looked up as built, after its single first-use assignment.
			return Lookup (package_com_urbanairship_channel_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 6, paired with "com/urbanairship/google". Its one nested entry is the
		/// error dialog fragment inside PlayServicesErrorActivity.
		/// </summary>
		private static System.Type lookup_com_urbanairship_google_package (string klass)
		{
			if (package_com_urbanairship_google_mappings == null) {
				package_com_urbanairship_google_mappings = new string[]{
				"com/urbanairship/google/GooglePlayServicesUtilWrapper:UrbanAirship.Google.GooglePlayServicesUtilWrapper",
				"com/urbanairship/google/NetworkProviderInstaller:UrbanAirship.Google.NetworkProviderInstaller",
				"com/urbanairship/google/PlayServicesErrorActivity:UrbanAirship.Google.PlayServicesErrorActivity",
				"com/urbanairship/google/PlayServicesErrorActivity$ErrorDialogFragment:UrbanAirship.Google.PlayServicesErrorActivity/ErrorDialogFragment",
				"com/urbanairship/google/PlayServicesUtils:UrbanAirship.Google.PlayServicesUtils",
				};
			}
			// "com/urbanairship/google/PlayServicesErrorActivity$ErrorDialogFragment" is passed on
			// as "UrbanAirship.Google.PlayServicesErrorActivity/ErrorDialogFragment".
			return Lookup (package_com_urbanairship_google_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 7, paired with "com/urbanairship/images". It is one of the smaller
		/// tables, with three entries, one of them the nested request options builder.
		/// </summary>
		private static System.Type lookup_com_urbanairship_images_package (string klass)
		{
			if (package_com_urbanairship_images_mappings == null) {
				package_com_urbanairship_images_mappings = new string[]{
				"com/urbanairship/images/DefaultImageLoader:UrbanAirship.Images.DefaultImageLoader",
				"com/urbanairship/images/ImageRequestOptions:UrbanAirship.Images.ImageRequestOptions",
				"com/urbanairship/images/ImageRequestOptions$Builder:UrbanAirship.Images.ImageRequestOptions/Builder",
				};
			}
			// Any Java image class other than the three listed gives null from Lookup.
			return Lookup (package_com_urbanairship_images_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 8, paired with "com/urbanairship/job". It lists the two service
		/// classes and JobInfo with its nested Builder.
		/// </summary>
		private static System.Type lookup_com_urbanairship_job_package (string klass)
		{
			if (package_com_urbanairship_job_mappings == null) {
				package_com_urbanairship_job_mappings = new string[]{
				"com/urbanairship/job/AirshipService:UrbanAirship.Job.AirshipService",
				"com/urbanairship/job/AndroidJobService:UrbanAirship.Job.AndroidJobService",
				"com/urbanairship/job/JobInfo:UrbanAirship.Job.JobInfo",
				"com/urbanairship/job/JobInfo$Builder:UrbanAirship.Job.JobInfo/Builder",
				};
			}
			// For example, "com/urbanairship/job/JobInfo$Builder" goes to Lookup and returns the
			// type named "UrbanAirship.Job.JobInfo/Builder" when that name resolves.
			return Lookup (package_com_urbanairship_job_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 9, paired with "com/urbanairship/js". It comes right before the json
		/// delegate in both arrays, so inserting a package between them must be done at the same
		/// index in each.
		/// </summary>
		private static System.Type lookup_com_urbanairship_js_package (string klass)
		{
			if (package_com_urbanairship_js_mappings == null) {
				// A one-element table. The array is still built on first use, like the larger
				// ones.
				package_com_urbanairship_js_mappings = new string[]{
				"com/urbanairship/js/UrlAllowList:UrbanAirship.Js.UrlAllowList",
				};
			}
			// Only "com/urbanairship/js/UrlAllowList" can give a non-null type here.
			return Lookup (package_com_urbanairship_js_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 10, paired with "com/urbanairship/json". Three of its classes,
		/// JsonMap, JsonMatcher and JsonPredicate, each have a nested Builder with its own entry.
		/// </summary>
		private static System.Type lookup_com_urbanairship_json_package (string klass)
		{
			if (package_com_urbanairship_json_mappings == null) {
				package_com_urbanairship_json_mappings = new string[]{
				"com/urbanairship/json/JsonException:UrbanAirship.Json.JsonException",
				"com/urbanairship/json/JsonList:UrbanAirship.Json.JsonList",
				"com/urbanairship/json/JsonMap:UrbanAirship.Json.JsonMap",
				"com/urbanairship/json/JsonMap$Builder:UrbanAirship.Json.JsonMap/Builder",
				"com/urbanairship/json/JsonMatcher:UrbanAirship.Json.JsonMatcher",
				"com/urbanairship/json/JsonMatcher$Builder:UrbanAirship.Json.JsonMatcher/Builder",
				"com/urbanairship/json/JsonPredicate:UrbanAirship.Json.JsonPredicate",
				"com/urbanairship/json/JsonPredicate$Builder:UrbanAirship.Json.JsonPredicate/Builder",
				"com/urbanairship/json/JsonValue:UrbanAirship.Json.JsonValue",
				"com/urbanairship/json/ValueMatcher:UrbanAirship.Json.ValueMatcher",
				};
			}
			// Classes in the json/matchers subpackage are absent from these 10 entries, so looking
			// one up in this table yields null.
			return Lookup (package_com_urbanairship_json_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 11, paired with "com/urbanairship/json/matchers". All five matcher
		/// classes are top-level and live under the dotted managed namespace
		/// UrbanAirship.Json.Matchers.
		/// </summary>
		private static System.Type lookup_com_urbanairship_json_matchers_package (string klass)
		{
			// The "com/urbanairship/json/matchers" subpackage has its own table, separate from the
			// json table above it.
			if (package_com_urbanairship_json_matchers_mappings == null) {
				// Java "com/urbanairship/json/matchers/VersionMatcher" becomes
				// "UrbanAirship.Json.Matchers.VersionMatcher". The Java path segments map to the
				// capitalized managed namespace segments Json and Matchers.
				package_com_urbanairship_json_matchers_mappings = new string[]{
				"com/urbanairship/json/matchers/ArrayContainsMatcher:UrbanAirship.Json.Matchers.ArrayContainsMatcher",
				"com/urbanairship/json/matchers/ExactValueMatcher:UrbanAirship.Json.Matchers.ExactValueMatcher",
				"com/urbanairship/json/matchers/NumberRangeMatcher:UrbanAirship.Json.Matchers.NumberRangeMatcher",
				"com/urbanairship/json/matchers/PresenceMatcher:UrbanAirship.Json.Matchers.PresenceMatcher",
				"com/urbanairship/json/matchers/VersionMatcher:UrbanAirship.Json.Matchers.VersionMatcher",
				};
			}
			// A name such as "com/urbanairship/json/matchers/ExactValueMatcher" is resolved from
			// this table only.
			return Lookup (package_com_urbanairship_json_matchers_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 12, paired with "com/urbanairship/locale". It covers a broadcast
		/// receiver and a manager type.
		/// </summary>
		private static System.Type lookup_com_urbanairship_locale_package (string klass)
		{
			if (package_com_urbanairship_locale_mappings == null) {
				package_com_urbanairship_locale_mappings = new string[]{
				"com/urbanairship/locale/LocaleChangeReceiver:UrbanAirship.Locale.LocaleChangeReceiver",
				"com/urbanairship/locale/LocaleManager:UrbanAirship.Locale.LocaleManager",
				};
			}
			// Either of the two listed class names resolves, and every other name gives null.
			return Lookup (package_com_urbanairship_locale_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 13, paired with "com/urbanairship/push". Its table holds the one entry
		/// that breaks the nested naming pattern.
		/// </summary>
		private static System.Type lookup_com_urbanairship_push_package (string klass)
		{
			if (package_com_urbanairship_push_mappings == null) {
				// "PushProvider$RegistrationException" maps to the top-level managed name
				// "UrbanAirship.Push.PushProviderRegistrationException", not to
				// "PushProvider/RegistrationException". The other nested entry,
				// PushProviderBridge$ProcessPushRequest, keeps the "Outer/Inner" form.
				package_com_urbanairship_push_mappings = new string[]{
				"com/urbanairship/push/NotificationActionButtonInfo:UrbanAirship.Push.NotificationActionButtonInfo",
				"com/urbanairship/push/NotificationInfo:UrbanAirship.Push.NotificationInfo",
				"com/urbanairship/push/NotificationProxyActivity:UrbanAirship.Push.NotificationProxyActivity",
				"com/urbanairship/push/NotificationProxyReceiver:UrbanAirship.Push.NotificationProxyReceiver",
				"com/urbanairship/push/PushManager:UrbanAirship.Push.PushManager",
				"com/urbanairship/push/PushMessage:UrbanAirship.Push.PushMessage",
				"com/urbanairship/push/PushProvider$RegistrationException:UrbanAirship.Push.PushProviderRegistrationException",
				"com/urbanairship/push/PushProviderBridge:UrbanAirship.Push.PushProviderBridge",
				"com/urbanairship/push/PushProviderBridge$ProcessPushRequest:UrbanAirship.Push.PushProviderBridge/ProcessPushRequest",
				};
			}
			// For "com/urbanairship/push/PushProvider$RegistrationException", Lookup receives the
			// flat name "UrbanAirship.Push.PushProviderRegistrationException".
			return Lookup (package_com_urbanairship_push_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 14, paired with "com/urbanairship/push/notifications". This subpackage
		/// is resolved here, not through the push table at index 13.
		/// </summary>
		private static System.Type lookup_com_urbanairship_push_notifications_package (string klass)
		{
			if (package_com_urbanairship_push_notifications_mappings == null) {
				// This is the largest notifications table. Entries whose Java names contain
				// '$Builder' map to the nested managed type "Outer/Builder".
				package_com_urbanairship_push_notifications_mappings = new string[]{
				"com/urbanairship/push/notifications/ActionsNotificationExtender:UrbanAirship.Push.Notifications.ActionsNotificationExtender",
				"com/urbanairship/push/notifications/AirshipNotificationProvider:UrbanAirship.Push.Notifications.AirshipNotificationProvider",
				"com/urbanairship/push/notifications/CustomLayoutNotificationProvider:UrbanAirship.Push.Notifications.CustomLayoutNotificationProvider",
				"com/urbanairship/push/notifications/LocalizableRemoteInput:UrbanAirship.Push.Notifications.LocalizableRemoteInput",
				"com/urbanairship/push/notifications/LocalizableRemoteInput$Builder:UrbanAirship.Push.Notifications.LocalizableRemoteInput/Builder",
				"com/urbanairship/push/notifications/NotificationActionButton:UrbanAirship.Push.Notifications.NotificationActionButton",
				"com/urbanairship/push/notifications/NotificationActionButton$Builder:UrbanAirship.Push.Notifications.NotificationActionButton/Builder",
				"com/urbanairship/push/notifications/NotificationActionButtonGroup:UrbanAirship.Push.Notifications.NotificationActionButtonGroup",
				"com/urbanairship/push/notifications/NotificationActionButtonGroup$Builder:UrbanAirship.Push.Notifications.NotificationActionButtonGroup/Builder",
				"com/urbanairship/push/notifications/NotificationArguments:UrbanAirship.Push.Notifications.NotificationArguments",
				"com/urbanairship/push/notifications/NotificationArguments$Builder:UrbanAirship.Push.Notifications.NotificationArguments/Builder",
				"com/urbanairship/push/notifications/NotificationChannelCompat:UrbanAirship.Push.Notifications.NotificationChannelCompat",
				"com/urbanairship/push/notifications/NotificationChannelRegistry:UrbanAirship.Push.Notifications.NotificationChannelRegistry",
				"com/urbanairship/push/notifications/NotificationChannelRegistryDataManager:UrbanAirship.Push.Notifications.NotificationChannelRegistryDataManager",
				"com/urbanairship/push/notifications/NotificationChannelUtils:UrbanAirship.Push.Notifications.NotificationChannelUtils",
				"com/urbanairship/push/notifications/NotificationResult:UrbanAirship.Push.Notifications.NotificationResult",
				"com/urbanairship/push/notifications/NotificationUtils:UrbanAirship.Push.Notifications.NotificationUtils",
				"com/urbanairship/push/notifications/PublicNotificationExtender:UrbanAirship.Push.Notifications.PublicNotificationExtender",
				"com/urbanairship/push/notifications/StyleNotificationExtender:UrbanAirship.Push.Notifications.StyleNotificationExtender",
				"com/urbanairship/push/notifications/WearableNotificationExtender:UrbanAirship.Push.Notifications.WearableNotificationExtender",
				};
			}
			// "com/urbanairship/push/notifications/NotificationArguments$Builder" is handed on as
			// "UrbanAirship.Push.Notifications.NotificationArguments/Builder".
			return Lookup (package_com_urbanairship_push_notifications_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 15, paired with "com/urbanairship/reactive". Its only nested entry is
		/// the looper scheduler inside Schedulers.
		/// </summary>
		private static System.Type lookup_com_urbanairship_reactive_package (string klass)
		{
			if (package_com_urbanairship_reactive_mappings == null) {
				// Eight entries. "com/urbanairship/reactive/Schedulers$LooperScheduler" maps to
				// "UrbanAirship.Reactive.Schedulers/LooperScheduler".
				package_com_urbanairship_reactive_mappings = new string[]{
				"com/urbanairship/reactive/CompoundSubscription:UrbanAirship.Reactive.CompoundSubscription",
				"com/urbanairship/reactive/Observable:UrbanAirship.Reactive.Observable",
				"com/urbanairship/reactive/Schedulers:UrbanAirship.Reactive.Schedulers",
				"com/urbanairship/reactive/Schedulers$LooperScheduler:UrbanAirship.Reactive.Schedulers/LooperScheduler",
				"com/urbanairship/reactive/SerialSubscription:UrbanAirship.Reactive.SerialSubscription",
				"com/urbanairship/reactive/Subject:UrbanAirship.Reactive.Subject",
				"com/urbanairship/reactive/Subscriber:UrbanAirship.Reactive.Subscriber",
				"com/urbanairship/reactive/Subscription:UrbanAirship.Reactive.Subscription",
				};
			}
			// Names outside these eight entries produce null.
			return Lookup (package_com_urbanairship_reactive_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 16, paired with "com/urbanairship/remotedata". Its managed namespace
		/// is written "RemoteData", with a capital D that the Java segment lacks.
		/// </summary>
		private static System.Type lookup_com_urbanairship_remotedata_package (string klass)
		{
			if (package_com_urbanairship_remotedata_mappings == null) {
				// Six entries, one of them the nested payload Builder. Each managed name is under
				// UrbanAirship.RemoteData, not a lowercase remotedata namespace.
				package_com_urbanairship_remotedata_mappings = new string[]{
				"com/urbanairship/remotedata/RemoteData:UrbanAirship.RemoteData.RemoteData",
				"com/urbanairship/remotedata/RemoteDataApiClient:UrbanAirship.RemoteData.RemoteDataApiClient",
				"com/urbanairship/remotedata/RemoteDataJobHandler:UrbanAirship.RemoteData.RemoteDataJobHandler",
				"com/urbanairship/remotedata/RemoteDataPayload:UrbanAirship.RemoteData.RemoteDataPayload",
				"com/urbanairship/remotedata/RemoteDataPayload$Builder:UrbanAirship.RemoteData.RemoteDataPayload/Builder",
				"com/urbanairship/remotedata/RemoteDataStore:UrbanAirship.RemoteData.RemoteDataStore",
				};
			}
			// For "com/urbanairship/remotedata/RemoteDataPayload$Builder", Lookup receives
			// "UrbanAirship.RemoteData.RemoteDataPayload/Builder".
			return Lookup (package_com_urbanairship_remotedata_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 17, paired with "com/urbanairship/util". It serves helper, executor,
		/// parser and result types.
		/// </summary>
		private static System.Type lookup_com_urbanairship_util_package (string klass)
		{
			if (package_com_urbanairship_util_mappings == null) {
				// Lazily built like the other tables. Nested result types such as
				// FileUtils$DownloadResult and ImageUtils$DrawableResult follow the '$' to '/'
				// rule.
				package_com_urbanairship_util_mappings = new string[]{
				"com/urbanairship/util/AirshipComponentUtils:UrbanAirship.Util.AirshipComponentUtils",
				"com/urbanairship/util/AirshipHandlerThread:UrbanAirship.Util.AirshipHandlerThread",
				"com/urbanairship/util/AirshipThreadFactory:UrbanAirship.Util.AirshipThreadFactory",
				"com/urbanairship/util/AttributeSetConfigParser:UrbanAirship.Util.AttributeSetConfigParser",
				"com/urbanairship/util/Checks:UrbanAirship.Util.Checks",
				"com/urbanairship/util/Clock:UrbanAirship.Util.Clock",
				"com/urbanairship/util/ColorUtils:UrbanAirship.Util.ColorUtils",
				"com/urbanairship/util/ConnectionUtils:UrbanAirship.Util.ConnectionUtils",
				"com/urbanairship/util/DataManager:UrbanAirship.Util.DataManager",
				"com/urbanairship/util/DateUtils:UrbanAirship.Util.DateUtils",
				"com/urbanairship/util/FileUtils:UrbanAirship.Util.FileUtils",
				"com/urbanairship/util/FileUtils$DownloadResult:UrbanAirship.Util.FileUtils/DownloadResult",
				"com/urbanairship/util/HelperActivity:UrbanAirship.Util.HelperActivity",
				"com/urbanairship/util/HelperActivity$ActivityResult:UrbanAirship.Util.HelperActivity/ActivityResult",
				"com/urbanairship/util/ImageUtils:UrbanAirship.Util.ImageUtils",
				"com/urbanairship/util/ImageUtils$DrawableResult:UrbanAirship.Util.ImageUtils/DrawableResult",
				"com/urbanairship/util/IvyVersionMatcher:UrbanAirship.Util.IvyVersionMatcher",
				"com/urbanairship/util/JsonDataStoreQueue:UrbanAirship.Util.JsonDataStoreQueue",
				"com/urbanairship/util/ManifestUtils:UrbanAirship.Util.ManifestUtils",
				"com/urbanairship/util/Network:UrbanAirship.Util.Network",
				"com/urbanairship/util/NotificationIdGenerator:UrbanAirship.Util.NotificationIdGenerator",
				"com/urbanairship/util/PlatformUtils:UrbanAirship.Util.PlatformUtils",
				"com/urbanairship/util/PropertiesConfigParser:UrbanAirship.Util.PropertiesConfigParser",
				"com/urbanairship/util/RetryingExecutor:UrbanAirship.Util.RetryingExecutor",
				"com/urbanairship/util/SerialExecutor:UrbanAirship.Util.SerialExecutor",
				"com/urbanairship/util/UAHttpStatusUtil:UrbanAirship.Util.UAHttpStatusUtil",
				"com/urbanairship/util/UAMathUtil:UrbanAirship.Util.UAMathUtil",
				"com/urbanairship/util/UAStringUtil:UrbanAirship.Util.UAStringUtil",
				"com/urbanairship/util/UriUtils:UrbanAirship.Util.UriUtils",
				"com/urbanairship/util/VersionUtils:UrbanAirship.Util.VersionUtils",
				"com/urbanairship/util/ViewUtils:UrbanAirship.Util.ViewUtils",
				"com/urbanairship/util/XmlConfigParser:UrbanAirship.Util.XmlConfigParser",
				};
			}
			// Three nested types are listed: FileUtils$DownloadResult,
			// HelperActivity$ActivityResult and ImageUtils$DrawableResult. Any unlisted util class
			// resolves to null.
			return Lookup (package_com_urbanairship_util_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 18, paired with "com/urbanairship/wallet". Field and PassRequest each
		/// have a nested Builder entry, and Pass has none.
		/// </summary>
		private static System.Type lookup_com_urbanairship_wallet_package (string klass)
		{
			if (package_com_urbanairship_wallet_mappings == null) {
				// Five entries. "com/urbanairship/wallet/PassRequest$Builder" maps to
				// "UrbanAirship.Wallet.PassRequest/Builder".
				package_com_urbanairship_wallet_mappings = new string[]{
				"com/urbanairship/wallet/Field:UrbanAirship.Wallet.Field",
				"com/urbanairship/wallet/Field$Builder:UrbanAirship.Wallet.Field/Builder",
				"com/urbanairship/wallet/Pass:UrbanAirship.Wallet.Pass",
				"com/urbanairship/wallet/PassRequest:UrbanAirship.Wallet.PassRequest",
				"com/urbanairship/wallet/PassRequest$Builder:UrbanAirship.Wallet.PassRequest/Builder",
				};
			}
			// Lookup gives null for any wallet class name not among these five.
			return Lookup (package_com_urbanairship_wallet_mappings, klass);
		}

		/// <summary>
		/// Delegate at index 19, the highest index in both arrays of twenty. It covers the web
		/// view, its two client classes and the script executor.
		/// </summary>
		private static System.Type lookup_com_urbanairship_webkit_package (string klass)
		{
			if (package_com_urbanairship_webkit_mappings == null) {
				// This is the last table. Its delegate is the final one in the converter array,
				// matching "com/urbanairship/webkit", the final package name in RegisterPackages.
				package_com_urbanairship_webkit_mappings = new string[]{
				"com/urbanairship/webkit/AirshipWebChromeClient:UrbanAirship.Webkit.AirshipWebChromeClient",
				"com/urbanairship/webkit/AirshipWebView:UrbanAirship.Webkit.AirshipWebView",
				"com/urbanairship/webkit/AirshipWebViewClient:UrbanAirship.Webkit.AirshipWebViewClient",
				"com/urbanairship/webkit/WebViewJavaScriptExecutor:UrbanAirship.Webkit.WebViewJavaScriptExecutor",
				};
			}
			// For "com/urbanairship/webkit/AirshipWebView", Lookup is handed
			// "UrbanAirship.Webkit.AirshipWebView". Any other unlisted name gives null.
			return Lookup (package_com_urbanairship_webkit_mappings, klass);
		}
	}
}
