/*
 * Carries the Event and string of a Java event-added callback to managed Event subscribers, read
 * back as P0 and P1.
 */
using System;

namespace UrbanAirship.Analytics {
	public partial class AnalyticsClass {

		public class EventEventArgs : global::System.EventArgs {
			private Event p0;
			private string p1;

			public EventEventArgs (Event p0, string p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			public Event P0 {
				get { return p0; }
			}

			public string P1 {
				get { return p1; }
			}
		}
	}
}
