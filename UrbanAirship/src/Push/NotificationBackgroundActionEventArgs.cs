/*
 * Read-only pair of the notification info and the action button info for a background action
 * event; either may be null, and nothing can change them after construction.
 */
namespace UrbanAirship.Push {
	public class NotificationBackgroundActionEventArgs : global::System.EventArgs {

		public NotificationBackgroundActionEventArgs (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1) :
			base ()
		{
			this.p0 = p0;
			this.p1 = p1;
		}
		global::UrbanAirship.Push.NotificationInfo? p0;
		public global::UrbanAirship.Push.NotificationInfo? P0 {
			get { return p0; }
		}
		global::UrbanAirship.Push.NotificationActionButtonInfo? p1;
		public global::UrbanAirship.Push.NotificationActionButtonInfo? P1 {
			get { return p1; }
		}
	}
}
