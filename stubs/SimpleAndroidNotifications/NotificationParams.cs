// Stand-in for the Simple Android Notifications plug-in: what one notification carries.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications {
	/// <summary>
	/// One notification to schedule: id, delay, texts, icons and signals.
	/// </summary>
	public class NotificationParams {
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
	}
}
