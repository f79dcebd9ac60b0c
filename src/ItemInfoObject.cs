using System;
using fill;
using UnityEngine;

/// <summary>
/// Saved item data in PlayerPrefs: ad removal, hint count and unlocked modes.
/// </summary>
public class ItemInfoObject
{
    const string RemoveAdsKey = "ItemInfo.RemoveAds";
    const string HintCountKey = "ItemInfo.HintCount";
    const string AreaUnlockKeyPrefix = "ItemInfo.AreaUnlock.";

    public static ItemInfoObject Instance { get; } = new ItemInfoObject();

    /// <summary>
    /// The hint count before and after a change.
    /// </summary>
    public event Action<IntPair> OnHintCountChange;

    public bool HasRemoveAdsItem
    {
        get { return PlayerPrefs.GetInt(RemoveAdsKey, 0) == 1; }
    }

    public void AddRemoveAdsItem()
    {
        PlayerPrefs.SetInt(RemoveAdsKey, 1);
    }

    public int HintItemCount
    {
        get { return PlayerPrefs.GetInt(HintCountKey, 0); }
    }

    public bool HasHintItemCount
    {
        get { return HintItemCount > 0; }
    }

    public void AddHintItem(int count)
    {
        SetHintCount(HintItemCount + count);
    }

    public void ConsumeHintItem()
    {
        SetHintCount(HintItemCount - 1);
    }

    public void AddAreaUnlockItem(StageMode mode)
    {
        PlayerPrefs.SetInt(AreaUnlockKeyPrefix + mode, 1);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    void SetHintCount(int count)
    {
        var before = HintItemCount;
        PlayerPrefs.SetInt(HintCountKey, count);
        if (OnHintCountChange != null)
        {
            OnHintCountChange(new IntPair(before, count));
        }
    }

    public class IntPair
    {
        public int Before { get; private set; }
        public int After { get; private set; }

        public IntPair(int before, int after)
        {
            Before = before;
            After = after;
        }
    }
}
