// Stand-in for the in-app billing store behind IAB: it answers that nothing is bought.
using System;
using System.Collections.Generic;

namespace Store
{
	/// <summary>
	/// The billing store. Nothing is owned unless a test itself calls SetBought.
	/// </summary>
	public static class BillingStore
	{
		static readonly List<string> owned = new List<string>();

		/// <summary>Answers the product ids the player owns.</summary>
		public static void QueryPurchases(Action<string[]> onResult)
		{
			onResult(owned.ToArray());
		}

		/// <summary>Outside the store's surface: a test's own purchase (or its undoing).</summary>
		public static void SetBought(string productId, bool bought)
		{
			owned.Remove(productId);
			if (bought)
				owned.Add(productId);
		}
	}
}
