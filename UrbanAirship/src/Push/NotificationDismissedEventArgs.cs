/*
 * Holds the notification info for a dismissed-notification event, set once in the constructor and
 * possibly null.
 */
namespace UrbanAirship.Push {
	public class NotificationDismissedEventArgs : global::System.EventArgs {

		public NotificationDismissedEventArgs (global::UrbanAirship.Push.NotificationInfo? p0) :
			base ()
		{
			this.p0 = p0;
		}
		global::UrbanAirship.Push.NotificationInfo? p0;
		public global::UrbanAirship.Push.NotificationInfo? P0 {
			get { return p0; }
		}
	}
}
