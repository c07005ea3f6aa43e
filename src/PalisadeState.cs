/*
 * Holds a palisade's level and per-level tables set in the inspector, and runs its upgrade.
 * BuildSleepPlaceButton checks and takes the player's resources, then BuildTimer counts the build
 * down each frame, raises the level and reloads the cached values. SetSleepConditions caches the
 * current level's stats and SetBuildSleepConditions the next level's costs, both at index Level -
 * 1. The defense value and the broken flag are static, so GetDamage, Repair and every instance
 * share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PalisadeState : MonoBehaviour
{
    //Установка значений 
    //уровень палисада
    public int PalisadeLevel;
    //максимальный уровень палисада
    public int MaxLevel;
    //характеристика палисада
    public List<int> Defense;
    //время строительства
    public List<float> BuildTime;
    //вероятность,с которой животные из списка большие уходят
    public List<float> FearHugeAnimalsChance;
    //стоимость листьев для палисада
    public List<int> LeafCost;
    //стоимость древесины для палисада
    public List<int> WoodCost;
    //стоимость камня для палисада
    public List<int> StoneCost;
    //стоимость лиан для палисада
    public List<int> LianCost;
    //Требование ножа
    public List<bool> RequiredKnife;
    //Требование топора
    public List<bool> RequiredAxe;
    //Может ли палисад сломать животное из маленьких
    public List<bool> itCanBeBrokenBySmall;
    //Может ли палисад сломать животное из больших
    public List<bool> itCanBeBrokenByHuge;
    //будет ли сломаный палисад
    public static bool isBroken;
    //устаноавливаемые значения
    private static int _Defense;
    private float _BuildTimer;
    private float _FearHugeAnimalsChance;
    private int _LeafCost;
    private int _WoodCost;
    private int _StoneCost;
    private int _LianCost;
    private bool _itCanBeBrokenBySmall;
    private bool _itCanBeBrokenByHuge;
    private bool _RequiredKnife;
    private bool _RequiredAxe;

    //проверка, строится ли палисад сейчас
    private bool isBuilding;


    void Start()
    {
        // At level 0 no stats load because SetSleepConditions needs Level > 0, while level 1's
        // costs load from index 0.
        SetSleepConditions(PalisadeLevel);
        SetBuildSleepConditions(PalisadeLevel + 1);

    }

    void Update()
    {

        BuildTimer();
    }
    //метод выполнения сборки 
    public void BuildSleepPlaceButton()
    {
        // Leaves are passed as 0, so the leaf check passes only while the next level's LeafCost is
        // 0 or less, and leaves are not deducted.
        BuildSleepPlace(PersonResources.GetResource(PersonResources.AvailibleResources.Wood), PersonResources.GetResource(PersonResources.AvailibleResources.Stone), 
            PersonResources.GetResource(PersonResources.AvailibleResources.Lian), 0, 
            PersonResources.GetResource(PersonResources.AvailibleResources.Axe) > 0, 
            PersonResources.GetResource(PersonResources.AvailibleResources.Knife) > 0);
    }
    //метод ремонта
    public void Repair()
    {
        isBroken = false;
        _Defense += ItemsUsageLaw.ReturnValueProperty(PersonResources.AvailibleResources.Hammer);
        // Hammer repair is capped at the current level's full Defense; at level 0 no cap applies.
        if (PalisadeLevel > 0 && _Defense > Defense[PalisadeLevel - 1])
        {
            _Defense = Defense[PalisadeLevel - 1];
        }
    }
    //метод для установки значений
    void SetSleepConditions(int Level)
    {
        if (Level > 0 && Level <= MaxLevel)
        {
            _BuildTimer = BuildTime[Level - 1];
            _Defense = Defense[Level - 1];
            _FearHugeAnimalsChance = FearHugeAnimalsChance[Level - 1];
            _itCanBeBrokenBySmall = itCanBeBrokenBySmall[Level - 1];
            _itCanBeBrokenByHuge = itCanBeBrokenByHuge[Level - 1];
        }
    }

    //метод для установки значений
    void SetBuildSleepConditions(int Level)
    {
        if (Level > 0 && Level <= MaxLevel)
        {
            _LeafCost = LeafCost[Level - 1];
            _WoodCost = WoodCost[Level - 1];
            _StoneCost = StoneCost[Level - 1];
            _LianCost = LianCost[Level - 1];
            _RequiredKnife = RequiredKnife[Level - 1];
            _RequiredAxe = RequiredAxe[Level - 1];
        }
    }

    //метод стоимости
    void BuildSleepPlace(int wood, int stone, int lian, int leaf, bool axe, bool knife)
    {
        // Each tool test passes when the tool is held or is not required for the next level.
        if (wood >= _WoodCost && stone >= _StoneCost && lian >= _LianCost && leaf >= _LeafCost
            && (axe == (_RequiredAxe || axe))
            && (knife == _RequiredKnife || knife))
        {
            if (PalisadeLevel >= MaxLevel)
            {
                return;
            }
            // Pressing again while building keeps the running timer and charges nothing.
            if (!isBuilding)
            {
                // Index PalisadeLevel holds the next level's time; level 1 upgrading to 2 uses
                // BuildTime[1].
                _BuildTimer = BuildTime[PalisadeLevel];
                PersonResources.DecResource(PersonResources.AvailibleResources.Wood, _WoodCost);
                PersonResources.DecResource(PersonResources.AvailibleResources.Stone, _StoneCost);
                PersonResources.DecResource(PersonResources.AvailibleResources.Lian, _LianCost);
            }
            isBuilding = true;
        }
        else
        {
            Debug.Log("Can't build, not enough resources");
        }
    }
    //таймер строения
    void BuildTimer()
    {
        if (isBuilding)
        {
            _BuildTimer -= Time.deltaTime;
            if (_BuildTimer < 0)
            {
                _BuildTimer = BuildTime[PalisadeLevel];
                isBuilding = false;
                // Raising the level reloads the stats, which restores the shared defense to the
                // new level's full value, and loads the costs of the level after it. At MaxLevel
                // the costs are left unchanged and BuildSleepPlace returns early.
                PalisadeLevel += 1;
                SetSleepConditions(PalisadeLevel);
                SetBuildSleepConditions(PalisadeLevel + 1);
            }
        }
    }
    //метод для получения урона
    public static void GetDamage(int dmg)
    {
        // Defense is floored at 0, and reaching 0 marks the palisade broken until Repair clears
        // it.
        _Defense -= dmg;
        if (_Defense <= 0)
        {
            _Defense = 0;
            isBroken = true;
        }
    }
    //получение нужной переменной класса
    public static bool GetisBroken()
    {
        return isBroken;
    }

    public float GetChance()
    {
        return _FearHugeAnimalsChance;
    }
}
