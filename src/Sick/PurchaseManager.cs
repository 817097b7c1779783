/*
 * Sells four consumable stone packs through Unity IAP and credits them when a purchase goes
 * through. Awake registers each pack under one store-independent id, mapped to a Google Play id
 * and an App Store id, then starts initialization. OnInitialized stores the controller and
 * extensions that getList, purchase and restorePurchases rely on. Purchases run asynchronously and
 * end in ProcessPurchase or OnPurchaseFailed, and both first stop the indicator and set
 * GameService.is_avalable back to true. A recognized pack adds one to its saved purchase count,
 * adds its stones and shows a dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Sick {
public class PurchaseManager : MonoBehaviour, IStoreListener
{

	//----------------------------------

	static private int consumable_item_gain_01 = 300;
	static private int consumable_item_gain_02 = 600;
	static private int consumable_item_gain_03 = 1050;
	static private int consumable_item_gain_04 = 2250;

	/// <summary>
	/// Store-independent product ids, which ProcessPurchase matches on. Each pairs by its number
	/// with a gain amount above and with the Google Play and App Store ids below; for example, a
	/// processed Stone03 purchase adds 1050 stones.
	/// </summary>
	static private string consumable_item_01 = "Stone01";
	static private string consumable_item_02 = "Stone02";
	static private string consumable_item_03 = "Stone03";
	static private string consumable_item_04 = "Stone04";

	static private string product_consumable_item_01 = "app.flow.levels.stone01.new";
	static private string product_consumable_item_02 = "app.flow.levels.stone02.new";
	static private string product_consumable_item_03 = "app.flow.levels.stone03";
	static private string product_consumable_item_04 = "app.flow.levels.stone04";

	static private string product_consumable_item_01_ios = "app.flow.levels.stone.01.new";
	static private string product_consumable_item_02_ios = "app.flow.levels.stone.02.new";
	static private string product_consumable_item_03_ios = "app.flow.levels.stone.03";
	static private string product_consumable_item_04_ios = "app.flow.levels.stone.04";

	/// <summary>
	/// Set as the Google Play public key on the builder in Awake.
	/// </summary>
	private const string LICENSE_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	//UnityPurchasingで管理される
	private IStoreController controller;

	// iOS特有の機能
	//Apple Extensions are also platform-specific, which means that your project must import and bundle these extensions some other way because they are not included in UnityEngine.Purchasing.dll.
	private IAppleExtensions apple_extentions;

	//その他のプラットフォーム内（Facebookゲームなど）制御を行えるが使っていなせん。
	private IExtensionProvider extensions;

	/// <summary>
	/// Kept as a field so _setBuilderProducts can add products to it before
	/// UnityPurchasing.Initialize receives it.
	/// </summary>
	private ConfigurationBuilder builder;

	private CommonClasses common = null;

	/// <summary>
	/// Each IDs block maps one product to its store-specific identifiers, and Unity IAP uses the
	/// one for the store in use.
	/// </summary>
	private void _setBuilderProducts(){
		this.builder.AddProduct(consumable_item_01, ProductType.Consumable, new IDs{
			{product_consumable_item_01, GooglePlay.Name},
			{product_consumable_item_01_ios, AppleAppStore.Name}
		});
		this.builder.AddProduct(consumable_item_02, ProductType.Consumable, new IDs{
			{product_consumable_item_02, GooglePlay.Name},
			{product_consumable_item_02_ios, AppleAppStore.Name}
		});
		this.builder.AddProduct(consumable_item_03, ProductType.Consumable, new IDs{
			{product_consumable_item_03, GooglePlay.Name},
			{product_consumable_item_03_ios, AppleAppStore.Name}
		});
		this.builder.AddProduct(consumable_item_04, ProductType.Consumable, new IDs{
			{product_consumable_item_04, GooglePlay.Name},
			{product_consumable_item_04_ios, AppleAppStore.Name}
		});
	}

	void Awake ()
	{
		this.common = GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses>();

		//InAppPurchaseを始めるには常にConfigurationBuilderのインスタンスを生成する必要がある
		this.builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());

		//GooglePlay.
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(LICENSE_KEY);

		//builderに商品を足していく
		this._setBuilderProducts();
		//UnityPurchasing初期化開始。終了後、以下のinterfaceのメソッドのいずれかが呼ばれる
		//OnInitialized : UnityPurchaseの初期化成功
		//OnInitializeFailed : 失敗
		UnityPurchasing.Initialize(this, builder);
	}

	//--------------------------------------------------------------

	//---------------------itemの購入------------------------------

	//IAPの商品一覧をList<Product>で返す
	public List<Product> getList(){

		// Needs OnInitialized to have run, since controller is read directly. Products the store
		// reports as unavailable are left out, so the list can hold fewer than four.
		List<Product> list = new List<Product>();

		foreach (var item in controller.products.all) {

			if (item.availableToPurchase) {
				list.Add(item);
			}
		}

		return list;
	}

	//IAPを投げる前のValidate
	public void purchase(Product product){

		//controllerがnullならreturn
		if (!this._isInitialized ()) {
			// Before initialization the call is dropped with no message, whereas restorePurchases
			// shows a ticker in the same case.
			return;
		}

		//productsにそのproductが含まれていなければnull
		if (product != null && product.availableToPurchase) {
			//非同期的に購入を実行。結果はProcessPurchaseまたはOnPurchaseFailuredで表示可能
			this.controller.InitiatePurchase (product);
		}else {
			Debug.LogError ("No Product");
		}
	}

	//非消耗型などのリストア。iOS専用。
	public void restorePurchases(){
		if (!this._isInitialized()) {
			this.common.ticker.add(StringManager.Instance.get("TICKER_PURCHASE_INIT_FAIL"));
			return;
		}

		// Only iPhone and macOS players go on to restore; other platforms get a fixed English
		// ticker and a log line naming the current platform.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			// Begin the asynchronous process of restoring purchases.
			this.apple_extentions.RestoreTransactions( (bool result) => {
				// result only decides which ticker appears.
				if (result) {
					this.common.ticker.add(StringManager.Instance.get("TICKER_PURCHASE_RESTORE_SUCCESS"));
				} else {
					this.common.ticker.add(StringManager.Instance.get("TICKER_PURCHASE_RESTORE_FAIL"));
				}
				// The first phase of restoration. If no more responses are received on ProcessPurchase then
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			this.common.ticker.add("RestorePurchases FAIL. Not supported on this platform.");
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//controller、extentionsが読み込まれているか
	private bool _isInitialized(){
		// OnInitialized sets both fields together, so this becomes true only after initialization
		// succeeds.
		return controller != null && extensions != null;
	}

	//--------------------------------------------------------------

	//---------------------interface------------------------------

	/**
	 * UnityPurchase初期化終了時に投げられるメソッド
	 * この時点ではProductの情報はない。あっても使わないほうがよい
	 */
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		// All three fields are filled here, and apple_extentions comes from the same extension
		// provider.
		this.controller = controller;
		this.extensions = extensions;
		this.apple_extentions = extensions.GetExtension<IAppleExtensions> ();
		Debug.Log("IAP OnInitialized Done");
	}

	//Unity Purchaseの初期化失敗を検知
	public void OnInitializeFailed(InitializationFailureReason error){
		// After a failure controller stays null, so purchase returns early and restorePurchases
		// shows the init-fail ticker.
		Debug.LogError ("IAP:初期化に失敗しました");
	}

	/// <summary>
	/// Runs first in every purchase outcome, so the indicator stops and the game becomes usable
	/// again after a success, a failure or an unrecognized product.
	/// </summary>
	private void _commonPurchaseEnd(){
		this.common.indicator.stop ();
		GameService.is_avalable = true;
	}

	/**
	 * PurchaseProcessingResult.Pendingを返すとこのメソッドはその都度呼ばれるかも
	 * そのため、Processが呼ばれた直後にBundleからPaymentされたものを破棄すると不正な決済になるかもしれない
	 */
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		// Ids are compared ordinally, so case-sensitively, against the store-independent ids
		// rather than the store-specific ones.
		this._commonPurchaseEnd ();

		Debug.Log("IAP:ProcessPurchase" + e.purchasedProduct);

		// Example: for Stone02 the saved count for Stone02 rises by one, and then 600 stones are
		// added along with the sound and dialog.
		if(string.Equals(e.purchasedProduct.definition.id, consumable_item_01, StringComparison.Ordinal)){
			this._savePurchasePrefs (consumable_item_01);
			this._gainStone (consumable_item_gain_01);
		} else if(string.Equals(e.purchasedProduct.definition.id, consumable_item_02, StringComparison.Ordinal)){
			this._savePurchasePrefs (consumable_item_02);
			this._gainStone (consumable_item_gain_02);
		} else if(string.Equals(e.purchasedProduct.definition.id, consumable_item_03, StringComparison.Ordinal)){
			this._savePurchasePrefs (consumable_item_03);
			this._gainStone (consumable_item_gain_03);
		} else if(string.Equals(e.purchasedProduct.definition.id, consumable_item_04, StringComparison.Ordinal)){
			this._savePurchasePrefs (consumable_item_04);
			this._gainStone (consumable_item_gain_04);
		} else{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", e.purchasedProduct.definition.id));
			// Pending leaves the transaction open in Unity IAP and nothing is credited.
			return PurchaseProcessingResult.Pending;
		}

		/**
		 * ここで PurchaseProcessingResult.Completeを返すことでIAPを終了することを明示
		 */
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product item, PurchaseFailureReason reason)
	{
		var message = string.Empty;
		this._commonPurchaseEnd ();

		// Only UserCancelled gets its own ticker. Every other reason shows the generic failure
		// ticker, and in all cases the reason is also logged as an error.
		switch (reason) {
		case PurchaseFailureReason.UserCancelled:
			this.common.ticker.add(StringManager.Instance.get("TICKER_PURCHASE_CANCEL"));
			message = "purchase canceled";
			break;		
		default:
			this.common.ticker.add(StringManager.Instance.get("TICKER_PURCHASE_EXEC_FAIL"));
			message = "purchase failed";
			break;
		}

		Debug.Log (message);

		Debug.LogError ("IAP: purchase fail reason:" + reason);
	}

	//--------------------------------------------------------------

	//------------------private----------------------------

	//購入した個数分ストーンをあげる
	private void _gainStone(int stone_count){
		// The sound plays and the stones are added before the dialog is queued. The localized
		// stone word and the amount, such as 600 for the second pack, fill the title's format
		// arguments.
		this.common.sound.play ("open01");
		this.common.stone.gain (stone_count);

		var format_word = new string[]{
			StringManager.Instance.get("WORD_STONE"),
			stone_count.ToString()
		};

		DialogManager.Param param = DialogManager.createParam ();
		param.title = StringManager.Instance.get ("TICKER_PURCHASE_STONE_SUCCEED", format_word);
		param.buttonNames = new string[]{DialogManager.OK};

		FindObjectOfType<DialogManager> ().add (param);
	}

	//購入回数をSaveする
	private void _savePurchasePrefs(string str){
		// The key is PURCHASE_COUNT_ID_ followed by the item id, so each of the four packs keeps
		// its own count, which goes up by one for each processed purchase.
		var current_count = SaveWrapper.getInt (KeyDefine.PURCHASE_COUNT_ID_ + str);

		SaveWrapper.setInt (KeyDefine.PURCHASE_COUNT_ID_ + str, current_count + 1);
	}
}
}
