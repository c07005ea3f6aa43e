/*
 * Holds the character's stats as static fields shared by every caller, so all scripts read and
 * change the same values. Health and energy each have a second pool, HealthBoost and EnergyBoost.
 * The Add...WithBoost methods fill that pool with any amount above the maximum, and the Dec
 * methods drain it before touching the main value. Hunger and thirst are simply kept within 0 and
 * their maximum. Each stat has its own PlayerPrefs key with paired Save and Load methods;
 * SaveAllState writes them together, and values stored on disk only take effect once the matching
 * Load method runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;


public static class PersonState
{
	
	/// <summary>
	/// Upper bounds used by the setters and Add methods. The private stats below are set from these
	/// at type initialisation, so raising a maximum later does not refill the current values.
	/// </summary>
	public static int MaxHealth = 100;
	public static int MaxHungry = 100;
	public static int MaxDry = 100;
	public static int MaxEnergy = 100;

	public static bool Bleeding = false;
	public static bool Poison = false;

	/// <summary>
	/// Changed only through AddZeroDryOrHungryState and DecZeroDryOrHungryState; nothing in this
	/// class sets it from the hunger or thirst values themselves.
	/// </summary>
	public static bool ZeroDryOrHungryState = false;

	public static bool GodMode = false;

	/// <summary>
	/// Current values, kept within 0 and the maximum by the Set, Dec and Add methods; surplus above
	/// the maximum lives in HealthBoost and EnergyBoost instead.
	/// </summary>
	private static int _Health   = PersonState.MaxHealth;
	private static int _Hungry   = PersonState.MaxHungry;
	private static int _Dry      = PersonState.MaxDry;
	private static int _Energy   = PersonState.MaxEnergy;

	/// <summary>
	/// Each flag travels with its amount below. Add...WithBoost sets both, and DecHealth and
	/// DecEnergy clear both once the surplus is used up.
	/// </summary>
	public static bool IsEnergyBoost = false;
	public static bool IsHealthBoost = false;

	public static int EnergyBoost = 0;
	public static int HealthBoost = 0;

	/// <summary>
	/// Values outside 0..MaxHealth are ignored, leaving both health and boost untouched. An
	/// accepted value drops any boost and writes the cleared boost to PlayerPrefs at once, so a
	/// later load will not bring it back.
	/// </summary>
	public static void SetHealth(int health)

    {
        if (health <= PersonState.MaxHealth && health >= 0)
        {

            IsHealthBoost = false;
            HealthBoost = 0;

            PlayerPrefs.SetInt("BoostedHealth", 0);
            PlayerPrefs.SetInt("BoostedHealthValue", HealthBoost);

            PersonState._Health = health;
        }
    }


    public static int GetHealth()
    {
        return PersonState._Health;
    }

    /// <summary>
    /// Damage hits the boost first, and only the part the boost cannot cover reaches health.
    /// Example: with HealthBoost 15 and damage 20, the boost becomes -5, so health 100 drops to 95
    /// and the boost is cleared. While the boost still covers the damage, health stays unchanged.
    /// Health is floored at 0.
    /// </summary>
    public static void DecHealth(int health)
	{
		if (IsHealthBoost)
		{
			

			HealthBoost -= health;

			if (HealthBoost <= 0)
			{
				PersonState._Health += HealthBoost;
				if (PersonState._Health <= 0)
				{
					PersonState._Health = 0;
				}
				HealthBoost = 0;
				IsHealthBoost = false;
			}
		}
		else
		{
			PersonState._Health -= health;
			if (PersonState._Health <= 0)
			{
				PersonState._Health = 0;
			}

		}
    }

	/// <summary>
	/// Plain healing: anything above MaxHealth is discarded, and any existing boost is left as it
	/// is.
	/// </summary>
	public static void AddHealth(int health)
    {
        PersonState._Health += health;
        if (PersonState._Health >= PersonState.MaxHealth)
        {
			PersonState._Health = PersonState.MaxHealth;
        }
    }

    /// <summary>
    /// The amount above MaxHealth is moved into HealthBoost instead of being lost. Example: health
    /// 90 plus 30 gives 120, so HealthBoost grows by 20 and health is set to 100. Boosts from
    /// repeated calls add up with no upper limit.
    /// </summary>
    public static void AddHealthWithBoost(int health)
    {
		PersonState._Health += health;
		if (PersonState._Health >= PersonState.MaxHealth)
		{
			HealthBoost += PersonState._Health - PersonState.MaxHealth;
			IsHealthBoost = true;
			PersonState._Health = PersonState.MaxHealth;
		}
    }


    
    /// <summary>
    /// Out-of-range values are ignored rather than clamped; the same applies to SetDry.
    /// </summary>
    public static void SetHungry(int hungry)
    {
        if (hungry <= PersonState.MaxHungry && hungry >= 0)
        {
            PersonState._Hungry = hungry;
        }
    }
        
    public static int GetHungry()
    {
        return PersonState._Hungry;
    }

    /// <summary>
    /// Floored at 0, in the same way DecDry floors thirst.
    /// </summary>
    public static void DecHungry(int hungry)
    {
        PersonState._Hungry -= hungry;
		if (PersonState._Hungry <= 0)
		{
			PersonState._Hungry = 0;
		}
    }

    public static void AddHungry(int hungry)
    {
        PersonState._Hungry += hungry;
        if (PersonState._Hungry >= PersonState.MaxHungry)
        {
			PersonState._Hungry = PersonState.MaxHungry;
        }
    }





    
    public static void SetDry(int dry)
    {
        if (dry <= PersonState.MaxDry && dry >= 0)
        {
            PersonState._Dry = dry;
        }
    }
        
    public static int GetDry()
    {
        return PersonState._Dry;
    }

    public static void DecDry(int dry)
    {
        PersonState._Dry -= dry;
		if (PersonState._Dry <= 0)
		{
			PersonState._Dry = 0;
		}
    }

    public static void AddDry(int dry)
    {
		PersonState._Dry += dry;
        if (PersonState._Dry >= PersonState.MaxDry)
        {
			PersonState._Dry = PersonState.MaxDry;
        }
    }




    
    /// <summary>
    /// Works like SetHealth for energy: an accepted value clears the energy boost and writes the
    /// cleared boost to PlayerPrefs at once.
    /// </summary>
    public static void SetEnergy(int energy)
    {
        if (energy <= PersonState.MaxEnergy && energy >= 0)
        {

			IsEnergyBoost = false;
			EnergyBoost = 0;

			PlayerPrefs.SetInt("BoostedEnergy", 0);
			PlayerPrefs.SetInt("BoostedEnergyValue", EnergyBoost);

			PersonState._Energy = energy;
        }
    }
        
    public static int GetEnergy()
    {
        return PersonState._Energy;
    }

    /// <summary>
    /// Mirrors DecHealth: EnergyBoost absorbs the drain first, and only the overflow is taken from
    /// energy, which is floored at 0.
    /// </summary>
    public static void DecEnergy(int energy)
	{
		if (IsEnergyBoost)
		{
			

			EnergyBoost -= energy;

			if (EnergyBoost <= 0)
			{
				PersonState._Energy += EnergyBoost;
				if (PersonState._Energy <= 0)
				{
					PersonState._Energy = 0;
				}
				EnergyBoost = 0;
				IsEnergyBoost = false;
			}
		}
		else
		{
			PersonState._Energy -= energy;
			if (PersonState._Energy <= 0)
			{
				PersonState._Energy = 0;
			}

		}
    }

    public static void AddEnergy(int energy)
    {
        PersonState._Energy += energy;
        if (PersonState._Energy >= PersonState.MaxEnergy)
        {
			PersonState._Energy = PersonState.MaxEnergy;
        }
    }

	/// <summary>
	/// Example: energy 95 plus 10 sets energy to 100 and adds 5 to EnergyBoost.
	/// </summary>
	public static void AddEnergyWithBoost(int energy)
	{
		PersonState._Energy += energy;
		if (PersonState._Energy >= PersonState.MaxEnergy)
		{
			EnergyBoost += PersonState._Energy - PersonState.MaxEnergy;
			IsEnergyBoost = true;
			PersonState._Energy = PersonState.MaxEnergy;
		}
	}


	public static void AddBleeding()
	{
		PersonState.Bleeding = true;
	}

	public static void DecBleeding()
	{
		PersonState.Bleeding = false;
	}


	public static void AddPoison()
	{
		PersonState.Poison = true;
	}

	public static void DecPoison()
	{
		PersonState.Poison = false;
	}

	public static bool GetPoison()
	{
		return PersonState.Poison;
	}

	public static bool GetBleeding()
	{
		return PersonState.Bleeding;
	}


	/// <summary>
	/// Returns the flag set by AddZeroDryOrHungryState.
	/// </summary>
	public static bool GetZero()
	{
		return ZeroDryOrHungryState;
	}

	public static void AddZeroDryOrHungryState()
	{
		ZeroDryOrHungryState = true;
	}

	public static void DecZeroDryOrHungryState()
	{
		ZeroDryOrHungryState = false;
	}

	/// <summary>
	/// GodMode is only stored here; none of the Dec methods in this class check it.
	/// </summary>
	public static void GodModeOn()
	{
		GodMode = true;
	}

	public static void GodModeOff()
	{
		GodMode = false;
	}

	public static bool GetGod()
	{
		return GodMode;
	}

	/// <summary>
	/// Every Load method for a stat falls back to that stat's maximum when its key is missing, so
	/// the first run starts with full stats.
	/// </summary>
	public static void LoadEnergyState()
	{
		PersonState._Energy = PlayerPrefs.GetInt("energy", PersonState.MaxEnergy);
	}

	public static void SaveEnergyState()
	{
		PlayerPrefs.SetInt("energy", PersonState._Energy);
	}

	public static void LoadHealthState()
	{
		PersonState._Health = PlayerPrefs.GetInt("health", PersonState.MaxHealth);
	}

	public static void SaveHealthState()
	{
		PlayerPrefs.SetInt("health", PersonState._Health);
	}

	public static void LoadDryState()
	{
		PersonState._Dry = PlayerPrefs.GetInt("water", PersonState.MaxDry);
	}

	public static void SaveDryState()
	{
		PlayerPrefs.SetInt("water", PersonState._Dry);
	}

	/// <summary>
	/// Booleans are stored as 1 or 0; the matching Load method treats any value other than 1 as
	/// false.
	/// </summary>
	public static void SavePoisonState()
	{
		if (PersonState.Poison == true)
		{
			PlayerPrefs.SetInt("PersonState.Poison", 1);
		}
		else
		{
			PlayerPrefs.SetInt("PersonState.Poison", 0);
		}
	}

	public static void LoadPoisonState()
	{
		if (PlayerPrefs.GetInt("PersonState.Poison", 0) == 1)
		{
			PersonState.Poison = true;
		}
		else
		{
			PersonState.Poison = false;
		}
	}

	public static void SaveBleedingState()
	{
		if (PersonState.Bleeding == true)
		{
			PlayerPrefs.SetInt("PersonState.Bleeding", 1);
		}
		else
		{
			PlayerPrefs.SetInt("PersonState.Bleeding", 0);
		}
	}

	public static void LoadBleedingState()
	{
		if (PlayerPrefs.GetInt("PersonState.Bleeding", 0) == 1)
		{
			PersonState.Bleeding = true;
		}
		else
		{
			PersonState.Bleeding = false;
		}
	}

	public static void LoadHungryState()
	{
		PersonState._Hungry = PlayerPrefs.GetInt("food", PersonState.MaxHungry);
	}

	public static void SaveHungryState()
	{
		PlayerPrefs.SetInt("food", PersonState._Hungry);
	}

	/// <summary>
	/// The stored amount is read only when the flag key equals 1; otherwise the boost resets to 0.
	/// </summary>
	public static void LoadBoostedEnergyState()
	{
		if(PlayerPrefs.GetInt("BoostedEnergy", 0) == 1)
		{
			IsEnergyBoost = true;
			EnergyBoost = PlayerPrefs.GetInt("BoostedEnergyValue", 0);
		}
		else
		{
			IsEnergyBoost = false;
			EnergyBoost = 0;
		}
	}

    public static void LoadBoostedHealthState()
    {
        if (PlayerPrefs.GetInt("BoostedHealth", 0) == 1)
        {
            IsHealthBoost = true;
            HealthBoost = PlayerPrefs.GetInt("BoostedHealthValue", 0);
        }
        else
        {
            IsHealthBoost = false;
            HealthBoost = 0;
        }
    }

    /// <summary>
    /// Writes the zeroed keys when no boost is active. ClearBoosts, SetEnergy and SetHealth also
    /// write them.
    /// </summary>
    public static void SaveBoostedEnergyState()
	{
		if (IsEnergyBoost == true)
		{
			PlayerPrefs.SetInt("BoostedEnergy", 1);
			PlayerPrefs.SetInt("BoostedEnergyValue", EnergyBoost);
		}
		else
		{
			PlayerPrefs.SetInt("BoostedEnergy", 0);
			PlayerPrefs.SetInt("BoostedEnergyValue", 0);
		}
	}

    public static void SaveBoostedHealthState()
    {
        if (IsHealthBoost == true)
        {
            PlayerPrefs.SetInt("BoostedHealth", 1);
            PlayerPrefs.SetInt("BoostedHealthValue", HealthBoost);
        }
        else
        {
            PlayerPrefs.SetInt("BoostedHealth", 0);
            PlayerPrefs.SetInt("BoostedHealthValue", 0);
        }
    }

    /// <summary>
    /// Drops both surplus pools and writes the cleared state immediately, so it is stored without a
    /// call to SaveAllState.
    /// </summary>
    public static void ClearBoosts()
	{
        IsHealthBoost = false;
        HealthBoost = 0;

        PlayerPrefs.SetInt("BoostedHealth", 0);
        PlayerPrefs.SetInt("BoostedHealthValue", HealthBoost);

        IsEnergyBoost = false;
        EnergyBoost = 0;

        PlayerPrefs.SetInt("BoostedEnergy", 0);
        PlayerPrefs.SetInt("BoostedEnergyValue", EnergyBoost);
    }

	/// <summary>
	/// Writes every stat and flag, including the boost keys.
	/// </summary>
	public static void SaveAllState()
	{
		SaveHungryState();
		SaveDryState();
		SaveHealthState();
		SaveEnergyState();

		SavePoisonState();
		SaveBleedingState();

		SaveBoostedEnergyState();
        SaveBoostedHealthState();
	}

	/// <summary>
	/// Adds 100 with no clamp, so the value can exceed its maximum until a later Add or Set call
	/// brings it back into range; waterhack and hungerhack behave the same way.
	/// </summary>
	public static void energyhack()
	{
		PersonState._Energy += 100;
	}

	public static void waterhack()
	{
		PersonState._Dry += 100;
	}

	public static void hungerhack()
	{
		PersonState._Hungry += 100;
	}

}
