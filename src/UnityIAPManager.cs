using UnityEngine;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Keeps one Unity IAP listener alive across scenes. It holds the store handles and sells a single
/// non-consumable product.
/// </summary>
public class UnityIAPManager : MonoBehaviour, IStoreListener
{
   public static UnityIAPManager manager;
   public static IStoreController m_StoreController;          // The Unity Purchasing system.
   private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private void Awake()
    {
        // The first instance survives scene loads. Any later copy destroys itself, so only one
        // listener ever receives store callbacks.
        if(manager == null)
        {
            DontDestroyOnLoad (gameObject);
            manager = this;
        }
        else if (manager != this)
        {
            Destroy(gameObject);
        }
    }

    public void InitializePurchasing()
   {                
       print("Initialize Purchasing started");

       // If we have already connected to Purchasing ...
       if (IsInitialized())
       {
           // ... we are done here.
           print ("Already Initialized ..return");
           return;
       }

       // Create a builder, first passing in a suite of Unity provided stores.
       var module = StandardPurchasingModule.Instance();
       var builder = ConfigurationBuilder.Instance(module);

       builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
       // The same string is the generic id and the id for both stores. BuyProductID must be passed
       // this exact id.
       builder.AddProduct("remove_ads_product_id",ProductType.NonConsumable,new IDs(){ { "remove_ads_product_id", GooglePlay.Name}, { "remove_ads_product_id", AppleAppStore.Name }});

       // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
       // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
       UnityPurchasing.Initialize(this, builder);
       // Set as soon as initialization is requested, before success or failure is known. Use
       // IsInitialized to check readiness.
       Connections.purchasingCheck = true;
   }

   public bool IsInitialized()
   {
       // Both handles are set only in OnInitialized, so this is true only after a successful
       // initialization.
       return m_StoreController != null && m_StoreExtensionProvider != null;
   }
   public void BuyProductID(string productId)
   {
       // If Purchasing has been initialized ...
       try
       {
           if (IsInitialized())
           {
               // ... look up the Product reference with the general product identifier and the Purchasing 
               // system's products collection.
               Product product = m_StoreController.products.WithID(productId);

               // If the look up found a product for this device's store and that product is ready to be sold ... 
               if (product != null && product.availableToPurchase)
               {
                   Debug.Log(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                   // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                   // asynchronously.
                   m_StoreController.InitiatePurchase(product);
               }
               else
               {
                   Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
               }
           }
           else
           {
               Debug.Log("BuyProductID FAIL. Not initialized.");
           }
       }
       catch (Exception e)
       {
           Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
       }
   }


   public void RestorePurchases()
   {
       // If Purchasing has not yet been set up ...
       if (!IsInitialized())
       {
           // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
           Debug.Log("RestorePurchases FAIL. Not initialized.");
           return;
       }

       // If we are running on an Apple device ... 
       if (Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.OSXPlayer)
       {
           // ... begin restoring purchases
           Debug.Log("RestorePurchases started ...");

           // Fetch the Apple store-specific subsystem.
           var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
           // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
           // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
           apple.RestoreTransactions((result) => {
               // The first phase of restoration. If no more responses are received on ProcessPurchase then 
               // no purchases are available to be restored.
               Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
           });
       }
       // Otherwise ...
       else
       {
           // We are not running on an Apple device. No work is necessary to restore purchases.
           Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
       }
   }

   //  
   // --- IStoreListener
   //

   public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
   {
       // Purchasing has succeeded initializing. Collect our Purchasing references.
       Debug.Log("OnInitialized: PASS");

       // Overall Purchasing system, configured with products for this application.
       m_StoreController = controller;
       // Store specific subsystem, for accessing device-specific store features.
       m_StoreExtensionProvider = extensions;
   }

   public void OnInitializeFailed(InitializationFailureReason error)
   {
       Debug.Log("Billing failed to initialize!");
       // Reasons not listed here are only logged by the line above.
       switch (error)
       {
           case InitializationFailureReason.AppNotKnown:
               Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
               break;
           case InitializationFailureReason.PurchasingUnavailable:
               Debug.Log("Billing disabled!");
               break;
           case InitializationFailureReason.NoProductsAvailable:
               Debug.Log("No products available for purchase!");
               break;
       }
   }



   /// <summary>
   /// Every processed purchase, including restored ones, removes ads whatever the product id.
   /// Returning Complete tells the store the purchase is finished, so it is not delivered again.
   /// </summary>
   public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
   {
       Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        PlayFabManager.manager.RemoveAds();
       return PurchaseProcessingResult.Complete;
   }

   public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
   {
       // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
       // this reason with the user to guide their troubleshooting actions.
       Debug.Log("Purchase failed: " + item.definition.id);
       Debug.Log(r);
   }
}
