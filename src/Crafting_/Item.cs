/*
 * Tracks one running craft and keeps a UI slider in step with it, and holds the inspector-set
 * recipe data for each craft type. An Item is either started fresh, with the bar empty and its
 * maximum equal to the craft time, or rebuilt from the semicolon-separated string its
 * GetSaveString writes, less the seconds that passed in between. Countdown calls go through the
 * _craftTime setter, which sets the bar to maximum minus remaining time, so the bar fills as time
 * runs out. RequiredResources pairs a CraftType with resource types and counts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Crafting_
{
    public class Item
    {
        /// <summary>
        /// Not part of the save string, so both constructors take it from the caller.
        /// </summary>
        public readonly int windowIndex;
        CraftType ItemType;
        public float craftTime;
        Slider progressBar;
        /// <summary>
        /// Defaults to 1 and round-trips as the fourth save field.
        /// </summary>
        float boost=1;
        char separateSign=';';
        public Item (int windowIndex,CraftType ItemType, int craftTime, Slider progressBar) 
        {
            this.windowIndex = windowIndex;
            this.ItemType = ItemType;
            this.craftTime = craftTime;
            this.progressBar = progressBar;
            this.progressBar.maxValue = craftTime;
            this.progressBar.value = 0;
        }

        /// <summary>
        /// Example: "3;40;60;1" with SubtractDataTime 10 gives type 3, 30 seconds left, bar maximum
        /// 60 and bar value 30, boost 1; nothing here clamps the remaining time at zero.
        /// </summary>
        public Item(int windowIndex, String saveData, Slider progressBar, int SubtractDataTime)
        {
            int Type = 0; //Нумерация полей
            int CraftTime = 1;

            int MaxValue = 2;
            int Boost = 3;
            string[] data;
            data = saveData.Split(separateSign);
            this.ItemType = (CraftType)(Convert.ToInt32(data[Type]));
            this.craftTime = Convert.ToSingle(data[CraftTime])- SubtractDataTime;
            boost=Convert.ToSingle(data[Boost]);
            this.windowIndex = windowIndex;
            this.progressBar = progressBar;
            this.progressBar.maxValue = Convert.ToInt32(data[MaxValue]);
            this.progressBar.value = this.progressBar.maxValue - craftTime;
        }
        public CraftType GetItemType()
        {
            return this.ItemType;
        }
        /// <summary>
        /// Assigning the public craftTime field directly skips this bar update.
        /// </summary>
        public float _craftTime
        {
            set
            {
                this.craftTime = value;
                this.progressBar.value = this.progressBar.maxValue - this.craftTime; 
            }
            get
            {
                return this.craftTime;
            }
        }
        public float _boost
        {
            set
            {
                this.boost = value;
            }
            get
            {
                return this.boost;
            }
        }
        public void DecimationTime(int desSeconds)
        {
            this._craftTime -= desSeconds;
        }

        public string GetSaveString()
        {
            string str = ((int)ItemType).ToString() + separateSign + craftTime +separateSign+ progressBar.maxValue+separateSign+boost;
            return str;
        }
    }
   
    [Serializable]
    public class RequiredResources
    {
        [SerializeField]
        private CraftType craftType;
        [SerializeField]
        Resource[] requiredResources;

        [Serializable]
        public class Resource
        {
            [SerializeField]
            public PersonResources.AvailibleResources resource;
            [SerializeField]
            private int Count;

            public PersonResources.AvailibleResources GetResourceType()
            {
                return resource;
            }
            public int GetCount()
            {
                return Count;
            }
        }
        public CraftType GetCraftType()
        {
            return this.craftType;
        }
        public Resource[] GetRequiredResources()
        {
            return requiredResources;
        }
    }



}
