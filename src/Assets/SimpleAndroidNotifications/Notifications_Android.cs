/*
 * Schedules one local Android notification after a delay in seconds, with its title and text read
 * from localization keys.
 */
using UnityEngine;
using System;

namespace Assets.SimpleAndroidNotifications {
	public class Notifications_Android : MonoBehaviour {
		public Notifications_Android() {
		}
	
		public void Send(int id, int seconds, string key, Color color, NotificationIcon icon) {
			// A delay of zero or less schedules nothing.
			if(seconds > 0) {
				// The key is a prefix: "notify-life" reads "notify-life-title" for the title and
				// "notify-life-info" for the text.
				string title = RecordLocalization.getStringLoc(key + "-title").getString();
				string info = RecordLocalization.getStringLoc(key + "-info").getString();
				var notificationParams = new NotificationParams {
					
					Id = id,
					Delay = TimeSpan.FromSeconds((double)seconds),
					
					Title = title,
					Message = info,
					Ticker = "Ticker",
					Sound = true,
					Vibrate = true,
					Light = true,
					SmallIcon = icon,
					SmallIconColor = color,
					LargeIcon = "app_icon"
				};
				NotificationManager.SendCustom(notificationParams);
			}
		}
	}
}
