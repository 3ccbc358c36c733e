namespace ElnoNix.Push {
	/// <summary>
	/// Arguments of a dismissed-notification callback; the notification may be null.
	/// </summary>
	public class NotificationDismissedEventArgs : global::System.EventArgs {

		public NotificationDismissedEventArgs (global::ElnoNix.Push.NotificationInfo? p0) :
			base ()
		{
			this.p0 = p0;
		}
		global::ElnoNix.Push.NotificationInfo? p0;
		public global::ElnoNix.Push.NotificationInfo? P0 {
			get { return p0; }
		}
	}
}
