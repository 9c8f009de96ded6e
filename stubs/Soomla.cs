// Stand-in for the Soomla store (Soomla.Store), a billing service that no registry serves. Every
// purchase answers unpaid and buys nothing; only a test's own call to PayNextPurchase lets the next
// one go through. Balances are kept in PlayerPrefs, as the device keeps the store's.
using System;
using UnityEngine;

namespace Soomla.Store {

	/// <summary>
	/// The game's own store assets, handed to Initialize.
	/// </summary>
	public interface IStoreAssets {
	}

	public class PurchasableVirtualItem {
		public string ItemId { get; }

		public PurchasableVirtualItem (string itemId) {
			ItemId = itemId;
		}
	}

	public static class StoreEvents {
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

		internal static void SoomlaStoreInitialized () {
			OnSoomlaStoreInitialized?.Invoke ();
		}

		internal static void ItemPurchased (PurchasableVirtualItem item, string payload) {
			OnItemPurchased?.Invoke (item, payload);
		}
	}

	public static class SoomlaStore {
		public static bool Initialized { get; private set; }

		public static void Initialize (IStoreAssets storeAssets) {
			Initialized = true;
			StoreEvents.SoomlaStoreInitialized ();
		}
	}

	public static class StoreInventory {
		static bool nextPurchasePaid;

		public static void PayNextPurchase () {
			nextPurchasePaid = true;
		}

		public static int GetItemBalance (string itemId) {
			return PlayerPrefs.GetInt ("Soomla " + itemId);
		}

		public static void BuyItem (string itemId) {
			if (!nextPurchasePaid) {
				Console.WriteLine ("Soomla: purchase of " + itemId + " not paid");
				return;
			}
			nextPurchasePaid = false;
			PlayerPrefs.SetInt ("Soomla " + itemId, 1);
			StoreEvents.ItemPurchased (new PurchasableVirtualItem (itemId), "");
		}
	}
}
