using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>
/// The reminders Root.Go schedules once the balance has loaded.
/// </summary>
public class NotificationsTests {
	// The account a previous session saved, then ROOT booted as a scene does: Awake, BALLANCE.Load
	// (answer or 5 s timeout), Go, Notifications.UpdateAll.
	static void Boot(RecordAccount saved) {
		XMLStoreClass.Save(saved, "0-account.xml");
		ObjBase.initROOT();
		Host.Run(6);
	}

	static long In(double seconds) {
		return DateTime.UtcNow.AddSeconds(seconds).Ticks;
	}

	static NotificationParams Scheduled(int id) {
		return NotificationManager.Scheduled.Find(n => n.Id == id);
	}

	[Fact]
	public void LifeSoonestChestAndBoughtHomesAreScheduled() {
		TestWorld.Reset();
		RecordAccount saved = new RecordAccount();
		saved.life = BALLANCE.MAX_LIFE - 2;
		saved.lifeSpendTime = DateTime.UtcNow.AddSeconds(-100).ToFileTimeUtc();
		// cooper, silver, golden; EZHIK bought, NUSHA not bought, KROSH opens in under 10 s
		saved.chestTimes = new long[] { 0, In(600), In(300), In(900), In(1205), DateTime.MaxValue.Ticks, In(5) };
		Boot(saved);

		NotificationParams life = Scheduled(1), chest = Scheduled(2), ezhik = Scheduled(3);
		Assert.Equal(3, NotificationManager.Scheduled.Count);
		Assert.InRange(life.Delay.TotalSeconds, 2 * BALLANCE.LIFE_RESTORE_TIME - 110, 2 * BALLANCE.LIFE_RESTORE_TIME - 100);
		Assert.Equal("Силы восстановлены!", life.Title);		// Root shows Russian
		Assert.Equal(NotificationIcon.Heart, life.SmallIcon);
		Assert.Equal(Color.red, life.SmallIconColor);
		Assert.InRange(chest.Delay.TotalSeconds, 290, 300);
		Assert.Equal("Доступен новый подарок!", chest.Title);
		Assert.Equal(NotificationIcon.Star, chest.SmallIcon);
		Assert.Equal(1200, ezhik.Delay.TotalSeconds);			// floored to 10 s
		Assert.Equal("В домике появился Ёжик и хочет поиграть с тобой!", ezhik.Message);
		Assert.Equal(NotificationIcon.Event, ezhik.SmallIcon);
	}

	[Fact]
	public void NothingPendingSchedulesNothing() {
		TestWorld.Reset();
		NotificationManager.SendCustom(new NotificationParams { Id = 9, Delay = TimeSpan.FromSeconds(60) });
		Boot(new RecordAccount());		// full lives, chests open, no home bought
		Assert.Empty(NotificationManager.Scheduled);
	}
}
