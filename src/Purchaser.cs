/*
 * Runs in-app purchasing through Unity IAP as a singleton that persists across scenes.
 * InitializePurchasing registers nine consumable products and starts store setup, and
 * OnInitialized keeps the controller and replaces the default price strings with store prices.
 * Each Buy_ method hands its product ID to BuyProductID, which shows a wait dialog and starts the
 * purchase. The store then calls ProcessPurchase, which validates the receipt, grants levels or
 * tickets through PlayerDataManagerScript, saves and shows a result popup, or it calls
 * OnPurchaseFailed, which shows the reason. AdManager.KakinDialogFlg is raised while these dialogs
 * show and is lowered in KakinDialogCallBack, the callback handed to each result popup.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : SingletonMonoBehaviour<Purchaser>, IStoreListener
{
    // トランザクション系の処理を実行するクラス
    private IStoreController m_StoreController;

    // プラットフォーム特有の処理を実行するクラス
    private IExtensionProvider m_StoreExtensionProvider;

    // レベルアップボタン
    public string kProductID_PlayerLvUp_S = "lvup_player_s.com.elvirix";
    public string kProductID_PlayerLvUp_L = "lvup_player_l.com.elvirix";
    public string kProductID_AnimaLvUp_S = "lvup_anima_s.com.elvirix";
    public string kProductID_AnimaLvUp_L = "lvup_anima_l.com.elvirix";

    // 消費型アイテムボタン
    public string kProductID_Ticket_S = "ticket_s.com.elvirix";
    public string kProductID_Ticket_M = "ticket_m.com.elvirix";
    public string kProductID_Ticket_L = "ticket_l.com.elvirix";
    public string kProductID_Ticket_LL = "ticket_ll.com.elvirix";
    public string kProductID_Ticket_ONE = "ticket_one.com.elvirix";

    /// <summary>
    /// Dialog parent, found by the name "DialogCanvas" the first time it is needed and then cached;
    /// every popup and the wait dialog are created under it.
    /// </summary>
    private GameObject ParentCanvasObj;
    public GameObject PreKakinOKObj;
    public GameObject PreKakinWaitObj;
    /// <summary>
    /// Latest wait-dialog instance, kept so DestroyKakinWaitDialog can remove it once the purchase
    /// ends.
    /// </summary>
    private GameObject KakinWaitObj;

    /// <summary>
    /// Nine display price strings. Awake sets defaults, and OnInitialized overwrites them by
    /// position in the controller's product list.
    /// </summary>
    [HideInInspector]
    public string[] KakakuText;
    /// <summary>
    /// True only after OnInitialized; OnInitializeFailed sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool KakinInitOKFlg;
    private PlayerDataManagerScript PDataMSc;

    // Awake
    void Awake ()
    {
        // A second copy destroys its own GameObject and returns before touching any state, which
        // leaves the registered instance as the only one.
        if (this != SingletonMonoBehaviour<Purchaser>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        // Keeps the object across scene loads so that store callbacks arriving after a scene
        // change still reach it.
        DontDestroyOnLoad(this);
        PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        // Default yen strings, shown until OnInitialized replaces them with the store's localized
        // prices.
        KakakuText = new string[9];
        KakakuText[0] = "120円";
        KakakuText[1] = "120円";
        KakakuText[2] = "480円";
        KakakuText[3] = "960円";
        KakakuText[4] = "3000円";
        KakakuText[5] = "120円";
        KakakuText[6] = "480円";
        KakakuText[7] = "120円";
        KakakuText[8] = "480円";
        KakinInitOKFlg = false;
    }

    /// <summary>
    /// Starts setup only while no controller is stored; InitializePurchasing checks the initialized
    /// state again.
    /// </summary>
    public void PurchaserInit(){
        if (m_StoreController==null){
            InitializePurchasing();
        }
    }


    // Initialize
    public void InitializePurchasing() {
        if (IsInitialized()){ return; }

        // Products are registered as Consumable so each one can be bought repeatedly.
        // UnityPurchasing.Initialize then runs asynchronously and answers through OnInitialized or
        // OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        builder.AddProduct(kProductID_Ticket_ONE, ProductType.Consumable);
        builder.AddProduct(kProductID_Ticket_S, ProductType.Consumable);
        builder.AddProduct(kProductID_Ticket_M, ProductType.Consumable);
        builder.AddProduct(kProductID_Ticket_L, ProductType.Consumable);
        builder.AddProduct(kProductID_Ticket_LL, ProductType.Consumable);

        builder.AddProduct(kProductID_PlayerLvUp_S, ProductType.Consumable);
        builder.AddProduct(kProductID_PlayerLvUp_L, ProductType.Consumable);
        builder.AddProduct(kProductID_AnimaLvUp_S, ProductType.Consumable);
        builder.AddProduct(kProductID_AnimaLvUp_L, ProductType.Consumable);

        // 初期化開始
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The controller and the extension provider are both stored in OnInitialized, so if either one
    /// is null, setup has not succeeded.
    /// </summary>
    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy_PlayerLv_S_Consumable() {
        BuyProductID(kProductID_PlayerLvUp_S);
    }
    public void Buy_PlayerLv_L_Consumable() {
        BuyProductID(kProductID_PlayerLvUp_L);
    }
    public void Buy_AnimaLv_S_Consumable() {
        BuyProductID(kProductID_AnimaLvUp_S);
    }
    public void Buy_AnimaLv_L_Consumable() {
        BuyProductID(kProductID_AnimaLvUp_L);
    }

    public void Buy_Ticket_S_Consumable() {
        BuyProductID(kProductID_Ticket_S);
    }
    public void Buy_Ticket_M_Consumable() {
        BuyProductID(kProductID_Ticket_M);
    }
    public void Buy_Ticket_L_Consumable() {
        BuyProductID(kProductID_Ticket_L);
    }
    public void Buy_Ticket_LL_Consumable() {
        BuyProductID(kProductID_Ticket_LL);
    }
    public void Buy_Ticket_ONE_Consumable() {
        BuyProductID(kProductID_Ticket_ONE);
    }

    /// <summary>
    /// The order of checks matters. When offline, it shows a popup and returns before any store
    /// call. The wait dialog is shown only when the product exists and is purchasable, because only
    /// then will ProcessPurchase or OnPurchaseFailed remove it.
    /// </summary>
    private void BuyProductID(string productId) {
        if (ParentCanvasObj==null){ ParentCanvasObj = GameObject.Find ("DialogCanvas"); }
        if (Application.internetReachability==NetworkReachability.NotReachable){
            PopupScript obj = Instantiate (PreKakinOKObj, ParentCanvasObj.transform).GetComponent<PopupScript>();
            obj.SetSetumei("ネットワークに\n接続できません。\n通信状態を確認して下さい。",34f);
            obj.SetTitle("通信異常");
            return;
        }
        // If the store is not initialized, or the ID is unknown or unavailable, the attempt is
        // only logged and the player sees no dialog.
        if (IsInitialized()){
            Product product = m_StoreController.products.WithID(productId);
            if (product!=null && product.availableToPurchase){
                ViewKakinWaitDialog();
                // 購入検証は IStoreListener.ProcessPurchase で行う
                m_StoreController.InitiatePurchase(product);
            }else{
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }else{
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // 購入復元
    public void RestorePurchases() {
        if (! IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restore runs only on iPhone and macOS players, through the Apple extension; its result
        // is only logged.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>{
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }else{
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // IStoreListener の実装

    /// IStoreController 初期化時に呼ばれるメソッド
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Unity IAP の初期化に成功
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Localized price strings are copied by position in controller.products.all into
        // KakakuText.
        for (int i=0; i<controller.products.all.Length; i++){
            KakakuText[i] = controller.products.all[i].metadata.localizedPriceString;
        }
        KakinInitOKFlg = true;
    }

    /// IStoreController 初期化失敗時に呼ばれるメソッド
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        // Unity IAP の初期化に失敗
        KakinInitOKFlg = false;
    }

    /// <summary>
    /// Every outcome returns Complete, which tells Unity IAP the transaction is finished. In all
    /// cases the banner is hidden, the ad flag is raised and the wait dialog is removed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        bool validPurchase = true;
        // The validator checks the receipt against the bundled Google Play and Apple tangle data
        // and the app identifier. Validate throws IAPSecurityException on a bad receipt, which
        // skips any grant and shows a failure popup.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try{
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }catch (IAPSecurityException) {
            // 購入の検証に失敗したら、ここにくる
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
            if (ParentCanvasObj==null){ ParentCanvasObj = GameObject.Find ("DialogCanvas"); }
            PopupScript obj = Instantiate (PreKakinOKObj, ParentCanvasObj.transform).GetComponent<PopupScript>();
            obj.SetSetumei("処理に失敗しました。",34f);
            obj.SetTitle("課金");
            obj.SetButtonCallBack(KakinDialogCallBack);
        }

        // Product IDs are compared ordinally to choose the grant. For example, Ticket_L adds 550
        // tickets through ChTicket and Ticket_LL adds 2000. Each branch saves and shows its own
        // message.
        if (validPurchase){
            // 商品ID（今回は Domain reversed notationと一緒）で判断
            if (String.Equals (args.purchasedProduct.definition.id, kProductID_PlayerLvUp_S, StringComparison.Ordinal)) {
                PlayerLvUp(25);
                SavePlayData("少女のLVが 25 上がりました。 ");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_PlayerLvUp_L, StringComparison.Ordinal)) {
                PlayerLvUp(125);
                SavePlayData("少女のLVが 125 上がりました。");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_AnimaLvUp_S, StringComparison.Ordinal)) {
                AnimaLvUp(3);
                SavePlayData("ニャーバルのLVが 3 上がりました。");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_AnimaLvUp_L, StringComparison.Ordinal)) {
                AnimaLvUp(15);
                SavePlayData("ニャーバルのLVが 15 上がりました。");

            }else if (String.Equals (args.purchasedProduct.definition.id, kProductID_Ticket_S, StringComparison.Ordinal)) {
                TicketUp(50);
                SavePlayData("チカラの欠片 50 個\n手に入れました。");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_Ticket_M, StringComparison.Ordinal)) {
                TicketUp(240);
                SavePlayData("チカラの欠片 240 個\n手に入れました。");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_Ticket_L, StringComparison.Ordinal)) {
                TicketUp(550);
                SavePlayData("チカラの欠片 550 個\n手に入れました。");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_Ticket_LL, StringComparison.Ordinal)) {
                TicketUp(2000);
                SavePlayData("チカラの欠片 2000 個\n手に入れました。");
            } else if (String.Equals (args.purchasedProduct.definition.id, kProductID_Ticket_ONE, StringComparison.Ordinal)) {
                // The one-time pack grants the same 240 tickets as Ticket_M. It also clears
                // GameData.OneTimeKakinFlg before saving, so the cleared flag is written together
                // with the tickets.
                TicketUp(240);
                PDataMSc.GameData.OneTimeKakinFlg = false;
                SavePlayData("チカラの欠片 240 個\n手に入れました。");

            }else{
                // An unmatched ID grants nothing and shows the same failure popup as an invalid
                // receipt.
                Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                if (ParentCanvasObj==null){ ParentCanvasObj = GameObject.Find ("DialogCanvas"); }
                PopupScript ng = Instantiate (PreKakinOKObj, ParentCanvasObj.transform).GetComponent<PopupScript>();
                ng.SetSetumei("処理に失敗しました。",34f);
                ng.SetTitle("課金");
                ng.SetButtonCallBack(KakinDialogCallBack);
            }
        }

        SingletonMonoBehaviour<AdManager>.Instance.HideCustomBanner();
        SingletonMonoBehaviour<AdManager>.Instance.KakinDialogFlg = true;
        DestroyKakinWaitDialog();

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Removes the wait dialog first, then turns the failure reason into a message for a popup.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // 購入処理でエラーが発生
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        DestroyKakinWaitDialog();
        string popst;
        switch (failureReason){
            case PurchaseFailureReason.PurchasingUnavailable:
                popst = "購入機能が利用できません。\n機能制限を確認して下さい。";
                break;
            case PurchaseFailureReason.ExistingPurchasePending:
                popst = "新たに購入をリクエストしましたが、すでに購入処理中でした。";
                break;
            case PurchaseFailureReason.ProductUnavailable:
                popst = "購入できる商品ではありません。";
                break;
            case PurchaseFailureReason.SignatureInvalid:
                popst = "課金レシートのシグネチャ検証に失敗しました。";
                break;
            case PurchaseFailureReason.UserCancelled:
                popst = "購入は キャンセル\nされました。";
                break;
            case PurchaseFailureReason.PaymentDeclined:
                popst = "支払いに問題が発生しました。";
                break;
            default:
                // Reasons not listed above check connectivity, so an offline player gets the
                // network message rather than the generic one.
                if (Application.internetReachability==NetworkReachability.NotReachable){
                    popst = "ネットワークに接続できません。\n通信状態を確認して下さい。";
                }else{
                    popst = "問題が発生しました。\n購入を中止します。";
                }
                break;
        }

        // 一時的にバナー消去
        SingletonMonoBehaviour<AdManager>.Instance.HideCustomBanner();
        SingletonMonoBehaviour<AdManager>.Instance.KakinDialogFlg = true;

        if (ParentCanvasObj==null){ ParentCanvasObj = GameObject.Find ("DialogCanvas"); }
        PopupScript obj = Instantiate (PreKakinOKObj, ParentCanvasObj.transform).GetComponent<PopupScript>();
        obj.SetSetumei(popst,34f);
        obj.SetTitle("課金");
        obj.SetButtonCallBack(KakinDialogCallBack);
    }


    /// <summary>
    /// Saves first, then refreshes whichever screen is open: the shop's purchase buttons if a
    /// ShopDialog exists, otherwise the ticket count on AreaSelectManager if that exists. The popup
    /// text size defaults to 34.
    /// </summary>
    private void SavePlayData(string pop_st, float fsize=34f)
    {
        if (PDataMSc==null){
            PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        }
        PDataMSc.SaveData();

        ShopManagerScript sc;
        GameObject parentObj = GameObject.Find("ShopDialog");
        if (parentObj!=null){
            sc = parentObj.GetComponent<ShopManagerScript>();
            if (sc!=null){
                sc.ReDrawBuyObj();
            }
        }else{
            GameObject selectobj = GameObject.Find("AreaSelectManager");
            if (selectobj!=null){
                selectobj.GetComponent<AreaSelectManagerScript>().DrawTicket();
            }
        }

        if (ParentCanvasObj==null){ ParentCanvasObj = GameObject.Find ("DialogCanvas"); }
        PopupScript obj = Instantiate (PreKakinOKObj, ParentCanvasObj.transform).GetComponent<PopupScript>();
        obj.SetSetumei(pop_st,fsize);
        obj.SetTitle("課金");
        // Moves the result popup to the end of the canvas's child list so it draws above the other
        // dialogs there.
        obj.gameObject.transform.SetAsLastSibling();
        obj.SetButtonCallBack(KakinDialogCallBack);

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_CHIRIN);
    }

    /// <summary>
    /// The kind argument is ignored; any call clears the flag that ViewKakinWaitDialog and the
    /// purchase result paths set.
    /// </summary>
    public void KakinDialogCallBack(int kind)
    {
        SingletonMonoBehaviour<AdManager>.Instance.KakinDialogFlg = false;
    }

    private void PlayerLvUp(int lvnum)
    {
        PDataMSc.AddPlayerLv(lvnum);
    }

    private void AnimaLvUp(int lvnum)
    {
        PDataMSc.AddAnimaLv(lvnum);
    }

    private void TicketUp(int num)
    {
        PDataMSc.ChTicket(num);
    }

    /// <summary>
    /// Raises the AdManager flag and hides the banner while the purchase is in progress.
    /// </summary>
    private void ViewKakinWaitDialog()
    {
        if (ParentCanvasObj==null){ ParentCanvasObj = GameObject.Find ("DialogCanvas"); }
        KakinWaitObj = Instantiate (PreKakinWaitObj, ParentCanvasObj.transform);
        SingletonMonoBehaviour<AdManager>.Instance.KakinDialogFlg = true;
        SingletonMonoBehaviour<AdManager>.Instance.HideCustomBanner();
    }

    /// <summary>
    /// Does nothing when no wait dialog was created. The reference is not cleared, but Unity
    /// compares a destroyed object as equal to null in this check.
    /// </summary>
    private void DestroyKakinWaitDialog()
    {
        if (KakinWaitObj!=null){
            Destroy(KakinWaitObj);
        }
    }

}
