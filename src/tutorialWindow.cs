/*
 * Offers a start-over prompt and, on either answer, overwrites saved progress in PlayerPrefs
 * before moving to the "Comics" scene. Appear shows the window only when "loadIsAvailible" is 1,
 * and otherwise calls Yes at once. Yes and No each zero the live TutorialManager counter and the
 * WorldControl wood when those objects exist, then write a long list of keys. They differ in
 * starting needs (95 against 100), active task count, tutorial stage values and seen flags. Yes
 * may reach the scene through the ADS component, while No always loads it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class tutorialWindow : MonoBehaviour
{
	/// <summary>
	/// Holds the "AdsControl" object found by Yes so later calls skip the search; it stays null
	/// until Yes first finds it.
	/// </summary>
	private GameObject adsObject;

	public void Appear()
	{
		// GetInt returns 0 for a missing key, so on a first run with no saved flag the window is
		// skipped and a fresh game starts immediately.
		if (PlayerPrefs.GetInt("loadIsAvailible") == 1)
		{
			gameObject.SetActive(true);
		}
		else
		{
			// Yes writes "loadIsAvailible" as 1, so after this first reset later Appear calls show
			// the window instead.
			Yes();
		}
	}

	/// <summary>
	/// Only hides the window; no saved values change.
	/// </summary>
	public void Disappear()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds a brand-new game state with needs at 95 and every tutorial stage at 0, then moves to
	/// the "Comics" scene.
	/// </summary>
	public void Yes()
	{
		// The null check lets this run in scenes without a TutorialManager; when one exists, its
		// in-memory counter is zeroed even though the saved "tutorialCounter" below becomes 23.
		TutorialManager findManager = FindObjectOfType<TutorialManager>();
		if (findManager != null)
		{
			findManager.GetComponent<TutorialManager>().tutorialCounter = 0;
		}

		// In-scene state receives the same numbers saved below under "food", "water" and "energy"
		// (95, 95, 100), and the live wood count matches the saved 0.
		WorldControl WC = FindObjectOfType<WorldControl>();
		if (WC != null)
		{
			PersonState.SetHungry(95);
			PersonState.SetDry(95);
			PersonState.SetEnergy(100);
			WC.GetComponent<WorldControl>().wood = 0;
		}

		PlayerPrefs.SetInt("newTaskAvailible", 0);
        PlayerPrefs.SetInt("newDailyAvailible", 0);
		PlayerPrefs.SetString("Quest2OpenFirstTime", "false");
		PlayerPrefs.SetString("Quest1OpenFirstTime", "false");
		PlayerPrefs.SetString("WoodHardOpenFirstTime", "false");
		PlayerPrefs.SetString("WoodMediumOpenFirstTime", "false");
		PlayerPrefs.SetString("FoodHardOpenFirstTime", "false");
		PlayerPrefs.SetString("FoodMediumOpenFirstTime", "false");
		PlayerPrefs.SetString("WaterHardOpenFirstTime", "false");
		PlayerPrefs.SetString("WaterMediumOpenFirstTime", "false");
		PlayerPrefs.SetString("WaterEasyOpenFirstTime", "false");
		PlayerPrefs.SetString("FoodEasyOpenFirstTime", "false");
		PlayerPrefs.SetString("Quest1OpenRemember", "false");
		PlayerPrefs.SetInt("firstStart", 1);
		// The location is stored as localized text, so the saved string depends on the language
		// active at reset time.
		PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
		PlayerPrefs.SetInt("activeTasksNumber", 1);
		PlayerPrefs.SetInt("activeTasksCount", 1);
		PlayerPrefs.SetInt("dailyTaskNumber", 0);
		PlayerPrefs.SetInt("woodStorage", 0);
		PlayerPrefs.SetInt("waterStorage", 0);
		PlayerPrefs.SetInt("foodStorage", 0);
		PlayerPrefs.SetInt("food", 95);
		PlayerPrefs.SetInt("water", 95);
		PlayerPrefs.SetInt("energy", 100);
		PlayerPrefs.SetInt("wood", 0);
		// Yes also clears "LaunchDate324", which No leaves untouched.
		PlayerPrefs.SetString("LaunchDate", string.Empty);
		PlayerPrefs.SetString("LaunchDate2", string.Empty);
		PlayerPrefs.SetString("LaunchDate4", string.Empty);
		PlayerPrefs.SetString("LaunchDate324", string.Empty);
		PlayerPrefs.SetString("coma", "false");
		PlayerPrefs.SetInt("tutorialCampSecond", 0);
		PlayerPrefs.SetString("loc1", "not seen");
		PlayerPrefs.SetString("loc2", "not seen");
		PlayerPrefs.SetInt("energyAdsWatchLimit", 0);
		PlayerPrefs.SetInt("energyAdsWatchCount", 0);
		PlayerPrefs.SetString("tutorialOpen", "true");
		PlayerPrefs.SetString("task1completed", "false");
		PlayerPrefs.SetString("task2completed", "false");
		PlayerPrefs.SetString("task3completed", "false");
		PlayerPrefs.SetString("task4completed", "false");
		PlayerPrefs.SetString("task5completed", "false");
		PlayerPrefs.SetString("task6completed", "false");
		PlayerPrefs.SetString("Credits", "false");
		PlayerPrefs.SetString("WoodEasyOpen", "true");
		PlayerPrefs.SetString("WoodHardOpen", "false");
		PlayerPrefs.SetString("WoodMediumOpen", "false");
		PlayerPrefs.SetString("FoodEasyOpen", "false");
		PlayerPrefs.SetString("FoodHardOpen", "false");
		PlayerPrefs.SetString("FoodMediumOpen", "false");
		PlayerPrefs.SetString("WaterEasyOpen", "false");
		PlayerPrefs.SetString("WaterHardOpen", "false");
		PlayerPrefs.SetString("WaterMediumOpen", "false");
		PlayerPrefs.SetString("Quest1Open", "false");
		PlayerPrefs.SetString("Quest2Open", "false");
		PlayerPrefs.SetInt("woodTaskCollected", 0);
		PlayerPrefs.SetInt("foodTaskCollected", 0);
		PlayerPrefs.SetInt("waterTaskCollected", 0);
		PlayerPrefs.SetInt("campLevel", 1);
		PlayerPrefs.SetInt("currentQuest", 1);
		PlayerPrefs.SetFloat("dailyTime", 0f);
		PlayerPrefs.SetInt("tutorialCounter", 23);
		PlayerPrefs.SetInt("tutorialWorld", 0);
		PlayerPrefs.SetInt("tutorialCamp", 0);
		PlayerPrefs.SetInt("tutorialPlaySceneWood", 0);
		PlayerPrefs.SetInt("tutorialPlaySceneFood", 0);
		PlayerPrefs.SetInt("tutorialPlaySceneWater", 0);
		// Setting this to 1 makes later Appear calls open the window rather than resetting
		// silently.
		PlayerPrefs.SetInt("loadIsAvailible", 1);
		PlayerPrefs.SetString("campTutorial", "not seen");
        PlayerPrefs.SetString("LaunchDate88", string.Empty);
		PlayerPrefs.SetString("buildIcon", "not seen");
		PlayerPrefs.SetInt("taskV2", 1);

		// The lookup runs only while the cached reference is null; GameObject.Find sees active
		// objects only, so an inactive "AdsControl" is treated as absent.
		if (adsObject == null)
			adsObject = GameObject.Find("AdsControl");

		if (adsObject != null)
		{
			// Passes the scene name to the ADS component instead of loading the scene here;
			// without an "AdsControl" object the else branch loads it directly.
			adsObject.GetComponent<ADS>().Show("Comics");
		}
		else
		{
			SceneManager.LoadScene("Comics");
		}
	}

	/// <summary>
	/// Resets progress like Yes but starts with needs at 100, two active tasks, and the camp and
	/// build tutorials marked seen. It never writes "location", "Quest1OpenRemember",
	/// "tutorialOpen", the energy ad counters or "LaunchDate324", so those keep whatever value they
	/// already had.
	/// </summary>
	public void No()
	{
		TutorialManager findManager = FindObjectOfType<TutorialManager>();
		if (findManager != null)
		{
			findManager.GetComponent<TutorialManager>().tutorialCounter = 0;
		}

		WorldControl WC = FindObjectOfType<WorldControl>();
		if (WC != null)
		{
			// Live needs go to 100, matching the "food", "water" and "energy" values saved below.
			PersonState.SetHungry(100);
			PersonState.SetDry(100);
			PersonState.SetEnergy(100);
			WC.GetComponent<WorldControl>().wood = 0;
		}

		PlayerPrefs.SetString("Quest2OpenFirstTime", "false");
		PlayerPrefs.SetString("Quest1OpenFirstTime", "false");
		PlayerPrefs.SetString("WoodHardOpenFirstTime", "false");
		PlayerPrefs.SetString("WoodMediumOpenFirstTime", "false");
		PlayerPrefs.SetString("FoodHardOpenFirstTime", "false");
		PlayerPrefs.SetString("FoodMediumOpenFirstTime", "false");
		PlayerPrefs.SetString("WaterHardOpenFirstTime", "false");
		PlayerPrefs.SetString("WaterMediumOpenFirstTime", "false");
		PlayerPrefs.SetString("WaterEasyOpenFirstTime", "false");
		PlayerPrefs.SetString("FoodEasyOpenFirstTime", "false");
		PlayerPrefs.SetInt("newTaskAvailible", 0);
        PlayerPrefs.SetInt("newDailyAvailible", 0);
		PlayerPrefs.SetInt("firstStart", 1);
		PlayerPrefs.SetString("task1completed", "false");
		PlayerPrefs.SetString("task2completed", "false");
		PlayerPrefs.SetString("task3completed", "false");
		PlayerPrefs.SetString("task4completed", "false");
		PlayerPrefs.SetString("task5completed", "false");
		PlayerPrefs.SetString("task6completed", "false");
		PlayerPrefs.SetString("Credits", "false");
		PlayerPrefs.SetString("WoodEasyOpen", "true");
		PlayerPrefs.SetString("WoodHardOpen", "false");
		PlayerPrefs.SetString("WoodMediumOpen", "false");
		PlayerPrefs.SetString("FoodEasyOpen", "false");
		PlayerPrefs.SetString("FoodHardOpen", "false");
		PlayerPrefs.SetString("FoodMediumOpen", "false");
		PlayerPrefs.SetString("WaterEasyOpen", "false");
		PlayerPrefs.SetString("WaterHardOpen", "false");
		PlayerPrefs.SetString("WaterMediumOpen", "false");
		PlayerPrefs.SetString("Quest1Open", "false");
		PlayerPrefs.SetString("Quest2Open", "false");
		PlayerPrefs.SetInt("activeTasksNumber", 1);
		PlayerPrefs.SetInt("activeTasksCount", 2);
		PlayerPrefs.SetInt("dailyTaskNumber", 0);
		PlayerPrefs.SetInt("woodTaskCollected", 0);
		PlayerPrefs.SetInt("foodTaskCollected", 0);
		PlayerPrefs.SetInt("waterTaskCollected", 0);
		PlayerPrefs.SetInt("woodStorage", 0);
		PlayerPrefs.SetInt("waterStorage", 0);
		PlayerPrefs.SetInt("foodStorage", 0);
		PlayerPrefs.SetInt("taskV2", 1);

		PlayerPrefs.SetString("loc1", "not seen");
		PlayerPrefs.SetString("loc2", "not seen");
		// Unlike Yes, which stores 0 here, this path records the second camp tutorial step as 1.
		PlayerPrefs.SetInt("tutorialCampSecond", 1);
		PlayerPrefs.SetInt("foodTaskCollected", 0);
		PlayerPrefs.SetInt("waterTaskCollected", 0);
		PlayerPrefs.SetInt("woodTaskCollected", 0);
		PlayerPrefs.SetInt("food", 100);
		PlayerPrefs.SetInt("water", 100);
		PlayerPrefs.SetInt("energy", 100);
		PlayerPrefs.SetInt("wood", 0);
		PlayerPrefs.SetString("LaunchDate", string.Empty);
		PlayerPrefs.SetString("LaunchDate2", string.Empty);
		PlayerPrefs.SetString("LaunchDate4", string.Empty);
		PlayerPrefs.SetString("coma", "false");
		PlayerPrefs.SetInt("campLevel", 1);
		PlayerPrefs.SetInt("currentQuest", 1);
		PlayerPrefs.SetInt("tutorialCounter", 23);
		// Tutorial stages are written as 9 and 13 rather than the 0 used by Yes, while the
		// play-scene tutorials stay at 0.
		PlayerPrefs.SetInt("tutorialWorld", 9);
		PlayerPrefs.SetInt("tutorialCamp", 13);
		PlayerPrefs.SetInt("tutorialPlaySceneWood", 0);
		PlayerPrefs.SetInt("tutorialPlaySceneFood", 0);
		PlayerPrefs.SetInt("tutorialPlaySceneWater", 0);

		PlayerPrefs.SetInt("loadIsAvailible", 1);
		// Both flags are stored as "seen", whereas Yes stores "not seen".
		PlayerPrefs.SetString("campTutorial", "seen");
		PlayerPrefs.SetFloat("dailyTime", 0f);
		PlayerPrefs.SetString("LaunchDate88", string.Empty);
		PlayerPrefs.SetString("buildIcon", "seen");

		// Loads the scene directly, with no ADS lookup.
		SceneManager.LoadScene("Comics");
	}
}
