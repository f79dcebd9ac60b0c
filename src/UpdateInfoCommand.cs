/*
 * Records each bundle version in the update history once. For players who have completed at least
 * one stage, it also grants five bonus hints and shows an update info dialog. Completion is
 * signalled through a static subject that emits one Unit and then completes. It fires either
 * immediately or when the dialog is destroyed. Because the subject completes, subscribers added
 * after that receive only the completion.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public static class UpdateInfoCommand
{
    static readonly Subject<Unit> OnCommandComplete = new Subject<Unit>();

    static readonly int UpdateBonusHintCount = 5;

    public static void Execute()
    {
        var info = ApplicationInfoObject.Instance;

        // With zero stages completed, the version is recorded without a bonus, so a fresh install
        // never gets the bonus for its first version.
        if (fill.PreferenceManager.StageCompleteCountOfAll == 0)
        {
            info.AddUpdateHistory(fill.Version.BundleVersion);
            info.Save();
            OnCompleted();
            return;
        }

        if (info.HasUpdateHistory(fill.Version.BundleVersion))
        {
            OnCompleted();
            return;
        }

        // Saved before the hints are granted, so a repeated Execute for this version takes the
        // early return above.
        info.AddUpdateHistory(fill.Version.BundleVersion);
        info.Save();

        var itemInfo = ItemInfoObject.Instance;
        itemInfo.AddHintItem(UpdateBonusHintCount);
        itemInfo.Save();

        var dialog = DialogManager.Instance.ShowUpdateInfoDialog();

        dialog.OnDestroyAsObservable().Subscribe(_ =>
        {
            OnCompleted();
        });
    }

    static void OnCompleted()
    {
        OnCommandComplete.OnNext(Unit.Default);
        OnCommandComplete.OnCompleted();
    }

    public static IObservable<Unit> OnCommandCompleteAsObservable()
    {
        return OnCommandComplete;
    }
}
