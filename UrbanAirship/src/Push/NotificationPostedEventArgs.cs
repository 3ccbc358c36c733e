/*
 * Holds the possibly null notification info of a posted-notification event, set once at
 * construction.
 */
namespace UrbanAirship.Push {
	public class NotificationPostedEventArgs : global::System.EventArgs {

		public NotificationPostedEventArgs (global::UrbanAirship.Push.NotificationInfo? p0) :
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
