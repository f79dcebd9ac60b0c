/*
 * Wraps Unity IAP. It registers every entry of the serialized item master as a product with its
 * App Store and Google Play ids, receives store callbacks through IStoreListener, and forwards
 * outcomes as four events. Initialization counts as done once OnInitialized has stored both the
 * controller and the extension provider. Purchases are receipt-validated first, and granting is
 * then delegated to the OnIAPIncreaseItem subscriber, whose boolean decides between the success
 * and fail events. When called before initialization, Purchase and Restore start initialization
 * instead of acting, so callers must try again after OnIAPInitialized(true).
 */
using System;
using BelravioLegacy;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// IAPをUnityIAPにてコントロールするクラス。
/// このクラスはあくまで仕様に則ったアプリ内課金を実現するクラス
/// 実際にアドオンをアンロックするまでのIAP挙動はIAPInitializerにて実現
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    /// <summary>
    /// Its text is handed to the Google Play configuration as the license public key.
    /// </summary>
    [SerializeField] TextAsset publicKey;

    [SerializeField] IAPItemMaster itemMaster;

    IStoreController storeController;

    IExtensionProvider extensionProvider;

    public event Action<string> OnIAPPurchaseSuccess;

    public event Action<string, PurchaseFailureReason> OnIAPPurchaseFail;

    /// <summary>
    /// A Func rather than an Action, because its return value decides success or failure. With
    /// several subscribers, only the last one's return value is used.
    /// </summary>
    public event Func<string, bool> OnIAPIncreaseItem;

    public event Action<bool> OnIAPInitialized;

    public IAPItemMaster IAPItemMaster
    {
        get { return itemMaster; }
    }

    public bool IsInitialized
    {
        get
        {
            // Both values are assigned together, and only in OnInitialized.
            return storeController != null && extensionProvider != null;
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized)
        {
            return;
        }

        // ネット接続なしならエラー
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Reports failure synchronously, so a subscriber can run before this method returns.
            if (OnIAPInitialized != null)
            {
                OnIAPInitialized(false);
            }

            return;
        }

        var module = StandardPurchasingModule.Instance();
        var config = ConfigurationBuilder.Instance(module);

        // GooglePlayのライセンスキーを設定する
        config.Configure<IGooglePlayConfiguration>().SetPublicKey(publicKey.text);
        // The cross-store IdUnityIAP maps to IdIOS on the App Store and IdAndroid on Google Play.
        // ProcessPurchase later receives IdUnityIAP as the definition id.
        foreach (var item in itemMaster)
        {
            config.AddProduct(item.IdUnityIAP,
                item.ProductType,
                new IDs
                {
                    { item.IdIOS, AppleAppStore.Name },
                    { item.IdAndroid, GooglePlay.Name }
                }
            );
        }

        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, config);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        extensionProvider = extensions;

        // メタデータのローカル値を更新する
        foreach (var item in itemMaster)
        {
            // The localized price and description are copied into each item, so UI can read them
            // from the master without the store controller.
            var metaData = MetaData(item.IdUnityIAP);
            item.LocalPrice = metaData.localizedPriceString;
            item.LocalDescription = metaData.localizedDescription;
        }

        if (OnIAPInitialized != null)
        {
            OnIAPInitialized(true);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (OnIAPInitialized != null)
        {
            OnIAPInitialized(false);
        }
    }

    /// <summary>
    /// Returns Complete on every path, including after validation or grant failure, which tells
    /// Unity IAP the transaction is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var productId = e.purchasedProduct.definition.id;

        // 検証に失敗したらエラー処理
        if (!Validate(e.purchasedProduct.receipt))
        {
            if (OnIAPPurchaseFail != null)
            {
                OnIAPPurchaseFail(productId, PurchaseFailureReason.Unknown);
            }

            return PurchaseProcessingResult.Complete;
        }

        // No subscriber counts as a failure. The item is granted before any confirmation or
        // success event.
        if (OnIAPIncreaseItem != null && OnIAPIncreaseItem(productId))
        {
            var type = e.purchasedProduct.definition.type;
            if (type == ProductType.Consumable)
            {
                // Consumable(消費商品)なら明示的に完了メソッドを呼ぶ
                storeController.ConfirmPendingPurchase(e.purchasedProduct);
            }

            // 成功なのでコールバック
            if (OnIAPPurchaseSuccess != null)
            {
                OnIAPPurchaseSuccess(productId);
            }
        }
        else
        {
            if (OnIAPPurchaseFail != null)
            {
                OnIAPPurchaseFail(productId, PurchaseFailureReason.Unknown);
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Passes the store's own reason through, unlike validation and grant failures, which always
    /// report Unknown.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (OnIAPPurchaseFail != null)
        {
            OnIAPPurchaseFail(product.definition.id, failureReason);
        }
    }

    /// <summary>
    /// 購買したい商品IDをわりあてて、ストアに購入処理を依頼する。
    /// </summary>
    /// <param name="productId"></param>
    public void Purchase(string productId)
    {
        // The requested product is not queued. After initialization the caller must call Purchase
        // again.
        if (!IsInitialized)
        {
            // 初期化前に購入を試みたら、初期化を先に行いたい
            InitializePurchasing();
            return;
        }

        // ストアに購入処理を依頼する。
        storeController.InitiatePurchase(productId);
    }

    public void Restore(Action<bool> result)
    {
        if (!IsInitialized)
        {
            // 初期化前に購入を試みたら、初期化を先に行いたい
            InitializePurchasing();
            return;
        }
        // The outcome is delivered through the result callback, using the Apple store extension.
        extensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result);
    }

    public ProductMetadata MetaData(string productId)
    {
        // Returns null before initialization, so callers must check the result.
        if (storeController == null)
        {
            return null;
        }

        return storeController.products.WithID(productId).metadata;
    }

    /// <summary>
    /// A new validator is built from the tangle data and the app's bundle identifier on each call.
    /// Only IAPSecurityException is caught and turned into false; other exception types propagate
    /// to ProcessPurchase.
    /// </summary>
    bool Validate(string receipt)
    {
        // AppStore（iAP）とPlayStoreのどちらでも動く検証ルーチン
        // 本当にレシート情報が生成されていた場合はちゃんと解析できる。
        var validator = new CrossPlatformValidator
                            (
                                GooglePlayTangle.Data(),
                                AppleTangle.Data(),
                                Application.identifier
                            );

        IAPSecurityException exception = null;
        // 解析に成功した場合はレシート情報を元に検証
        try
        {
            var result = validator.Validate(receipt);

            foreach (var data in result)
            {
                // The product is authentic and valid. Provide the item.
            }
        }
        catch (IAPSecurityException e)
        {
            exception = e;
        }

        // 正しくなかったら false
        return exception == null;
    }

    /// <summary>
    /// Assigning null inside the class removes every subscriber of each event at once, not just one
    /// handler.
    /// </summary>
    public void ClearAllEvents()
    {
        OnIAPIncreaseItem = null;
        OnIAPInitialized = null;
        OnIAPPurchaseSuccess = null;
        OnIAPPurchaseFail = null;
    }
}
