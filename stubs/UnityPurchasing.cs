// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security): a store with its
// own price list. Purchases answer unpaid (`[store] payment declined`, OnPurchaseFailed PaymentDeclined)
// unless a test calls StandInStore.DeliverPurchases(true): then the store issues a receipt (a GUID it
// remembers), prints `[store] purchased ID` and calls ProcessPurchase. The validator accepts only
// receipts this store issued.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IStoreExtension { }

	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		// The stand-in store checks its own receipts, so the key is not kept.
		private class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public void SetPublicKey(string key) { }
		}

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public T Configure<T>() where T : IStoreConfiguration { return (T)(IStoreConfiguration)new GooglePlayConfiguration(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get { return id; } }
		internal ProductDefinition(string id) { this.id = id; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		internal ProductMetadata(string price) { localizedPriceString = price; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string receipt { get; internal set; }

		// Priced from the store's list; a product the store does not sell is unavailable.
		internal Product(ProductDefinition def)
		{
			int yen;
			definition = def;
			availableToPurchase = StandInStore.Prices.TryGetValue(def.id.Split('.')[0], out yen);
			metadata = new ProductMetadata(availableToPurchase ? "¥" + yen.ToString("#,##0") : "");
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public static class UnityPurchasing
	{
		// Answers on the next frame with the configured products, in the order added.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] products = builder.definitions.Select(d => new Product(d)).ToArray();
			Engine.Later(() =>
			{
				StoreController c = new StoreController(listener, new ProductCollection(products));
				listener.OnInitialized(c, c);
			});
		}

		private class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener listener;
			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener l, ProductCollection p) { listener = l; products = p; }

			// Answers on the next frame.
			public void InitiatePurchase(Product product)
			{
				Engine.Later(() =>
				{
					if (!StandInStore.Deliver)
					{
						Engine.Say("[store] payment declined");
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					product.receipt = StandInStore.Issue(product.definition.id);
					Engine.Say("[store] purchased " + product.definition.id);
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				});
			}

			public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

			// Consumables only: nothing to restore.
			public void RestoreTransactions(Action<bool> callback) { Engine.Later(() => callback(true)); }
		}
	}

	// The stand-in store's own side, for tests: its price list (by the product id's first part) and the receipts it issued.
	public static class StandInStore
	{
		internal static readonly Dictionary<string, int> Prices = new Dictionary<string, int>
		{
			{ "ticket_one", 120 }, { "ticket_s", 120 }, { "ticket_m", 480 },
			{ "ticket_l", 960 }, { "ticket_ll", 3000 },
			{ "lvup_player_s", 120 }, { "lvup_player_l", 480 },
			{ "lvup_anima_s", 120 }, { "lvup_anima_l", 480 },
		};

		internal static bool Deliver;
		internal static readonly Dictionary<string, PurchaseReceipt> Issued = new Dictionary<string, PurchaseReceipt>();

		// Only a test's own call switches the store to deliver what is bought.
		public static void DeliverPurchases(bool on) { Deliver = on; }

		// A purchase of productId carrying the given receipt (e.g. a forged one), to feed ProcessPurchase.
		public static PurchaseEventArgs Purchase(string productId, string receipt)
		{
			return new PurchaseEventArgs(new Product(new ProductDefinition(productId)) { receipt = receipt });
		}

		internal static string Issue(string productId)
		{
			string receipt = Guid.NewGuid().ToString();
			Issued[receipt] = new PurchaseReceipt(productId, DateTime.Now, receipt);
			return receipt;
		}

		internal static void ResetState()
		{
			Issued.Clear();
			Deliver = false;
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	internal class PurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }
		public PurchaseReceipt(string id, DateTime date, string transaction) { productID = id; purchaseDate = date; transactionID = transaction; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		// Accepts only receipts the stand-in store issued.
		public IPurchaseReceipt[] Validate(string receipt)
		{
			PurchaseReceipt r;
			if (receipt == null || !StandInStore.Issued.TryGetValue(receipt, out r)) throw new IAPSecurityException("receipt not issued by the store");
			return new IPurchaseReceipt[] { r };
		}
	}

	// Generated key holders: no key is made.
	public class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}
