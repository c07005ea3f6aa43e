/*
 * Runs a one-time poisoning event and swaps which location is visible while the player is
 * poisoned. CallWindow fires only once, gated by the hard-stage flags and "poisonFirstTime".
 * Update then shows the leaf location while PersonState reports poison and reverses this once the
 * poison ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PoisonEvent : MonoBehaviour
{
	public GameObject LeafsLocation;
	public GameObject WaterLocation;
	public GameObject Warning;
	void Start()
	{

	}
	public void CallWindow()
	{
		// Setting poisonFirstTime to 1 afterwards makes later calls do nothing, and the flag
		// persists across sessions because it is stored in PlayerPrefs.
		if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true")
		 && PlayerPrefs.GetString("WoodHardOpen", "true").Equals("true")
		&& PlayerPrefs.GetInt("poisonFirstTime", 0) == 0)
		{
			LeafsLocation.SetActive(true);
			Warning.SetActive(true);
			PersonState.AddPoison();
			PlayerPrefs.SetInt("poisonFirstTime", 1);
		}
	}
	// Update is called once per frame
	void Update()
	{
		if (PersonState.GetPoison())
		{
			LeafsLocation.SetActive(true);
			// The water location is changed only when all three hard flags are saved as open.
			// Otherwise it keeps whatever state it already had.
			if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true")
		 && PlayerPrefs.GetString("WoodHardOpen", "true").Equals("true")
		 && PlayerPrefs.GetString("WaterHardOpen", "false").Equals("true"))
				WaterLocation.SetActive(false);
		}
		else
		{
			LeafsLocation.SetActive(false);
			if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true")
		 && PlayerPrefs.GetString("WoodHardOpen", "true").Equals("true")
		 && PlayerPrefs.GetString("WaterHardOpen", "false").Equals("true"))
				WaterLocation.SetActive(true);
		}
	}
	public void EnterLocation()
	{
		// Stores 0 under "dec", where LeafEvent stores 10, before loading the poison variant of
		// the leaf task.
		PlayerPrefs.SetInt("dec", 0);
		SceneManager.LoadScene("LeafCollectionPoisonTask");
	}
}
