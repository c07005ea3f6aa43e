/*
 * Shows or hides a leaf-collection location each frame from saved progress flags. Entering it
 * stores 10 under "dec" and then loads the leaf task scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeafEvent : MonoBehaviour
{
	public GameObject LeafsLocation;
	public GameObject Warning;

	void Update()
	{
		// The wood flag defaults to "true" when unset, so only the food flag has to have been
		// saved.
		if (PlayerPrefs.GetString("FoodMediumOpen", "false").Equals("true") && PlayerPrefs.GetString("WoodMediumOpen", "true").Equals("true"))
		{
			LeafsLocation.SetActive(true);
		}
		else
		{
			LeafsLocation.SetActive(false);
		}
	}
	public void CallWindow()
	{
	}
	public void EnterLocation()
	{
		PlayerPrefs.SetInt("dec", 10);
		SceneManager.LoadScene("LeafCollectionTask");
	}
}
