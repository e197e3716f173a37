/*
 * Wraps Unity IAP for four non-consumable products: the constructor registers them with a
 * ConfigurationBuilder and starts asynchronous initialization, and the store later calls back
 * OnInitialized or OnInitializeFailed. Once initialized, the can_Buy_* checks combine the account
 * flags in GlobalSetting.core.account with store availability, and Buy_* starts a purchase.
 * ProcessPurchase or OnPurchaseFailed then reports the result through UnityEvents.
 * check_Order_Products rebuilds the order list and account flags from the transaction ids the
 * store holds. The store references are static, so every instance shares one initialization, while
 * state and message record only the most recent step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using UnityEngine.Advertisements;
using UnityEngine.Purchasing;


/// <summary>
/// Progress of the last operation: construction sets none, and InitializePurchasing sets init_start
/// or init_ok. The store callbacks and the buy and restore methods then overwrite it with the later
/// values.
/// </summary>
public enum IAPManager_STATE
{
	none,
	init_start,
	init_ok,
	init_fail,
	/// <summary>
	/// Set when a purchase or restore is requested before the store references exist.
	/// </summary>
	init_none,

	buy_start, 
	buy_ok, 
	buy_fail, 
	/// <summary>
	/// Set by ProcessPurchase when the purchased id matches none of the four product ids.
	/// </summary>
	buy_fail_no_pproduct, 

	restore, 
	restore_fail, 
};


public class IAPManager : IStoreListener
{
 	/// <summary>
 	/// These ids are registered with the builder, looked up in the store catalog and compared
 	/// ordinally in ProcessPurchase, so each must match the id configured in the store.
 	/// </summary>
 	public static string PRODUCT_ID_AH2_1_CAFE 					= "ah2_1_cafe";
 	public static string PRODUCT_ID_AH2_TEAM_CAFE 			= "ah2_team_cafe";
 	public static string PRODUCT_ID_AH2_LIKE_GAME 			= "ah2_like_game";
 	public static string PRODUCT_ID_AH2_NO_ADS 			= "ah2_no_ads";




	/// <summary>
	/// Created lazily by the Instance getter. The constructor itself is public, so other instances
	/// can exist beside it.
	/// </summary>
	public static IAPManager m_Instance;
	
	/// <summary>
	/// Each of these fires from ProcessPurchase after state is set to buy_ok and the order is
	/// recorded, so listeners can read both.
	/// </summary>
	public UnityEvent onBuy_ah2_1_cafe_ok 				= new UnityEvent();
	public UnityEvent onBuy_ah2_team_cafe_ok 			= new UnityEvent();
	public UnityEvent onBuy_ah2_like_game_ok 			= new UnityEvent();
	public UnityEvent onBuy_ah2_no_ads_ok 				= new UnityEvent();


	
	/// <summary>
	/// Invoked by OnPurchaseFailed with the store-specific id and a reason text.
	/// </summary>
	public PurchaseFailure_UnityEvent OnBuy_Failed 		= new PurchaseFailure_UnityEvent();
	/// <summary>
	/// Fired only for a purchase whose id matches none of the four products.
	/// </summary>
	public UnityEvent onError 							= new UnityEvent();
	/// <summary>
	/// Fired from the Apple restore callback.
	/// </summary>
	public UnityEvent onRestore 						= new UnityEvent();
	
	/// <summary>
	/// Static, so they outlive any one instance. IsInitialized requires both, and only
	/// OnInitialized assigns them.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// state and message are overwritten by each step, so they describe only the latest event.
	/// </summary>
	public IAPManager_STATE state;
	public String curBuyProduct;

	public String message;
	/// <summary>
	/// Filled with store metadata in OnInitialized, then read by GetProductData and getProductDsp.
	/// </summary>
	public Dictionary<string, ProductMetadata> ProductDics;

	public IAPManager()
	{
		// When an earlier instance has already set the static controller, this block is skipped,
		// and ProductDics, message and state keep their default values.
		if (m_StoreController == null)
		{
			ProductDics = new Dictionary<string, ProductMetadata>();
			message = string.Empty;
			state = IAPManager_STATE.none;
			// Initialization is asynchronous: this returns before the store answers, and
			// OnInitialized or OnInitializeFailed runs later.
			InitializePurchasing();
		}
	}
	
	public static IAPManager Instance
	{
		get 
		{ 
			return get_Instance_IAPManager();
		}
	}	
	
	private static IAPManager get_Instance_IAPManager()
	{
		if (m_Instance == null)
		{
			m_Instance = new IAPManager();
			// init runs check_Order_Products, which does nothing unless the store references are
			// already set. On a fresh start, OnInitialized sets them later.
			m_Instance.init();
		}
		
		return m_Instance;
		
	}	
	
	
	/* 初始化 */
	private void init()
	{
		check_Order_Products ();
	}

	
	
	/* 初始化 */
	public void InitializePurchasing() 
	{
	    // If we have already connected to Purchasing ...
	    if (IsInitialized())
	    {
	        // Reached when static references from an earlier initialization exist, so the store is
	        // not initialized twice.
	        state = IAPManager_STATE.init_ok;
	        return;
	    }
				
		state = IAPManager_STATE.init_start;
		
		// Create a builder, first passing in a suite of Unity provided stores.
	    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		
		// The check_transaction_* methods treat a non-null transaction id on these products as
		// ownership.
		builder.AddProduct(PRODUCT_ID_AH2_1_CAFE, 				ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_ID_AH2_TEAM_CAFE, 				ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_ID_AH2_LIKE_GAME, 				ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_ID_AH2_NO_ADS, 				ProductType.NonConsumable);


		 

		 
	
	    /*
	       以追加定義的商品來設置其它目錄、並初始化
	    */
	    UnityPurchasing.Initialize(this, builder);		
	}
	
	
	/* 是否初始化 */
	bool IsInitialized()
	{
	    // Only say we are initialized if both the Purchasing references are set.
	    return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	
	public bool can_Buy_1_Cafe()
	{
		// A positive account flag means the product is already owned, so the store is not asked.
		if( GlobalSetting.core.account.buy_1_cafe > 0 ){
			return false;
		}
		
		return canBuyProductID( PRODUCT_ID_AH2_1_CAFE );		
	}



	public bool can_Buy_Team_Cafe()
	{
		if( GlobalSetting.core.account.buy_team_cafe > 0 ){
			return false;
		}
		
		return canBuyProductID( PRODUCT_ID_AH2_TEAM_CAFE );		
	}

	public bool can_Buy_Like_Game()
	{
		if( GlobalSetting.core.account.buy_like_game > 0 ){
			return false;
		}
		
		return canBuyProductID( PRODUCT_ID_AH2_LIKE_GAME );		
	}



	public bool can_Buy_no_Ads()
	{
		// Owning any of the other three products also blocks the no-ads purchase. For example,
		// buy_team_cafe = 1 returns false at the second check, before the store is consulted.
		if( GlobalSetting.core.account.buy_1_cafe > 0 ){
			return false;
		}		

		if( GlobalSetting.core.account.buy_team_cafe > 0 ){
			return false;
		}

		if( GlobalSetting.core.account.buy_like_game > 0 ){
			return false;
		}



		if( GlobalSetting.core.account.buy_no_ads > 0 ){
			return false;
		}
		
		return canBuyProductID( PRODUCT_ID_AH2_NO_ADS );		
	}




	/* 已經購買過的商品檢查看看 */
    public void check_Order_Products()
    {
        if (IsInitialized ())
        {

			// Cleared first so that the four checks below rebuild the order list from the store.
			GlobalSetting.core.account_Orders.clean();
			check_transaction_Buy_1_Cafe();
			check_transaction_Buy_Team_Cafe();
			check_transaction_Buy_Like_Game();
			check_transaction_Buy_no_Ads();
        }       
    }

	void check_transaction_Buy_1_Cafe()
	{
		var product = m_StoreController.products.WithID( PRODUCT_ID_AH2_1_CAFE );
		// A non-null transaction id records the order and raises the flag to 1, keeping a flag
		// already above 1. Without one, the flag is reset to 0 even if it was set before.
		if (product != null && product.transactionID != null)
		{
			GlobalSetting.core.newOrder( product.transactionID, PRODUCT_ID_AH2_1_CAFE );
			if( GlobalSetting.core.account.buy_1_cafe <1 ){
				GlobalSetting.core.account.buy_1_cafe = 1;
			}		
		}else{
			GlobalSetting.core.account.buy_1_cafe = 0;
		}
	}



	void check_transaction_Buy_Team_Cafe()
	{
		var product = m_StoreController.products.WithID( PRODUCT_ID_AH2_TEAM_CAFE );
		// Same rule as check_transaction_Buy_1_Cafe, applied to the team cafe product.
		if (product != null && product.transactionID != null)
		{
			GlobalSetting.core.newOrder( product.transactionID, PRODUCT_ID_AH2_TEAM_CAFE );
			if( GlobalSetting.core.account.buy_team_cafe <1 ){
				GlobalSetting.core.account.buy_team_cafe = 1;
			}		
		}else{
			GlobalSetting.core.account.buy_team_cafe = 0;
		}
	}

	void check_transaction_Buy_Like_Game()
	{
		var product = m_StoreController.products.WithID( PRODUCT_ID_AH2_LIKE_GAME );
		// Same ownership rule, applied to the like-game product.
		if (product != null && product.transactionID != null)
		{
			GlobalSetting.core.newOrder( product.transactionID, PRODUCT_ID_AH2_LIKE_GAME );
			if( GlobalSetting.core.account.buy_like_game <1 ){
				GlobalSetting.core.account.buy_like_game = 1;
			}		
		}else{
			GlobalSetting.core.account.buy_like_game = 0;
		}
	}

	
	void check_transaction_Buy_no_Ads()
	{
		var product = m_StoreController.products.WithID( PRODUCT_ID_AH2_NO_ADS );
		// Same ownership rule, applied to the no-ads product.
		if (product != null && product.transactionID != null)
		{
			GlobalSetting.core.newOrder( product.transactionID, PRODUCT_ID_AH2_NO_ADS );
			if( GlobalSetting.core.account.buy_no_ads <1 ){
				GlobalSetting.core.account.buy_no_ads = 1;
			}		
		}else{
			GlobalSetting.core.account.buy_no_ads = 0;
		}
	}



	
	
	public void Buy_1_Cafe()
	{
		// The can_Buy check runs first, so an owned or unavailable product returns silently
		// without changing state or message.
		if( !can_Buy_1_Cafe() ){
			return;
		}
		
		BuyProductID( PRODUCT_ID_AH2_1_CAFE );				
	}
	
	public void Buy_Team_Cafe()
	{
		if( !can_Buy_Team_Cafe() ){
			return;
		}
		
		BuyProductID( PRODUCT_ID_AH2_TEAM_CAFE );				
	}

	public void Buy_Like_Game()
	{
		if( !can_Buy_Like_Game() ){
			return;
		}
		
		BuyProductID( PRODUCT_ID_AH2_LIKE_GAME );				
	}
	
	public void Buy_no_Ads()
	{
		if( !can_Buy_no_Ads() ){
			return;
		}
		
		BuyProductID( PRODUCT_ID_AH2_NO_ADS );		
	}


	/// <summary>
	/// The DSP_* methods return getProductDsp's five-string array for one product, or null when
	/// ProductDics lacks the id.
	/// </summary>
	public String[] DSP_PRODUCT_ID_AH2_1_CAFE()
	{
		return getProductDsp( PRODUCT_ID_AH2_1_CAFE );
	}

	public String[] DSP_PRODUCT_ID_AH2_TEAM_CAFE()
	{
		return getProductDsp( PRODUCT_ID_AH2_TEAM_CAFE );
	}

	public String[] DSP_PRODUCT_ID_AH2_LIKE_GAME()
	{
		return getProductDsp( PRODUCT_ID_AH2_LIKE_GAME );
	}


	public String[] DSP_PRODUCT_ID_AH2_NO_ADS()
	{
		return getProductDsp( PRODUCT_ID_AH2_NO_ADS );
	}
	
	
	public  ProductMetadata GetProductData(string productId)
	{
		ProductMetadata res = null;
			
		if (IsInitialized())
		{
			// The indexer raises KeyNotFoundException for any id other than the four added in
			// OnInitialized. Before initialization the result is null.
			res = ProductDics[productId];
		}		
		
		return res;
	}
		
		
	/// <summary>
	/// True only when initialized and the store lists the product as availableToPurchase. It
	/// ignores the account flags, which the can_Buy_* wrappers check.
	/// </summary>
	bool canBuyProductID(string productId)
	{
		bool res = false;
		
		if (IsInitialized())
		{		
			Product product = m_StoreController.products.WithID(productId);
	
	        // If the look up found a product for this device's store and that product is ready to be sold ... 
	        if (product != null && product.availableToPurchase)
	        {
				res = true;
			}
		}		
		
		return res;
	}
	
	
	/* 購買品項 */
	void BuyProductID(string productId)
	{
		message = "buy : " + productId;
		
		// state becomes buy_start before the checks, and each exit path below either replaces it
		// or leaves it for the store callbacks.
		state = IAPManager_STATE.buy_start;		
		curBuyProduct = productId;
		
	    if (IsInitialized())
	    {
	        // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
	        Product product = m_StoreController.products.WithID(productId);
	
	        // If the look up found a product for this device's store and that product is ready to be sold ... 
	        if (product != null && product.availableToPurchase)
	        {
				message = string.Format("購買商品_asychronously: '{0}", product.definition.id );
	            // The outcome arrives later in ProcessPurchase or OnPurchaseFailed, which set the
	            // final state.
	            m_StoreController.InitiatePurchase(product);
	        }
			else
	        {				
	            message = "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase" + productId;
				state = IAPManager_STATE.buy_fail;
	        }
	    }
	    else
	    {
	        // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
	        message = "(" + productId + ")BuyProductID FAIL. Not initialized.";
			// init_none rather than buy_fail marks that the store was never ready.
			state = IAPManager_STATE.init_none;
	    }		
	}
	

	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
	public void RestorePurchases()
	{
	    // If Purchasing has not yet been set up ...
	    if (!IsInitialized())
	    {
	        // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
	        message = "RestorePurchases FAIL. Not initialized.";
			
			UnityEngine.Debug.Log( message );
			state = IAPManager_STATE.init_none;
			
	        return;
	    }
		
	
	    // If we are running on an Apple device ... 
	    if (Application.platform == RuntimePlatform.IPhonePlayer ||
	        Application.platform == RuntimePlatform.OSXPlayer)
	    {
	        // ... begin restoring purchases
			message = "RestorePurchases started ...";
			UnityEngine.Debug.Log( message );	
			// Only iOS and macOS players start a restore; every other platform ends in
			// restore_fail.
			state = IAPManager_STATE.restore;
							
	        // Fetch the Apple store-specific subsystem.
	        var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
	        // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
	        // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
	        apple.RestoreTransactions((result) => {
				
				UnityEngine.Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
	            message += "RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.";
				
				// onRestore fires for both true and false results, so it signals that the restore
				// finished, not that it succeeded.
				onRestore.Invoke();
				
			});
	    }
	    else
	    {
	        // We are not running on an Apple device. No work is necessary to restore purchases.
			message = "RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform;
			UnityEngine.Debug.Log( message );
			state = IAPManager_STATE.restore_fail;			
	    }
	}
	
    //  Store 初始化成功
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        message = "OnInitialized: PASS";

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        
		// Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
	
	
        // The store references are assigned before these lookups, and init_ok is set only after
        // them, so IsInitialized is already true while the metadata is cached.
        ProductDics.Add( PRODUCT_ID_AH2_1_CAFE, 				m_StoreController.products.WithID(PRODUCT_ID_AH2_1_CAFE).metadata );		
		ProductDics.Add( PRODUCT_ID_AH2_TEAM_CAFE, 			m_StoreController.products.WithID(PRODUCT_ID_AH2_TEAM_CAFE).metadata );		
		ProductDics.Add( PRODUCT_ID_AH2_LIKE_GAME, 			m_StoreController.products.WithID(PRODUCT_ID_AH2_LIKE_GAME).metadata );		
		

		ProductDics.Add( PRODUCT_ID_AH2_NO_ADS, m_StoreController.products.WithID(PRODUCT_ID_AH2_NO_ADS).metadata );		
		
	
	   
	    		
        dumpProducts();		
		
		state = IAPManager_STATE.init_ok;
	
    }
		
	
    
	string[] getProductDsp( String ProductID )
	{
		ProductMetadata product;
		// TryGetValue leaves product null for an unknown id, and the method then returns null.
		ProductDics.TryGetValue( ProductID, out product );
	
	
		if (product == null)
		{
			return null;
		}
		
		// Layout is [0] localized price text, [1] description, [2] ISO currency code, [3] numeric
		// price via ToString and [4] title. Callers index by these positions.
		String[] rv = new string[5];

		rv[0] = product.localizedPriceString;
		rv[1] = product.localizedDescription;
		rv[2] = product.isoCurrencyCode;
		rv[3] = product.localizedPrice.ToString();
		rv[4] =  product.localizedTitle;		

		return rv;
		
	}	
	
    // 看看商品跟價格清單
    void dumpProducts()
    {
		foreach (KeyValuePair<string, ProductMetadata> kvp in ProductDics)
		{
		}
    }	
	

    // 初始化商店失敗
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // purchasing has failed initializing. 
        
		message = "OnInitializeFailed InitializationFailureReason:" + error;
		// The store references stay unset, so later buy and restore calls end in init_none.
		state = IAPManager_STATE.init_fail;
    }
	
	
    // 處理購買
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
	    // A product has been purchased by this user.
		
		if( String.Equals( args.purchasedProduct.definition.id,  PRODUCT_ID_AH2_1_CAFE, StringComparison.Ordinal  ) ){ 
			// Ids are compared ordinally, so case must match exactly. Each branch sets buy_ok and
			// records the order before invoking that product's event.
			message = "購買成功 ( PRODUCT_ID_AH2_1_CAFE ) ";
			state = IAPManager_STATE.buy_ok;			
			GlobalSetting.core.newOrder ( args.purchasedProduct.transactionID,  PRODUCT_ID_AH2_1_CAFE );
	        onBuy_ah2_1_cafe_ok.Invoke();
	
		}else if( String.Equals( args.purchasedProduct.definition.id,  PRODUCT_ID_AH2_TEAM_CAFE, StringComparison.Ordinal  ) ){ 
			message = "購買成功 ( PRODUCT_ID_AH2_TEAM_CAFE ) ";
			state = IAPManager_STATE.buy_ok;			
			GlobalSetting.core.newOrder ( args.purchasedProduct.transactionID, PRODUCT_ID_AH2_TEAM_CAFE );
	        onBuy_ah2_team_cafe_ok.Invoke();
	
		}else if( String.Equals( args.purchasedProduct.definition.id,  PRODUCT_ID_AH2_LIKE_GAME, StringComparison.Ordinal  ) ){ 
			message = "購買成功 ( PRODUCT_ID_AH2_LIKE_GAME ) ";
			state = IAPManager_STATE.buy_ok;			
			GlobalSetting.core.newOrder ( args.purchasedProduct.transactionID, PRODUCT_ID_AH2_LIKE_GAME );
	        onBuy_ah2_like_game_ok.Invoke();
	
		}else if( String.Equals( args.purchasedProduct.definition.id,  PRODUCT_ID_AH2_NO_ADS, StringComparison.Ordinal  ) ){ 
			message = "購買成功 ( PRODUCT_ID_AH2_NO_ADS ) ";
			state = IAPManager_STATE.buy_ok;			
			GlobalSetting.core.newOrder ( args.purchasedProduct.transactionID, PRODUCT_ID_AH2_NO_ADS );
	        onBuy_ah2_no_ads_ok.Invoke();
	
		}else{
			message = "購買失敗 ， 未知的商品代碼 ( " + args.purchasedProduct.definition.id + " ) " ;
			// An unknown id still reaches the Complete return below, so the store treats that
			// transaction as finished.
			state = IAPManager_STATE.buy_fail_no_pproduct;
			onError.Invoke();
		}
	
        // Complete is returned on every path, telling Unity IAP the transaction needs no further
        // processing.
        return PurchaseProcessingResult.Complete;
    }
	
	
	//  當購買失敗的時候，會被呼叫
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
		// The message uses the store-specific id, while ProcessPurchase works with definition ids.
		message = string.Format("OnPurchaseFailed: FAIL.  '{0}', Reason: {1}", product.definition.storeSpecificId, failureReason);
		state = IAPManager_STATE.buy_fail;
		
		String reasonStr = string.Empty;
		// Reasons not listed here leave reasonStr empty. UserCancelled and DuplicateTransaction
		// get user-facing text instead of the enum name.
		switch( failureReason ){
		case PurchaseFailureReason.PurchasingUnavailable:
			reasonStr = "PurchasingUnavailable";
			break;
		case PurchaseFailureReason.ExistingPurchasePending:
			reasonStr = "ExistingPurchasePending";
			break;
		case PurchaseFailureReason.ProductUnavailable:
			reasonStr = "ProductUnavailable";
			break;
		case PurchaseFailureReason.SignatureInvalid:
			reasonStr = "SignatureInvalid";
			break;
		case PurchaseFailureReason.UserCancelled:
			reasonStr = "用戶取消購買";
			break;
		case PurchaseFailureReason.PaymentDeclined:
			reasonStr = "PaymentDeclined";
			break;

		case PurchaseFailureReason.DuplicateTransaction:
			reasonStr = "已經購買過，無法重複訂購!";
			// A duplicate means the store already holds the product, so the order list and account
			// flags are resynced from it before listeners are told.
			check_Order_Products();
			break;		
		
		
		case PurchaseFailureReason.Unknown:
			reasonStr = "Unknown";
			break;
		
		
		}
		// Invoked last, after state, message and any resync have been updated.
		OnBuy_Failed.Invoke( product.definition.storeSpecificId, reasonStr );
	}
}
