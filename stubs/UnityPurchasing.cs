// Stand-in for Unity IAP, a billing service that can't be had here. The store's listing is
// store-catalog.txt beside the assembly. The store answers unpaid: every purchase is declined
// unless a test's own call sets Store.Paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum InitializationFailureReason { NoProductsAvailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum PurchaseProcessingResult { Complete }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public readonly string id, storeSpecificId;
		public readonly ProductType type;

		internal ProductDefinition(string id, ProductType type)
		{
			this.id = storeSpecificId = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public readonly string localizedPriceString;

		internal ProductMetadata(string price)
		{
			localizedPriceString = price;
		}
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		public readonly ProductMetadata metadata;
		public readonly bool availableToPurchase;
		public string receipt { get; internal set; }

		// A product missing from the listing is unavailable, with an empty price.
		internal Product(ProductDefinition definition, string price)
		{
			this.definition = definition;
			availableToPurchase = price != null;
			metadata = new ProductMetadata(price ?? "");
		}
	}

	public class ProductCollection
	{
		public readonly Product[] all;

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Builds the store's products from the registered ones, in that order, priced from the listing.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var prices = new Dictionary<string, string>();
			foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "store-catalog.txt")))
			{
				string[] pair = line.Trim().Split(new[] { ' ' }, 2);
				if (pair.Length == 2) prices[pair[0]] = pair[1];
			}
			var store = new Store(listener, builder.products.Select(d => new Product(d, prices.TryGetValue(d.id, out string price) ? price : null)).ToArray());
			// Unity IAP answers later through the listener, but this stub calls OnInitialized or
			// OnInitializeFailed before Initialize returns.
			if (store.products.all.Any(p => p.availableToPurchase))
				listener.OnInitialized(store, store);
			else
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
		}
	}

	internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		internal static bool Paid;
		internal static readonly HashSet<string> Issued = new HashSet<string>();

		readonly IStoreListener listener;
		readonly List<Product> owned = new List<Product>();

		public ProductCollection products { get; }

		internal Store(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		/// <summary>
		/// Unity IAP reports the purchase later and keeps a purchase open while ProcessPurchase
		/// returns Pending. This stub calls the listener before InitiatePurchase returns and
		/// ignores the result.
		/// </summary>
		public void InitiatePurchase(Product product)
		{
			if (!Paid)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			// Unity IAP gives a JSON receipt with Store, TransactionID and Payload. This stub
			// joins the bundle id, product id, a new GUID and the UTC time with '|'.
			product.receipt = string.Join("|", Application.bundleIdentifier, product.definition.id, Guid.NewGuid(), DateTime.UtcNow.ToString("o"));
			Issued.Add(product.receipt);
			if (product.definition.type == ProductType.NonConsumable && !owned.Contains(product)) owned.Add(product);
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>()
		{
			return (T)(object)this;
		}

		// Delivers each owned product again, with its receipt, then reports the restore done.
		public void RestoreTransactions(Action<bool> callback)
		{
			foreach (Product product in owned)
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			callback(true);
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

	public class IAPSecurityException : Exception
	{
	}

	// Accepts only receipts that the store issued for this bundle id; it makes no key and decodes nothing.
	public class CrossPlatformValidator
	{
		readonly string appBundleId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			this.appBundleId = appBundleId;
		}

		public IPurchaseReceipt[] Validate(string receipt)
		{
			if (receipt == null || !Store.Issued.Contains(receipt)) throw new IAPSecurityException();
			string[] part = receipt.Split('|');
			if (part[0] != appBundleId) throw new IAPSecurityException();
			return new IPurchaseReceipt[] { new Receipt(part[1], DateTime.Parse(part[3], null, System.Globalization.DateTimeStyles.RoundtripKind), part[2]) };
		}

		class Receipt : IPurchaseReceipt
		{
			public string productID { get; }
			public DateTime purchaseDate { get; }
			public string transactionID { get; }

			public Receipt(string productID, DateTime purchaseDate, string transactionID)
			{
				this.productID = productID;
				this.purchaseDate = purchaseDate;
				this.transactionID = transactionID;
			}
		}
	}
}
