using System;
using BelravioLegacy;
using fill;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the game's dialogs, each a new object of its own, and holds the layer for effects.
/// </summary>
public class DialogManager : Singleton<DialogManager>
{
    public Transform EffectLayer { get; private set; }

    /// <summary>
    /// Open review and hint-get dialogs; lowered before their hide events reach other subscribers.
    /// </summary>
    public int ResultDialogCount { get; private set; }

    protected override void Setup()
    {
        EffectLayer = new GameObject("EffectLayer").transform;
        EffectLayer.SetParent(transform);
    }

    /// <summary>
    /// The complete dialog with the rectangle ad: shown now unless locked (then whoever unlocks it
    /// shows the ad), hidden when the dialog closes.
    /// </summary>
    public Dialog ShowCompleteDialog(Action onNext, bool locked)
    {
        var dialog = ShowCompleteNoAdsDialog(onNext, locked);
        if (!locked)
        {
            AdWrapper.ShowRectangle();
        }
        dialog.OnHideAsObservable().Subscribe(_ => AdWrapper.HideRectangle());
        return dialog;
    }

    public Dialog ShowCompleteNoAdsDialog(Action onNext, bool locked)
    {
        var dialog = Create<Dialog>("CompleteDialog", TextManager.Instance[TextData.dialog_complete]);
        dialog.AddButton("Next", onNext);
        dialog.Interactable(!locked);
        return dialog;
    }

    public ReviewDialogController ShowReviewDialog()
    {
        return CountResult(Create<ReviewDialogController>("ReviewDialog", TextManager.Instance[TextData.dialog_review]));
    }

    public Dialog ShowHintGetIconDialog(int count)
    {
        return CountResult(ShowInfo("HintGetIconDialog", string.Format(TextManager.Instance[TextData.dialog_hint_get], count)));
    }

    /// <summary>
    /// Lists the catalog with its prices; a product's button buys it and leaves the shop open.
    /// </summary>
    public Dialog ShowShopDialog()
    {
        IAPInitializer.Instance.Initialize(true);
        var dialog = Create<Dialog>("ShopDialog", TextManager.Instance[TextData.dialog_shop]);
        foreach (var item in IAPManager.Instance.IAPItemMaster)
        {
            var id = item.IdUnityIAP;
            dialog.AddButton(id, () => IAPManager.Instance.Purchase(id), false).gameObject.AddComponent<Text>().text = item.LocalPrice;
        }
        dialog.AddButton("Close", null);
        return dialog;
    }

    public Dialog ShowUpdateInfoDialog()
    {
        return ShowInfo("UpdateInfoDialog", TextManager.Instance[TextData.dialog_update_info]);
    }

    public Dialog ShowInfoFailMovieHintByNoStockDialog()
    {
        return ShowInfo("InfoDialog", TextManager.Instance[TextData.dialog_movie_no_stock]);
    }

    public Dialog ShowInfoFailMovieHintBySkipDialog()
    {
        return ShowInfo("InfoDialog", TextManager.Instance[TextData.dialog_movie_skip]);
    }

    Dialog ShowInfo(string name, string message)
    {
        var dialog = Create<Dialog>(name, message);
        dialog.AddButton("OK", null);
        return dialog;
    }

    T CountResult<T>(T dialog) where T : Dialog
    {
        ResultDialogCount++;
        dialog.OnHideAsObservable().Subscribe(_ => ResultDialogCount--);
        return dialog;
    }

    T Create<T>(string name, string message) where T : Dialog
    {
        var obj = new GameObject(name);
        obj.AddComponent<Text>().text = message;
        return obj.AddComponent<T>();
    }
}
