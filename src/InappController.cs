using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using CodeStage.AntiCheat.ObscuredTypes;

public class InappController : MonoBehaviour , IStoreListener 
{
	public static IStoreController m_StoreController;          // The Unity Purchasing system.
	public static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	
    public SystemSetController _systemSetController;
    public SystemVIP _systemVip;
    public SystemPet _systemPet;

	public  tk2dTextMesh[] txtPrice;
	//--------------------------------------------
	void Start() {
		// Store setup waits until the tutorial value reaches 4, and is skipped when another
		// instance already set the shared static controller.
		if (m_StoreController == null && GameManager.Tutorial >= 4) 
		{
			InitializePurchasing ();
		}
    }	
	//--------------------------------------------
	public void InitializePurchasing() 
	{
				// If we have already connected to Purchasing ...
		if (IsInitialized()) 
		{
			// ... we are done here.
			return;
		}
		
		
		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		// Every ID added here needs a matching branch in BuySuccess, or a completed purchase
		// grants nothing but is still saved and marked complete.
		builder.AddProduct(_70gem        , ProductType.Consumable);
		builder.AddProduct(_400gem        , ProductType.Consumable);
		builder.AddProduct(_1000gem        , ProductType.Consumable);
		builder.AddProduct(_2200gem        , ProductType.Consumable);
		builder.AddProduct(_5000gem        , ProductType.Consumable);

		builder.AddProduct(_set1 , ProductType.Consumable);
		builder.AddProduct(_set2 , ProductType.Consumable);
		builder.AddProduct(_set3 , ProductType.Consumable);
		builder.AddProduct(_set4 , ProductType.Consumable);
		builder.AddProduct(_set5 , ProductType.Consumable);
		builder.AddProduct(_set6 , ProductType.Consumable);
		builder.AddProduct(_set7 , ProductType.Consumable);
		builder.AddProduct(_set8 , ProductType.Consumable);
		builder.AddProduct(_set9 , ProductType.Consumable);
		builder.AddProduct(_set10 , ProductType.Consumable);
		
		// VIP and pet are registered as non-consumable, so the store keeps them owned and they can
		// come back through restore and ProcessPurchase again.
		builder.AddProduct(_vip, ProductType.NonConsumable);
		builder.AddProduct(_pet, ProductType.NonConsumable);
		
		
		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);

	}

	/// <summary>
	/// Both references are static, so a second InappController in a later scene sees the store as
	/// ready and skips its own setup and price display.
	/// </summary>
	public static bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
 
	
	/// <summary>
	/// This only forwards to BuyProductID; the product type comes from registration, not from which
	/// method is called.
	/// </summary>
	public static void BuyNonConsumable(string productID)
	{
		BuyProductID(productID);
	}
	
	//  
	// --- IStoreListener
	//
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;



		// The loop bound is the number of registered products, so txtPrice needs at least that
		// many entries, in the same order as the products the store returns; a shorter array
		// throws here.
		for(int i = 0; i < m_StoreController.products.all.Length; i++)
		{
			txtPrice[i].text = m_StoreController.products.all[i].metadata.localizedPriceString; 
		}


	}
	
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log( "OnInitializeFailed InitializationFailureReason:" + error );
	}
	
	
	/// <summary>
	/// Purchases are fire-and-forget: the result arrives later in ProcessPurchase or
	/// OnPurchaseFailed, and a missing or unavailable product only logs.
	/// </summary>
	public static void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log (string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	
	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public static void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// Restore call applicable to iOS and Mac App Store
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// The success message is shown whatever result is; restored items themselves arrive
			// one by one through ProcessPurchase.
			apple.RestoreTransactions((bool result) => {
				new MobileNativeMessage("Successful","Your in-app purchases restore completed!");

				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// ... report the fact restore is not applicable for this platform.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	
	/// <summary>
	/// Called for new purchases and for restored ones, so BuySuccess can run more than once for the
	/// same VIP or pet product.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Stays true only when Validate returns without throwing; any IAPSecurityException turns
		// it false.
		bool validPurchase = true; // Presume valid for platforms with no R.V.

		// The validator checks the receipt against this app's bundle identifier, so a receipt from
		// another app fails here.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		try {
			// On Google Play, result will have a single product enumerated.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
			// For informational purposes, we list the receipt(s)
			Debug.Log("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result)
			{
				Debug.Log(productReceipt.productID);
				Debug.Log(productReceipt.purchaseDate);
				Debug.Log(productReceipt.transactionID);
			}
		}
		catch (IAPSecurityException)
		{
			validPurchase = false;
		}
		

		// Only validated receipts grant rewards; rejected ones show a localized message and grant
		// nothing.
		if (validPurchase) 
		{
			BuySuccess (e.purchasedProduct.definition.id);
		} 
		else 
		{
			
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				new MobileNativeMessage("Không thành công!", "Có vẻ bạn đang cố gắng " +
			                                                "thanh toán bằng một phương thức không hợp lệ!!!");
			}else
		
			{
				new MobileNativeMessage("Error","Payment failed!");
			}
			
			
		} 
		
		// Complete is returned for both outcomes, so the store will not redeliver a rejected
		// purchase either.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log( string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason) );
	}

	/// <summary>
	/// Matches the product ID against each registered ID in turn; an unknown ID falls through to
	/// the recount and save below.
	/// </summary>
	private void BuySuccess(string _id)
	{
		if (_id.Equals(_70gem)) 
		{
			GameManager.totalGem += 70;
		} 
		else if(_id.Equals(_400gem))
		{
			GameManager.totalGem += 400;
		}
		else if (_id.Equals(_1000gem)) 
		{
			GameManager.totalGem += 1000;
		} 
		else if(_id.Equals(_2200gem))
		{
			GameManager.totalGem += 2200;
		}
		else if (_id.Equals(_5000gem)) 
		{
			GameManager.totalGem += 5000;
		} 
		else if(_id.Equals(_set1))
		{
            // Each set grants six items with the same last argument 4: slot 0, four slots 1 to 4
            // sharing one value, then slot 5; only the middle numbers change between sets.
            _systemSetController.AddItemToList(0, 2, 4);
            
            // Slots 1 to 4 always receive the same second value, for example 3 for set1 and 8 for
            // set2.
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 3, 4);
            }
            
            _systemSetController.AddItemToList(5, 0, 4);
		}
		else if(_id.Equals(_set2))
		{
            _systemSetController.AddItemToList(0, 3, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 8, 4);
            }

            _systemSetController.AddItemToList(5, 0, 4);
		}
		else if(_id.Equals(_set3))
		{
            _systemSetController.AddItemToList(0, 4, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 9, 4);
            }

            _systemSetController.AddItemToList(5, 1, 4);
		}
		else if(_id.Equals(_set4))
		{
            _systemSetController.AddItemToList(0, 5, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 10, 4);
            }

            _systemSetController.AddItemToList(5, 2, 4);
		}
		else if(_id.Equals(_set5))
		{
            _systemSetController.AddItemToList(0, 6, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 11, 4);
            }

            _systemSetController.AddItemToList(5, 3, 4);
		}
		else if(_id.Equals(_set6))
		{
            _systemSetController.AddItemToList(0, 7, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 12, 4);
            }

            _systemSetController.AddItemToList(5, 4, 4);
		}
		else if(_id.Equals(_set7))
		{
            _systemSetController.AddItemToList(0, 8, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 13, 4);
            }

            _systemSetController.AddItemToList(5, 4, 4);
		}
		else if(_id.Equals(_set8))
		{
            _systemSetController.AddItemToList(0, 9, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 14, 4);
            }

            _systemSetController.AddItemToList(5, 5, 4);
		}
		else if(_id.Equals(_set9))
		{
            _systemSetController.AddItemToList(0, 10, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 15, 4);
            }

            _systemSetController.AddItemToList(5, 5, 4);
		}
		else if(_id.Equals(_set10))
		{
            _systemSetController.AddItemToList(0, 10, 4);

            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 16, 4);
            }

            _systemSetController.AddItemToList(5, 6, 4);
		}
		else if(_id.Equals(_vip))
		{
			_systemVip.BuySuccessVip();
		}
		else if(_id.Equals(_pet))
		{
			_systemPet.BuySuccessPet2();
		}

        // Runs after every grant, including gem packs, so item totals are recomputed before the
        // save.
        _systemSetController.TinhItem();
		// Saving last keeps the granted gems or items together with the recomputed totals in one
		// save.
		SaveGameController.SaveAllGame();
	}
	//Mua set do
	public static string _70gem = "com.welritec.demon.warrior.70gem";
    public static string _400gem= "com.welritec.demon.warrior.400gem";
    public static string _1000gem = "com.welritec.demon.warrior.1000gem";
	public static string _2200gem = "com.welritec.demon.warrior.2200gem";
	public static string _5000gem = "com.welritec.demon.warrior.5000gem";

	public static string _set1 = "com.welritec.demon.warrior.set1";
	public static string _set2 = "com.welritec.demon.warrior.set2";
	public static string _set3 = "com.welritec.demon.warrior.set3";
	public static string _set4 = "com.welritec.demon.warrior.set4";
	public static string _set5 = "com.welritec.demon.warrior.set5";
	public static string _set6 = "com.welritec.demon.warrior.set6";
	public static string _set7 = "com.welritec.demon.warrior.set7";
	public static string _set8 = "com.welritec.demon.warrior.set8";
	public static string _set9 = "com.welritec.demon.warrior.set9";
	public static string _set10 = "com.welritec.demon.warrior.set10";

	public static string _vip = "com.welritec.demon.warrior.vip";
	public static string _pet = "com.welritec.demon.warrior.pet";

}
