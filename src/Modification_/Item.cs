/*
 * Tracks one running modification with a UI progress bar, like the crafting item but carrying a
 * level instead of a window index and boost. Items are created fresh with an empty bar, or rebuilt
 * from the four-field string GetSaveString writes, less the elapsed seconds. The _modificateTime
 * setter then keeps the bar at maximum minus remaining time. RequiredResources lists the resource
 * needs of each level for one modification type, and ResoursesImagesAndText exposes inspector-set
 * image and text arrays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modification_
{
    public class Item 
    {
        /// <summary>
        /// Fixed at construction and stored as the fourth save field, so a reload keeps it.
        /// </summary>
        public readonly int level;
        ModificateType ItemType;
        public float modificateTime;
        private Slider progressBar;
        char separateSign = ';';
        public Item(ModificateType ItemType, int modificateTime, Slider progressBar,int level)
        {
            this.ItemType = ItemType;
            this.modificateTime = modificateTime;
            this.progressBar = progressBar;
            this.progressBar.maxValue = modificateTime;
            this.progressBar.value = 0;
            this.level = level;
        }
        /// <summary>
        /// Example: "2;50;120;3" with SubtractDataTime 20 gives type 2, 30 seconds left, bar
        /// maximum 120 and bar value 90, level 3.
        /// </summary>
        public Item(String saveData,Slider progressBar,int SubtractDataTime)
        {
            // Indices follow the field order GetSaveString writes: type, remaining time, bar
            // maximum, level.
            int Type = 0;
            int ModificationTime = 1;
            int MaxValue = 2;
            int Level = 3;
            string[] data;
            data = saveData.Split(separateSign);
            ItemType = (ModificateType)(Convert.ToInt32(data[Type]));
            modificateTime = Convert.ToSingle(data[ModificationTime]) - SubtractDataTime;
            this.progressBar = progressBar;
            this.progressBar.maxValue = Convert.ToInt32(data[MaxValue]);
            this.progressBar.value = this.progressBar.maxValue - modificateTime;
            level = Convert.ToInt32(data[Level]);
        }
        public ModificateType GetItemType()
        {
            return this.ItemType;
        }
        /// <summary>
        /// Assigning the public modificateTime field directly bypasses the bar update.
        /// </summary>
        public float _modificateTime
        {
            set
            {
                this.modificateTime = value;
                this.progressBar.value = this.progressBar.maxValue - this.modificateTime;
            }
            get
            {
                return this.modificateTime;
            }
        }
        /// <summary>
        /// Example: with 30 seconds left and desSeconds 5, 25 remain, and the setter moves the bar
        /// to maximum minus 25.
        /// </summary>
        public void DecimationTime(int desSeconds)
        {
            this._modificateTime -= desSeconds;
        }
        public string GetSaveString()
        {
            string str = ((int)ItemType).ToString() + separateSign + modificateTime + separateSign + progressBar.maxValue+ separateSign + level;
            return str;
        }
        /// <summary>
        /// Only hides the bar's GameObject; the setter still updates its value.
        /// </summary>
        public void DisableProgressBar()
        {
            progressBar.gameObject.SetActive(false);
        }
    }
    [Serializable]
    public class RequiredResources
    {
        [SerializeField]
        private ModificateType modificateType;
        [SerializeField]
        [Header("Resources For Levels element index = level")]
        ResourcesForLevel[] resourcesForLevels;

        [Serializable]
        public class ResourcesForLevel
        {
            [SerializeField]
            Resource[] requiredResources;
            public Resource[] GetRequiredResources()
            {
                return requiredResources;
            }
        }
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
        public RequiredResources()
        {

        }
        public ModificateType GetModificateType()
        {
            return this.modificateType;
        }
        public ResourcesForLevel[] GetResourcesForLevels()
        {
            return this.resourcesForLevels;
        }
    }

    [Serializable]
    public class ResoursesImagesAndText
    {
        [SerializeField]
        private Image[] ResoursesImages;
        [SerializeField]
        private Text[] ResoursesText;
        public Image[] GetResoursesImages()
        {
            return ResoursesImages;
        }

        public Text[] GetResoursesText()
        {
            return ResoursesText;
        }
    }
}
