/*
 * Works out which outfit sets are worn by matching, by name, the items equipped in ItemManager's
 * item sets against the Suit entries configured in Suits. A suit counts as on when every required
 * item is equipped and each OneLeastItems group has at least one item equipped. instance is
 * assigned in Start, so code reaching the manager through it needs Start to have run.
 * GetPackageSuit calls CheckIfSuitOn, which records the matched suit in LastSuitType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuitManager : MonoBehaviour
{
    public static SuitManager instance;

    public List<Suit> Suits;

    [HideInInspector]
    public SuitType LastSuitType;

    void Start()
    {
        instance = this;
    }

    [Serializable]
    public class Suit
    {
        public SuitType SuitType;

        public List<Item> RequiredItems;

        public List<LestItem> OneLeastItems;
    }

    [Serializable]
    public class LestItem
    {
        public List<Item> OneLeastItems;
    }

    [Serializable]
    public enum SuitType
    {
        None,
        SixOne,
        FreshSuit,
        NewYear,
        Football,
    }

    public bool CheckIfSuitOn(SuitType SuitType)
    {
        // Only the first Suit of this type in the list is checked; a type not listed gives false.
        foreach (var suit in Suits)
        {
            if (suit.SuitType == SuitType)
            {
                return CheckRequiredMents(suit);
            }
        }
        return false;
    }

    bool CheckRequiredMents(Suit suit)
    {
        bool ok = false;
        // Each required item must match some equipped item by name; the first one missing returns
        // false.
        foreach (var item in suit.RequiredItems)
        {
            ok = false;
            var EquippedItems = ItemManager.Instance.itemSets;
            foreach (var itemSet in EquippedItems)
            {
                if (itemSet.EquippedItem != null && itemSet.EquippedItem.name.Equals(item.name))
                {
                    ok = true;
                    break;
                }
            }
            if (!ok)
            {
                return ok;
            }
        }
        // A group passes if any one of its items is equipped; an empty group fails because ok
        // stays false, while a suit with no requirements or groups passes.
        foreach (var lessItem in suit.OneLeastItems)
        {
            ok = false;
            foreach (var item in lessItem.OneLeastItems)
            {
                var EquippedItems = ItemManager.Instance.itemSets;
                foreach (var itemSet in EquippedItems)
                {
                    if (itemSet.EquippedItem != null && itemSet.EquippedItem.name.Equals(item.name))
                    {
                        ok = true;
                        break;
                    }
                }
            }
            if (!ok)
            {
                return ok;
            }
        }
        // Updated only on success, so a failed check keeps the previous value.
        LastSuitType = suit.SuitType;
        return true;
    }

    public SuitType GetPackageSuit()
    {
        // Scans in itemSets order and returns the first equipped item whose suit is fully worn,
        // skipping items whose SuitType is None.
        foreach (var itemSet in ItemManager.Instance.itemSets)
        {
            if (itemSet.EquippedItem != null)
            {
                if (itemSet.EquippedItem.SuitType == SuitType.None)
                    continue;
                else if (CheckIfSuitOn(itemSet.EquippedItem.SuitType))
                    return itemSet.EquippedItem.SuitType;
            }
        }
        return SuitType.None;
    }
}
