/*
 * Keeps the player's needs ticking for the whole session from one persistent object. The first
 * instance loads every saved resource and state, calls DataKeeper.DeltaAsume for energy, hunger
 * and dry, survives scene loads and starts the tick loops; any later copy destroys itself. A
 * 0.1-second loop saves energy and tracks the dry-or-hungry zero state, and a 60-second loop
 * drains needs and health. The bar helpers ease UI fills toward current values. Pausing or
 * quitting saves, and resuming repeats the DeltaAsume calls.
 */
using System;
using System.Collections;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StateControl : MonoBehaviour
{
	private void Awake()
	{
		// Only the first instance takes this branch. A copy in any later scene is destroyed at
		// once, so the loops never run twice.
		if (StateControl.instance == null)
		{
			PersonResources.LoadResourcesValues();
			PersonState.LoadEnergyState();
			PersonState.LoadDryState();
			PersonState.LoadHungryState();
			PersonState.LoadHealthState();
			PersonState.LoadBleedingState();
			PersonState.LoadPoisonState();
			PersonState.LoadBoostedEnergyState();
			PersonState.LoadBoostedHealthState();
			DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Energy, 60.0);
			DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Hunger, 60.0);
			DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Dry, 60.0);
			StateControl.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			base.StartCoroutine(this.StateSheduler());
			base.StartCoroutine(this.Timer());
			base.StartCoroutine(this.TimerTest());
			return;
		}
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void Start()
	{
		// Coma is stored as the string "true" or "false", and a missing key reads as not in coma.
		if (PlayerPrefs.GetString("coma", "false").Equals("true"))
		{
			this.ComaState = true;
			return;
		}
		this.ComaState = false;
	}

	private IEnumerator StateSheduler()
	{
		for (;;)
		{
			yield return new WaitForSeconds(0.1f);
			// While dry or hunger is at or below zero outside coma, the zero state is added each
			// tick; in every other case it is decremented.
			if ((PersonState.GetDry() <= 0 || PersonState.GetHungry() <= 0) && !this.ComaState)
			{
				PersonState.AddZeroDryOrHungryState();
			}
			else
			{
				PersonState.DecZeroDryOrHungryState();
			}
			if (!this.ComaState)
			{
				PlayerPrefs.SetString("LaunchDate4", string.Empty);
			}
			// At full energy both energy ad counters are reset to 0.
			if (PersonState.GetEnergy() >= PersonState.MaxEnergy)
			{
				PlayerPrefs.SetInt("energyAdsWatchCount", 0);
				PlayerPrefs.SetInt("energyAdsWatchLimit", 0);
			}
			PersonState.SaveEnergyState();
			// God mode refills health and energy every 0.1 s, undoing any damage from Timer.
			if (PersonState.GetGod())
			{
				PersonState.SetHealth(PersonState.MaxHealth);
				PersonState.SetEnergy(PersonState.MaxEnergy);
			}
		}
	}

	private IEnumerator Timer()
	{
		for (;;)
		{
			yield return new WaitForSeconds(60f);
			Debug.Log("Timer 60");
			// Energy rises by 1 every minute even in coma, but all the losses below are skipped
			// while in coma. Example outside coma with bleeding, poison and the zero state all
			// active: health falls by 2 + 5 + 2 = 9 per minute, and dry and hunger each fall by
			// resourceDecreaser.
			PersonState.AddEnergy(1);
			if (!this.ComaState)
			{
				PersonState.DecDry(this.resourceDecreaser);
				PersonState.DecHungry(this.resourceDecreaser);
				if (PersonState.Bleeding)
				{
					PersonState.DecHealth(2);
				}
				if (PersonState.Poison)
				{
					PersonState.DecHealth(5);
				}
				if (PersonState.ZeroDryOrHungryState)
				{
					PersonState.DecHealth(2);
				}
			}
		}
	}

	private IEnumerator TimerTest()
	{
		for (;;)
		{
			yield return new WaitForSeconds(5f);
		}
	}

	/// <summary>
	/// Moves the BarSecond fill toward value/maxValue by half a unit per second when called every
	/// frame, and writes "value/maxValue" into Counter. Example: value 30 of 100 from a fill of 0.5
	/// takes about 0.4 s to reach 0.3.
	/// </summary>
	public void BarUpdate(GameObject bar, int value, int maxValue)
	{
		if (bar != null)
		{
			GameObject barSecond = bar.transform.Find("BarSecond").gameObject;
			GameObject counter = bar.transform.Find("Counter").gameObject;
			if ((float)barSecond.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
			{
				float fill = barSecond.GetComponent<Image>().fillAmount;
				fill -= Time.deltaTime / 2f;
				barSecond.GetComponent<Image>().fillAmount = fill;
			}
			if ((float)barSecond.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
			{
				float fill2 = barSecond.GetComponent<Image>().fillAmount;
				fill2 += Time.deltaTime / 2f;
				barSecond.GetComponent<Image>().fillAmount = fill2;
			}
			counter.GetComponent<Text>().text = value + "/" + maxValue;
		}
	}

	/// <summary>
	/// Same easing for BarFirst at 2 units per second with no text, so this bar reaches the new
	/// value four times faster than BarSecond.
	/// </summary>
	public void BarUpdateFirst(GameObject bar, int value, int maxValue)
	{
		if (bar != null)
		{
			GameObject barFirst = bar.transform.Find("BarFirst").gameObject;
			if ((float)barFirst.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
			{
				float fill = barFirst.GetComponent<Image>().fillAmount;
				fill -= Time.deltaTime * 2f;
				barFirst.GetComponent<Image>().fillAmount = fill;
			}
			if ((float)barFirst.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
			{
				float fill2 = barFirst.GetComponent<Image>().fillAmount;
				fill2 += Time.deltaTime * 2f;
				barFirst.GetComponent<Image>().fillAmount = fill2;
			}
		}
	}

	public void Back()
	{
		SceneManager.LoadScene("Start");
		// LoadScene takes effect on the next frame, so the logged name is still the scene being
		// left.
		FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
	}

	private void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Map and Home log here and again inside Back, while Start quits the application
			// instead.
			if (SceneManager.GetActiveScene().name.Equals("Map"))
			{
				FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
				this.Back();
			}
			if (SceneManager.GetActiveScene().name.Equals("Start"))
			{
				FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
				Application.Quit();
			}
			if (SceneManager.GetActiveScene().name.Equals("Home"))
			{
				FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
				this.Back();
			}
		}
	}

	private void OnApplicationQuit()
	{
		PersonResources.SaveAllResourcesValues();
		DataKeeper.SaveOutDate(DataKeeper.ParametrsForSave.Energy);
		DataKeeper.SaveOutDate(DataKeeper.ParametrsForSave.Hunger);
		DataKeeper.SaveOutDate(DataKeeper.ParametrsForSave.Dry);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Going to the background saves as on quit; coming back runs the same DeltaAsume calls as
		// Awake.
		if (pauseStatus)
		{
			this.OnApplicationQuit();
			return;
		}
		DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Energy, 60.0);
		DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Hunger, 60.0);
		DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Dry, 60.0);
	}

	/// <summary>
	/// Set by the first Awake and checked by later copies to decide to destroy themselves.
	/// </summary>
	public static StateControl instance;

	public int campLevel;

	public int wood;

	/// <summary>
	/// Amount taken from dry and from hunger on each 60-second Timer tick.
	/// </summary>
	public int resourceDecreaser = 2;

	public int resourcesLowLimit = 10;

	public bool ComaState;

	public float limitTime;

	public float timer;

	public float pauseTime1;

	public float pauseTime2;

	public bool transit;

	public GameObject adsObject;

	public GameObject waterWarning;

	public GameObject foodWarning;

	public float panelY1;

	public float panelY2;

	public static bool one;

	public bool oneTimeTransit;
}
