// Stand-in for the Simple Android Notifications plug-in: the device's list of scheduled notifications.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications {
	/// <summary>
	/// Schedules and cancels notifications; Scheduled is what the device holds (read by tests).
	/// </summary>
	public static class NotificationManager {
		public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

		/// <summary>
		/// A notification with the same id replaces the one already scheduled.
		/// </summary>
		public static void SendCustom(NotificationParams p) {
			Scheduled.RemoveAll(n => n.Id == p.Id);
			Scheduled.Add(p);
			Debug.Log("Notification " + p.Id + " in " + (int)p.Delay.TotalSeconds + " s [" + p.SmallIcon + "]: " + p.Title + " - " + p.Message);
		}

		public static void CancelAll() {
			Scheduled.Clear();
		}
	}
}
