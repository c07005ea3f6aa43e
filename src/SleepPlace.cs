using System.Collections.Generic;
using UnityEngine;

public class SleepPlace : MonoBehaviour
{
    public int SleepPlaceLevel = 1;

    //максимальный уровень
    public int MaxLevel;
    //Время строительства
    public List<float> BuildTime;
    //Максимальный порог энергии
    public List<int> LifeIncrease;
    //Время восполнения
    public List<float> RestoreTime;
    //Защита от животных
    public List<int> Defense;
    //Стоимость листьев на строительство
    public List<int> LeafCost;
    //Стоимость древесины на строительство
    public List<int> WoodCost;
    //Стоимость камня на строительство
    public List<int> StoneCost;
    //Стоимость лины на строительство
    public List<int> LianCost;
    //Может ли Спальное место быть сломано маленьким животным
    public List<bool> itCanBeBrokenBySmall;
    //Может ли Спальное место быть сломано большим животным
    public List<bool> itCanBeBrokenByHuge;
    //проверка переменная трекинга сна
    public bool isSleep;
    //была ли сломана палатка
    public static bool isBroken;

    //переменные для задания значений
    static int _Defense;
    static float _RestoreTimer;
    static float _BuildTimer;
    static int _LifeIncrease;
    static int _LeafCost;
    static int _WoodCost;
    static int _StoneCost;
    static int _LianCost;
    static bool _itCanBeBrokenBySmall;
    static bool _itCanBeBrokenByHuge;

    //проверка строится ли палатка
    bool isBuilding;
    void Start()
    {
        SetSleepConditions(SleepPlaceLevel);
        SetBuildSleepConditions(SleepPlaceLevel + 1);

    }

    void Update()
    {
        if (SleepPlaceLevel > 0)
        {
            SleepProcess();
        }


        BuildTimer();
    }

    //метод для сна и отмены сна
    public void SleepAndAwake()
    {
        if (isSleep)
        {
            isSleep = false;
        }
        else
        {
            _RestoreTimer = RestoreTime[SleepPlaceLevel - 1];
            isSleep = true;
        }
    }
    //метод ремонта
    public void Repair()
    {
        isBroken = false;
        _Defense += ItemsUsageLaw.ReturnValueProperty(PersonResources.AvailibleResources.Hammer);
        if (SleepPlaceLevel > 0 && _Defense > Defense[SleepPlaceLevel - 1])
        {
            _Defense = Defense[SleepPlaceLevel - 1];
        }
    }
    //метод выполнения сна
    void SleepProcess()
    {
        if (isSleep)
        {
            _RestoreTimer -= Time.deltaTime;
            if (_RestoreTimer < 0)
            {
                _RestoreTimer = RestoreTime[SleepPlaceLevel - 1];
                PersonState.AddHealth(_LifeIncrease);
            }
        }
    }
    //метод для установки значений
    void SetSleepConditions(int Level)
    {
        if (Level > 0 && Level <= MaxLevel)
        {
            _BuildTimer = BuildTime[Level - 1];
            _Defense = Defense[Level - 1];
            _RestoreTimer = RestoreTime[Level - 1];

            _LifeIncrease = LifeIncrease[Level - 1];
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
        }
    }
    // The build button: builds or raises the sleep place with what the player holds.
    public void BuildSleepPlaceButton()
    {
        BuildSleepPlace(PersonResources.GetResource(PersonResources.AvailibleResources.Wood), PersonResources.GetResource(PersonResources.AvailibleResources.Stone),
            PersonResources.GetResource(PersonResources.AvailibleResources.Lian), 0);
    }
    //метод стоимости
    void BuildSleepPlace(int wood, int stone, int lian, int leaf)
    {
        if (wood >= _WoodCost && stone >= _StoneCost && lian >= _LianCost && leaf >= _LeafCost)
        {
            if (SleepPlaceLevel >= MaxLevel)
            {
                return;
            }
            if (!isBuilding)
            {
                _BuildTimer = BuildTime[SleepPlaceLevel];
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
                _BuildTimer = BuildTime[SleepPlaceLevel];
                isBuilding = false;
                SleepPlaceLevel += 1;
                SetSleepConditions(SleepPlaceLevel);
                SetBuildSleepConditions(SleepPlaceLevel + 1);
            }
        }
    }
    //метод для получения урона
    public static void GetDamage(int dmg)
    {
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
}
