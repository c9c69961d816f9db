using System;
using Store;

/// <summary>
/// In-app billing: asks the store what the player owns; the full version only when the store
/// says it was bought.
/// </summary>
public class IAB {

	public const string SKU_FULL = "full_version";

	public static void Init() {
		BillingStore.QueryPurchases(onPurchases);
	}

	/// <summary>
	/// The store's answer decides the version either way, so a saved FULL without a purchase is taken back.
	/// </summary>
	static void onPurchases(string[] owned) {
		bool full = Array.IndexOf(owned, SKU_FULL) >= 0;
		if (full != ACCOUNT.IsFull()) {
			ACCOUNT.SetVersion(full ? RecordAccount.Version.FULL : RecordAccount.Version.FREE);
			ACCOUNT.Save();
			if (full)
				PUBLIC.switchToFull();
		}
	}
}
