/*
 * Stores two boolean flags: whether the install referrer was registered and whether
 * push-notification permission was asked. Every read and write goes through the preferences of
 * whichever activity is current. Those preferences belong to that activity class, so the values
 * can differ when a different activity is in front. Writes use Commit, which saves synchronously
 * before returning, and both flags read as false until they are set.
 */
using Android.Content;
using Plugin.CurrentActivity;

namespace PrivoDex.Droid.Utilities
{
    public static class SharedPreferencesUtility
	{
        private static Android.App.Activity CurrentActivity => CrossCurrentActivity.Current.Activity;

        private const string InstallReferrerPreferenceKey = "checkedInstallReferrer";
		private const string PushNotificationPermissionAskedPreferenceKey = "checkedPushNotificaitonPermissionAsked";

        public static bool IsInstallReferrerRegistered
        {
			get => GetBoolean(InstallReferrerPreferenceKey, false);
			set => PutBoolean(InstallReferrerPreferenceKey, value);
        }

        public static bool IsPushNotificationPermissionAsked
        {
            get => GetBoolean(PushNotificationPermissionAskedPreferenceKey, false);
            set => PutBoolean(PushNotificationPermissionAskedPreferenceKey, value);
        }

        /// <summary>
        /// Needs a current activity. FileCreationMode.Private keeps the preferences file readable
        /// only by this app.
        /// </summary>
        private static ISharedPreferences GetPreferences()
        {
            return CurrentActivity.GetPreferences(FileCreationMode.Private);
        }

        private static bool GetBoolean(string preferenceKey, bool defaultValue)
        {
            ISharedPreferences preferences = GetPreferences();
            return preferences.GetBoolean(preferenceKey, defaultValue);
        }

        private static void PutBoolean(string preferenceKey, bool value)
        {
            ISharedPreferences preferences = GetPreferences();
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.PutBoolean(preferenceKey, value);
            editor.Commit();
        }
    }
}
