/*
 * Event data for a foreground action: the notification and button info are fixed at construction
 * and may be null, while Handled starts with the constructor's value and can be changed by any
 * subscriber.
 */
namespace UrbanAirship.Push {
	public class NotificationForegroundActionEventArgs : global::System.EventArgs {

		public NotificationForegroundActionEventArgs (bool handled, global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1) :
			base ()
		{
			this.handled = handled;
			this.p0 = p0;
			this.p1 = p1;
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
		global::UrbanAirship.Push.NotificationActionButtonInfo? p1;
		public global::UrbanAirship.Push.NotificationActionButtonInfo? P1 {
			get { return p1; }
		}
	}
}
