// Stands in for Unity IAP (UnityEngine.Purchasing): a store of the builder's products where a purchase is unpaid unless a test pays for it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { UserCancelled, PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	// Store-specific product id → store name.
	public class IDs : Dictionary<string, string> { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>() where T : class; }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
	public interface IGooglePlayConfiguration { void SetPublicKey(string key); }

	public class ProductDefinition { public string id, storeSpecificId; public ProductType type; }
	public class ProductMetadata { public string localizedTitle; }

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;

		public override string ToString() { return definition.id; }
	}

	public class ProductCollection { public Product[] all; }
	public class PurchaseEventArgs { public Product purchasedProduct; }

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return _instance; }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public T Configure<T>() { return (T)(object)this; }

		void IGooglePlayConfiguration.SetPublicKey(string key) { Debug.Log("IAP: Google Play public key set"); }

		// This build sells through Google Play, so its id is the product's store id.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIds)
		{
			string storeId = id;
			foreach (var pair in storeIds) if (pair.Value == GooglePlay.Name) storeId = pair.Key;
			products.Add(new Product {
				definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type },
				metadata = new ProductMetadata { localizedTitle = id },
				availableToPurchase = true
			});
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool _paid;

		// Test only: the next purchase is paid for.
		public static void payNextPurchase()
		{
			_paid = true;
			Debug.Log("IAP: the next purchase will be paid");
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("IAP: initialised with " + builder.products.Count + " products");
			var store = new _Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
			// OnInitialized runs inside Initialize, before it returns; Unity IAP calls it later,
			// once the store has answered, and can call OnInitializeFailed instead, which this
			// stub never does.
			listener.OnInitialized(store, store);
		}

		class _Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				bool paid = _paid;
				_paid = false;
				Debug.Log("IAP: purchase " + product.definition.storeSpecificId + (paid ? " paid" : " unpaid"));
				// Without payNextPurchase every purchase fails at once as PaymentDeclined, where
				// Unity IAP shows the store's purchase flow.
				if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				// A Pending result is only logged; Unity IAP keeps such a purchase open and
				// delivers it again until it is confirmed.
				Debug.Log("IAP: purchase " + product.definition.id + " processed: " + listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
			}

			public T GetExtension<T>() where T : class { return this as T; }

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("IAP: restore, nothing to restore");
				callback(true);
			}
		}
	}
}
