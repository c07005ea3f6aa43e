/*
 * Shows a storage-full panel when wood, food or water reaches a cap that rises with story
 * progress. Each frame the caps are chosen from the saved task1 to task3 completion flags. Outside
 * the leaf collection scene, the panel is shown once any of the three resources reaches its cap
 * and hidden once all three are below their caps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class overflowCamp : MonoBehaviour
{
	public GameObject panel;
	public int woodMax;
	public int foodMax;
	public int waterMax;
	void Update()
	{
		// Only four flag combinations set caps: none done, task1 done, tasks 1 and 2 done, or all
		// three done. Any other combination, for example only task2 done, keeps the previous caps,
		// which on the first frame are the inspector values.
		if (PlayerPrefs.GetString("task1completed", "false").Equals("false")
		&& PlayerPrefs.GetString("task2completed", "false").Equals("false")
		&& PlayerPrefs.GetString("task3completed", "false").Equals("false"))
		{
			woodMax = 10; foodMax = 5; waterMax = 5;
		}

		if (PlayerPrefs.GetString("task1completed", "false").Equals("true")
		&& PlayerPrefs.GetString("task2completed", "false").Equals("false")
		&& PlayerPrefs.GetString("task3completed", "false").Equals("false"))
		{
			woodMax = 50; foodMax = 10; waterMax = 10;
		}

		if (PlayerPrefs.GetString("task1completed", "false").Equals("true")
		&& PlayerPrefs.GetString("task2completed", "false").Equals("true")
		&& PlayerPrefs.GetString("task3completed", "false").Equals("false"))
		{
			woodMax = 100; foodMax = 50; waterMax = 50;
		}

		if (PlayerPrefs.GetString("task1completed", "false").Equals("true")
		&& PlayerPrefs.GetString("task2completed", "false").Equals("true")
		&& PlayerPrefs.GetString("task3completed", "false").Equals("true"))
		{
			woodMax = 200; foodMax = 100; waterMax = 100;
		}
		if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionTask"))
		{
			// Worked example with all three tasks done: 150 wood, 99 food and 99 water hides the
			// panel, and reaching 100 food shows it again.
			if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) < woodMax
		 && PersonResources.GetResource(PersonResources.AvailibleResources.Food) < foodMax
		 && PersonResources.GetResource(PersonResources.AvailibleResources.Water) < waterMax
		 && panel != null && panel.activeSelf)
				panel.SetActive(false);

			if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= woodMax
			&& panel != null && !panel.activeSelf)
				panel.SetActive(true);

			if (PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= foodMax
			&& panel != null && !panel.activeSelf)
				panel.SetActive(true);

			if (PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= waterMax
			&& panel != null && !panel.activeSelf)
				panel.SetActive(true);
		}
	}
}
