// Stand-in for the in-app billing plug-in: the store. It lists one item for each registered
// product id and answers every purchase unpaid (PurchaseFailed); it never pays.
using System.Collections.Generic;
using UnityEngine;

namespace Drarador.Iap
{
	public static class IapManager
	{
		public static string GoogleIabPublicKey = "";

		public static List<PurchasableItem> PurchasableItems = new List<PurchasableItem>();

		private static string[] nonConsumableIds = new string[0];
		private static string[] consumableIds = new string[0];
		private static List<PurchaseCallbackHandler> handlers = new List<PurchaseCallbackHandler>();

		public static void SetProductIdentifiers(string[] nonConsumables, string[] consumables)
		{
			nonConsumableIds = nonConsumables != null ? (string[])nonConsumables.Clone() : new string[0];
			consumableIds = consumables != null ? (string[])consumables.Clone() : new string[0];
		}

		// the stand-in store returns its list at once: one item per registered product id
		public static void GetIapUntilReturned()
		{
			List<PurchasableItem> items = new List<PurchasableItem>();
			foreach (string id in nonConsumableIds)
				items.Add(MakeItem(id));
			foreach (string id in consumableIds)
				items.Add(MakeItem(id));
			PurchasableItems = items;
		}

		public static PurchasableItem GetPurchasableItemByProductId(string productId)
		{
			if (PurchasableItems == null)
				return null;
			foreach (PurchasableItem item in PurchasableItems)
			{
				if (item != null && item.sProductID == productId)
					return item;
			}
			return null;
		}

		// the stand-in store takes no payment: every purchase is answered unpaid
		public static void PurchaseProduct(string productId, int quantity)
		{
			string error = "Purchase of " + productId + " unpaid: the stand-in store takes no payment.";
			handlers.RemoveAll(h => h == null);
			foreach (PurchaseCallbackHandler handler in handlers.ToArray())
			{
				if (handler != null)
					handler.PurchaseFailed(error);
			}
		}

		// nothing is ever pending in the stand-in store
		public static void ConsumePendingPurchases(string[] productIds)
		{
		}

		// the stand-in store answers the handlers that are enabled (see PurchaseCallbackHandler): nothing to register
		public static void RegisterCallbacks()
		{
		}

		public static void UnregisterCallbacks()
		{
		}

		internal static void AddHandler(PurchaseCallbackHandler handler)
		{
			if (!handlers.Contains(handler))
				handlers.Add(handler);
		}

		internal static void RemoveHandler(PurchaseCallbackHandler handler)
		{
			handlers.Remove(handler);
		}

		private static PurchasableItem MakeItem(string productId)
		{
			PurchasableItem item = new PurchasableItem();
			item.sProductID = productId;
			item.sName = PlainName(productId);
			item.sDescription = item.sName;
			item.sPrice = "$0.99";
			return item;
		}

		// "a.b.bucket_of_coins" -> "Bucket Of Coins"
		private static string PlainName(string productId)
		{
			if (string.IsNullOrEmpty(productId))
				return "";
			string last = productId.Substring(productId.LastIndexOf('.') + 1);
			string[] words = last.Split('_');
			for (int i = 0; i < words.Length; i++)
			{
				if (words[i].Length > 0)
					words[i] = char.ToUpperInvariant(words[i][0]) + words[i].Substring(1);
			}
			return string.Join(" ", words);
		}
	}
}
