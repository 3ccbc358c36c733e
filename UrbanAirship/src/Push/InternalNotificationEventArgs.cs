/*
 * Carries the two values of a Java notification response callback to managed handlers;
 * IInternalNotificationListenerImplementor creates it, and both properties are read-only and may
 * be null.
 */
namespace UrbanAirship.Push {
	public class InternalNotificationEventArgs : global::System.EventArgs {

		public InternalNotificationEventArgs (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1) :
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
