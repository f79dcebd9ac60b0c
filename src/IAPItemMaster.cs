using System;
using System.Collections;
using System.Collections.Generic;
using fill;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The product catalog. Its data is Resources/IAPItemMaster.json (enums as numbers).
/// </summary>
public class IAPItemMaster : ScriptableObject, IEnumerable<IAPItemMaster.ItemElement>
{
    public List<ItemElement> items = new List<ItemElement>();

    public IEnumerator<ItemElement> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    [Serializable]
    public class ItemElement
    {
        public enum ItemCategory
        {
            UnLockMode,
            RemoveADs,
            Hint
        }

        public ItemCategory Category;
        public string IdUnityIAP;
        public string IdIOS;
        public string IdAndroid;
        public ProductType ProductType;
        /// <summary>
        /// Hints in a pack, or the StageMode an unlock opens.
        /// </summary>
        public int Extra;

        /// <summary>
        /// Filled from the store once it is initialized.
        /// </summary>
        public string LocalPrice { get; set; }
        public string LocalDescription { get; set; }

        public int ExtraAsInt()
        {
            return Extra;
        }

        public StageMode ExtraAsStageMode()
        {
            return (StageMode)Extra;
        }
    }
}
