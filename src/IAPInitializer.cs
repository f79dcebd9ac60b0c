/*
 * Connects the purchasing manager to the game's item storage and native alerts. Start takes the
 * manager and its item master, then Initialize replaces the manager's event handlers with this
 * class's handlers and asks it to set up purchasing, unless the device reports no network. When
 * the store delivers a purchase, OnIapIncreaseItem finds the item by its store id, grants hints,
 * an area unlock or ad removal, and saves the item info. Its boolean result tells the manager
 * which outcome event to raise. EnableErrorDialog is static, shared, and overwritten by every
 * Initialize call.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;
using fill;
using Belravio;
using Object = UnityEngine.Object;

/// <summary>
/// ゲーム上でIAPを実現させるCLASS
/// </summary>
public class IAPInitializer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is usable only after this component has woken, and the last
    /// instance to wake replaces any earlier one.
    /// </summary>
    public static IAPInitializer Instance;

    IAPItemMaster itemMaster;
    IAPManager manager;

    /// <summary>
    /// trueの場合、IAPに失敗した場合にエラーダイアログを表示する
    /// コインパック購入画面からの挿入でしか使用しない
    /// </summary>
    public static bool EnableErrorDialog = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The item master cached here is the same list the manager registers as products, so store
        // ids received later match its IdUnityIAP values.
        manager = IAPManager.Instance;
        itemMaster = manager.IAPItemMaster;
        Initialize();
    }

    public void Initialize(bool withErrorDialog = false)
    {
        // Assigned before the early return, so a later call with true turns dialogs on even when
        // purchasing is already initialized.
        EnableErrorDialog = withErrorDialog;

        // Once initialized, the handlers subscribed by the first call stay in place and are not
        // re-added.
        if (manager.IsInitialized)
        {
            return;
        }

        // Dropping every subscriber first keeps repeated calls made before initialization from
        // stacking duplicate handlers on each event.
        manager.ClearAllEvents();
        manager.OnIAPInitialized += OnIapInitialized;
        manager.OnIAPIncreaseItem += OnIapIncreaseItem;
        manager.OnIAPPurchaseSuccess += OnIAPPurchaseSuccess;
        manager.OnIAPPurchaseFail += OnIAPPurchaseFail;

        // NW未接続の場合は通信せず終了
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // The manager is never called on this path, so OnIapInitialized does not fire for this
            // attempt and the alert is shown directly instead.
            if (EnableErrorDialog)
            {
                ShowNetworkErrorDialog();
            }

            return;
        }

        manager.InitializePurchasing();
    }

    /// <summary>
    /// Success unsubscribes only the initialization handler, while the purchase handlers stay
    /// attached. On failure it stays subscribed, so a later retry reports again.
    /// </summary>
    void OnIapInitialized(bool success)
    {
        if (success)
        {
            manager.OnIAPInitialized -= OnIapInitialized;
        }
        else if (EnableErrorDialog)
        {
            ShowIAPErrorDialog();
        }
    }

    void OnIAPPurchased(string id, bool success)
    {
        if (!success)
        {
            ShowIAPErrorDialog();
        }
    }

    void OnIAPPurchaseSuccess(string id)
    {
        // First throws if the master holds no RemoveADs item. Analytics is logged only for the
        // ad-removal product, not for hints or unlocks.
        if (id == itemMaster.First(i => i.Category == IAPItemMaster.ItemElement.ItemCategory.RemoveADs).IdUnityIAP)
        {
            AnalyticsWrapper.LogPurchasedEvent();
        }
    }

    void OnIAPPurchaseFail(string id, PurchaseFailureReason purchaseFailureReason)
    {
        // A user cancel gets its own message. Every other reason, including the Unknown reason the
        // manager sends for validation or grant failures, shows the generic failure message.
        if (purchaseFailureReason == PurchaseFailureReason.UserCancelled)
        {
            ShowUserCancelDialog();
        }
        else
        {
            ShowIAPErrorDialog();
        }
    }

    /// <summary>
    /// Returns true only when the lookup and grant finish without throwing, and the exception
    /// itself is discarded. An id missing from the master makes First throw, and a category outside
    /// the three cases throws ArgumentOutOfRangeException. Both return false, which the manager
    /// reports as a failure.
    /// </summary>
    bool OnIapIncreaseItem(string id)
    {
        Exception exception = null;
        try
        {
            var itemElementToBuy = itemMaster.First(itemElement => id == itemElement.IdUnityIAP);

            // 成功したので、アイテムを加算する
            switch (itemElementToBuy.Category)
            {
                case IAPItemMaster.ItemElement.ItemCategory.UnLockMode:
                    IncreaseUnlock(itemElementToBuy);
                    break;
                case IAPItemMaster.ItemElement.ItemCategory.RemoveADs:
                    IncreaseRemoveADs();
                    break;
                case IAPItemMaster.ItemElement.ItemCategory.Hint:
                    IncreaseHint(itemElementToBuy);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        catch (Exception e)
        {
            exception = e;
        }

        return exception == null;
    }

    void IncreaseHint(IAPItemMaster.ItemElement itemElementToBuy)
    {
        var itemInfoObj = ItemInfoObject.Instance;
        // The number of hints added is the item's extra value read as an int, and it is saved
        // immediately.
        itemInfoObj.AddHintItem(itemElementToBuy.ExtraAsInt());
        itemInfoObj.Save();
    }

    void IncreaseUnlock(IAPItemMaster.ItemElement element)
    {
        var itemInfoObj = ItemInfoObject.Instance;
        itemInfoObj.AddAreaUnlockItem(element.ExtraAsStageMode());
        itemInfoObj.Save();
    }

    void IncreaseRemoveADs()
    {
        var itemInfoObj = ItemInfoObject.Instance;
        itemInfoObj.AddRemoveAdsItem();
        itemInfoObj.Save();
        // Besides recording the purchase, ads are switched off in the running session right away.
        AdWrapper.DisableAds();
    }

    /// <summary>
    /// The three alert methods share the failure title and differ only in the message key.
    /// </summary>
    void ShowNetworkErrorDialog()
    {
        TextManager textManager = TextManager.Instance;

        // ネットに繋がってないなどの理由で購入処理に失敗しました。
        string caption = textManager[TextData.purchase_fail_title];
        string message = textManager[TextData.purchase_network_error_message];

        NativeUtilsPlugin.Alert(caption, message);
    }

    void ShowIAPErrorDialog()
    {
        TextManager textManager = TextManager.Instance;

        // ネットに繋がってないなどの理由で購入処理に失敗しました。
        string caption = textManager[TextData.purchase_fail_title];
        string message = textManager[TextData.purchase_fail_message];

        NativeUtilsPlugin.Alert(caption, message);
    }

    void ShowUserCancelDialog()
    {
        TextManager textManager = TextManager.Instance;

        string caption = textManager[TextData.purchase_fail_title];
        string message = textManager[TextData.purchase_user_cancel_message];

        NativeUtilsPlugin.Alert(caption, message);
    }
}
