/*
 * Event data for an opened notification; the notification info is read-only and may be null, and
 * Handled is writable so subscribers can change it.
 */
namespace UrbanAirship.Push {
	public class NotificationOpenedEventArgs : global::System.EventArgs {

		public NotificationOpenedEventArgs (bool handled, global::UrbanAirship.Push.NotificationInfo? p0) :
			base ()
		{
			this.handled = handled;
			this.p0 = p0;
		}
		bool handled;
		public bool Handled {
			get { return handled; }
			set { this.handled = value; }
		}
		global::UrbanAirship.Push.NotificationInfo? p0;
		public global::UrbanAirship.Push.NotificationInfo? P0 {
			get { return p0; }
		}
	}
}
