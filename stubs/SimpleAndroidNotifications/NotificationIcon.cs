// Stand-in for the Simple Android Notifications plug-in: the small icons the game names.
namespace Assets.SimpleAndroidNotifications {
	/// <summary>
	/// Small icon of a notification.
	/// </summary>
	public enum NotificationIcon {
		Heart,
		Star,
		Event
	}
}
