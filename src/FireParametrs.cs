/*
 * Runs a bonfire's timers every frame: how long it keeps burning, a cooking countdown, and an
 * upgrade build countdown that raises the level when it ends. Per-level tuning lives in parallel
 * inspector lists indexed by level minus one. SetFireConditions loads the current level's values
 * and SetBuildFireConditions preloads the next level's costs and build time; both run at Start and
 * again whenever a build finishes. The burning and cooking flags are static, so every instance and
 * the static LaunchCook share them. At level 0 burning and cooking pause, but building still
 * ticks.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class FireParametrs : MonoBehaviour
{
    /// <summary>
    /// Set only when LaunchCook accepts a request, and read when the cook countdown ends.
    /// </summary>
    public static AvailibleCook currentCook;
    /// <summary>
    /// Static and starts true, so all bonfires share it and it outlives any instance; Fuel, the
    /// burn countdown and SetIsFire change it.
    /// </summary>
    private static bool isFire = true;

    public List<float> buildTime; //Build time of each bonfire level
    public List<float> cookTime; //Cook process time of each bonfire level
    public List<float> chanceFearAnimal;

    /// <summary>
    /// Cost lists are indexed like buildTime, so entry i is what reaching level i+1 costs.
    /// </summary>
    public List<int> stoneCosts;
    public List<int> woodCosts;
    public List<int> lianCosts;

    public List<float> burnUpTime; //How long bonfire burn

    public float burnTimeDecreaser; //here you should set time, when decrease fire timer

    public int fireCostInWood; //Cost of wood just for suppot fire
    public int maxLevel; //Max level of bonfire

    /// <summary>
    /// Running copies of the current level's values; the public lists themselves never change.
    /// </summary>
    private float _burnTimeDecreaser;
    private float _burnUpTimer;
    private float _cookTime;
    private float _chanceFearAnimal;
    private float _buildTime;

    private int _costWood;
    private int _costStone;
    private int _costLian;

    /// <summary>
    /// True from a paid BuildFire until BuildTimer finishes, and it blocks a second payment in the
    /// meantime.
    /// </summary>
    private bool isBuilding;

    private static bool isCook;

    public int bonfireLevel = 1;

    public enum AvailibleCook
    {
        Water,
        Food
    }
    void Start()
    {
        SetFireConditions(bonfireLevel);
        SetBuildFireConditions(bonfireLevel + 1);
    }

    void Update()
    {
        if (bonfireLevel > 0)
        {
            CookProcess();
            FireTimeDecreaser();
        }
        BuildTimer();

    }


    /// <summary>
    /// The int parameter lets a UI button pass the enum: 0 is Water and 1 is Food.
    /// </summary>
    public void LaunchCookButton(int type)
    {
        LaunchCook((AvailibleCook)type);
    }

    public void BuildFireButton()
    {
        
        BuildFire(
            PersonResources.GetResource(PersonResources.AvailibleResources.Wood),
            PersonResources.GetResource(PersonResources.AvailibleResources.Stone),
            PersonResources.GetResource(PersonResources.AvailibleResources.Lian));
    }

    /// <summary>
    /// Spends one wood for 100 more seconds of burn time and relights the fire even if it had gone
    /// out; with no wood nothing changes.
    /// </summary>
    public void Fuel()
    {
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) > 0)
        {
            PersonResources.DecResource(PersonResources.AvailibleResources.Wood, 1);
            _burnUpTimer += 100f;
            isFire = true;
        }
    }

    /// <summary>
    /// Requests made while a cook is running are ignored, so the first type wins until the
    /// countdown ends.
    /// </summary>
    public static void LaunchCook(AvailibleCook type)
    {
        if (!isCook)
        {
            currentCook = type;
            isCook = true;
        }
    }


    /// <summary>
    /// For example, 9 gives 3, while 7 or 2 give 0; isCook is cleared in every case.
    /// </summary>
    private int BtnCookResource(int res)
    {
        int result = 0;
        if (res >= 3 && res % 3 == 0)
        {
            result = res / 3;
        }
        isCook = false;
        return result;
    }


    /// <summary>
    /// Counts down the shared cook timer; once it drops below zero it refills from the current
    /// level's cookTime and clears isCook so a new cook can start.
    /// </summary>
    private void CookProcess()
    {
        if (isCook)
        {
            _cookTime -= Time.deltaTime;
            if (_cookTime < 0)
            {
                _cookTime = cookTime[bonfireLevel-1];
                if (currentCook == AvailibleCook.Water)
                {
                    int boiled = BtnCookResource(PersonResources.GetResource(PersonResources.AvailibleResources.Water));
                    PersonResources.DecResource(PersonResources.AvailibleResources.Water, boiled * 3);
                    PersonResources.AddResource(PersonResources.AvailibleResources.BoiledWater, boiled);
                }
                if (currentCook == AvailibleCook.Food)
                {
                    int roasted = BtnCookResource(PersonResources.GetResource(PersonResources.AvailibleResources.Food));
                    PersonResources.DecResource(PersonResources.AvailibleResources.Food, roasted * 3);
                    PersonResources.AddResource(PersonResources.AvailibleResources.RoastedFood, roasted);
                }
                isCook = false;
            }
        }
    }

    /// <summary>
    /// The countdowns run only while the fire is lit; when the burn timer passes zero it is clamped
    /// to 0 and the fire stays out until Fuel or SetIsFire relights it.
    /// </summary>
    private void FireTimeDecreaser()
    {
        if (isFire)
        {
            _burnUpTimer -= Time.deltaTime;
            _burnTimeDecreaser -= Time.deltaTime;
            // This restarts every burnTimeDecreaser seconds; for example, a period of 5 wraps back
            // to 5 each time it passes zero.
            if (_burnTimeDecreaser < 0)
            {
                _burnTimeDecreaser = burnTimeDecreaser;
            }
            if(_burnUpTimer < 0)
            {
                _burnUpTimer = 0;
                isFire = false;
            }
        }
        
    }


    private void SetFireConditions(int bonfireLevel)
    {
        // An out-of-range level leaves the previous values in place instead of indexing past the
        // ends of the lists.
        if (bonfireLevel >0 && bonfireLevel <= maxLevel)
        {
            //arise variables;
            _burnUpTimer = burnUpTime[bonfireLevel-1];
            _cookTime = cookTime[bonfireLevel - 1];
            _chanceFearAnimal = chanceFearAnimal[bonfireLevel - 1];
            _burnTimeDecreaser = burnTimeDecreaser;
        }
    }


    /// <summary>
    /// Called with bonfireLevel + 1, so it reads index bonfireLevel; at max level the target is out
    /// of range and the last costs stay.
    /// </summary>
    private void SetBuildFireConditions(int bonfireLevel)
    {
        if (bonfireLevel > 0 && bonfireLevel <= maxLevel)
        {
            _buildTime = buildTime[bonfireLevel - 1];
            _costWood = woodCosts[bonfireLevel - 1];
            _costStone = stoneCosts[bonfireLevel - 1];
            _costLian = lianCosts[bonfireLevel - 1];
        }
    }

    /// <summary>
    /// Checks against the preloaded next-level costs; buildTime[bonfireLevel] is the same entry
    /// SetBuildFireConditions used, so at level 2 it reads index 2, the time for level 3.
    /// </summary>
    private void BuildFire(int wood, int stone, int lian)
    {
        if (bonfireLevel >= maxLevel)
        {
            Debug.Log("Can't build, bonfire is at max level");
            return;
        }
        if (wood >= _costWood && stone >= _costStone && lian >= _costLian)
        {
            if (!isBuilding)
            {
                PersonResources.DecResource(PersonResources.AvailibleResources.Wood, _costWood);
                PersonResources.DecResource(PersonResources.AvailibleResources.Stone, _costStone);
                PersonResources.DecResource(PersonResources.AvailibleResources.Lian, _costLian);
                _buildTime = buildTime[bonfireLevel];
            }
            // Because this is set outside the payment check, pressing again during a build costs
            // nothing and changes nothing.
            isBuilding = true;
        }
        else
        {
            Debug.Log("Can't build, not enough resources");
        }
    }
    /// <summary>
    /// On completion the level rises, then the current and next-level values reload in that order,
    /// so the burn, cook and cost figures match the new level.
    /// </summary>
    private void BuildTimer()
    {
        if (isBuilding)
        {
            _buildTime -= Time.deltaTime;
            if (_buildTime < 0)
            {
                _buildTime = buildTime[bonfireLevel];
                isBuilding = false;
                bonfireLevel++;
                SetFireConditions(bonfireLevel);
                SetBuildFireConditions(bonfireLevel+ 1);
            }
        }
    }

    /// <summary>
    /// Returns the current level's chanceFearAnimal entry, as loaded by SetFireConditions.
    /// </summary>
    public float GetChance()
    {
        return _chanceFearAnimal;
    }

    public static bool GetIsFire()
    {
        return isFire;
    }

    public static void SetIsFire(bool val) 
    { 
        isFire = val; 
    }


}
