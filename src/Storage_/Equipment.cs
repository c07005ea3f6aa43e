/*
 * Keeps equipment stacks in PlayerPrefs across three numbered slots: each slot stores an equipment
 * type under one key prefix plus the slot number, and a count under a second prefix. SetKeys must
 * run before DecItem so both prefixes are set. DecItem maps a resource type to an equipment type,
 * finds the slot holding it and lowers that slot's count.
 */
using Procedures_Bribezo;
using UnityEngine;

namespace Storage_
{
    public static class Equipment
    {
        private static string EquipmentSaveKey;
        private static string CountEquipmentSaveKey;

        public static void SetKeys(string equipKey, string countKey)
        {
            EquipmentSaveKey = equipKey;
            CountEquipmentSaveKey = countKey;
        }

        public static void DecItem(
            PersonResources.AvailibleResources Type,
            int decCount)
        {
            // Shared sentinel for an unmapped type, an unfound slot and a missing PlayerPrefs key.
            int uninitedIndex = 1000;
            
            EquipType equipType = EquipTypeAdapterRevers(Type, uninitedIndex);
            if (equipType == (EquipType)uninitedIndex)
            {
                Print.EditorLog("Adapter false", true, ToString);
                return;
            }
            
            int maxCount = 3;
            int SameEquipIndex = uninitedIndex;
            int equipCount = uninitedIndex;
            int equipTypeInt = (int)equipType;
            
            // If several slots hold the same type, the last matching slot wins.
            for (int i = 0; i < maxCount; i++)
            {
                int temp = PlayerPrefs.GetInt(EquipmentSaveKey + i, uninitedIndex);
            
                if (temp != uninitedIndex && temp == equipTypeInt)
                {
                    SameEquipIndex = i;
                    equipCount = PlayerPrefs.GetInt(CountEquipmentSaveKey + SameEquipIndex, uninitedIndex);
                }
            }

            if (SameEquipIndex == uninitedIndex)
                return;

            // Example: a stored count of 5 with decCount 2 writes 3 back; a count of 2 with
            // decCount 3 gives -1, so both slot keys are deleted.
            equipCount -= decCount;
            if (equipCount <= 0)
            {
                PlayerPrefs.DeleteKey(EquipmentSaveKey + SameEquipIndex);
                PlayerPrefs.DeleteKey(CountEquipmentSaveKey + SameEquipIndex);
            }
            else
            {
                // Rewriting the type key is redundant but harmless, since the slot already holds
                // this type.
                PlayerPrefs.SetInt(EquipmentSaveKey + SameEquipIndex, equipTypeInt);
                PlayerPrefs.SetInt(CountEquipmentSaveKey + SameEquipIndex, equipCount);
            }
        }

        /// <summary>
        /// Returns defaultValue cast to EquipType for any resource without an equipment
        /// counterpart, which DecItem checks against the sentinel.
        /// </summary>
        static EquipType EquipTypeAdapterRevers(PersonResources.AvailibleResources Type, int defaultValue)
        {
            switch (Type)
            {
                case PersonResources.AvailibleResources.Antidot:
                    return EquipType.Antidot;
                case PersonResources.AvailibleResources.Axe:
                    return EquipType.Axe;
                case PersonResources.AvailibleResources.Snares:
                    return EquipType.Snares;
                case PersonResources.AvailibleResources.Harpoon:
                    return EquipType.Harpoon;
                case PersonResources.AvailibleResources.Bondage:
                    return EquipType.Bondage;
                case PersonResources.AvailibleResources.FruitDrink:
                    return EquipType.FruitDrink;
                case PersonResources.AvailibleResources.Lance:
                    return EquipType.Lance;
                case PersonResources.AvailibleResources.Torch:
                    return EquipType.Torch;
            }

            return (EquipType)defaultValue;
        }

        static string ToString => "Storage_Equipment";
    }
}
