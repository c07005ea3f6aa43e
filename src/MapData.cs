/*
 * Builds the map screen from saved progress and advances that progress from gameplay calls. Start
 * activates unlocked locations, using the static counter OpenedLocations for the ordered Locations
 * array and per-location PlayerPrefs flags for the named ones. Each newly seen location pulses
 * until Click is called for it. The static methods feed those values: CheckAndAddFindLocation
 * counts search attempts during certain missions and sets unlock flags, and OpenNextLocation
 * counts bush entries to raise OpenedLocations. Counters live in statics and are written to
 * PlayerPrefs on every change.
 */
using System;
using Firebase.Analytics;
using UnityEngine;

public class MapData : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		// Activates the first min(OpenedLocations, Locations.Length) entries. With 5 opened and 3
		// entries, indices 0 to 2 are shown and the extra loop passes do nothing.
		for (int i = 0; i < MapData.OpenedLocations; i++)
		{
			if (MapData.OpenedLocations <= this.Locations.Length)
			{
				this.Locations[i].SetActive(true);
				this.AnimateFirstTimeOpenLocationAnimation(this.Locations[i]);
			}
			else if (i < this.Locations.Length)
			{
				this.Locations[i].SetActive(true);
				this.AnimateFirstTimeOpenLocationAnimation(this.Locations[i]);
			}
		}
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Forest", 0) == 1)
		{
			this.Forest.SetActive(true);
			this.AnimateFirstTimeOpenLocationAnimation(this.Forest);
		}
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Airplane", 0) == 1)
		{
			this.Airplane.SetActive(true);
			this.AnimateFirstTimeOpenLocationAnimation(this.Airplane);
		}
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Mountain", 0) == 1)
		{
			this.Mountain.SetActive(true);
			this.AnimateFirstTimeOpenLocationAnimation(this.Mountain);
		}
		// Counts map openings. The Event marker is animated only on the second opening and is not
		// activated by this method.
		int eventVisits = PlayerPrefs.GetInt("MapData.OpenedLocations.Event", 0);
		eventVisits++;
		PlayerPrefs.SetInt("MapData.OpenedLocations.Event", eventVisits);
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Event", 0) == 2)
		{
			this.AnimateFirstTimeOpenLocationAnimation(this.Event);
		}
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Glade", 0) == 1)
		{
			this.Glade.SetActive(true);
			this.AnimateFirstTimeOpenLocationAnimation(this.Glade);
		}
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Bay", 0) == 1)
		{
			this.Bay.SetActive(true);
			this.AnimateFirstTimeOpenLocationAnimation(this.Bay);
		}
		// Bog is the only named location checked for null, so a scene may leave it unassigned.
		if (PlayerPrefs.GetInt("MapData.OpenedLocations.Bog", 0) == 1 && this.Bog != null)
		{
			this.Bog.SetActive(true);
			this.AnimateFirstTimeOpenLocationAnimation(this.Bog);
		}
	}

	private void AnimateFirstTimeOpenLocationAnimation(GameObject obj)
	{
		// The location keeps animating until Click writes 1 under this same key, so it pulses only
		// until the player first clicks it, across sessions.
		if (PlayerPrefs.GetInt("MapData.AnimateFirstTimeOpen." + obj.name, 0) == 0)
		{
			Debug.Log("StartCoroutine Animate");
			base.StartCoroutine(this.Animate(obj));
			// Saves the scale each axis had when the animation started, keyed by the object's
			// name.
			PlayerPrefs.SetFloat("MapData.AnimateFirstTimeOpen." + obj.name + "x", obj.transform.localScale.x);
			PlayerPrefs.SetFloat("MapData.AnimateFirstTimeOpen." + obj.name + "y", obj.transform.localScale.y);
			PlayerPrefs.SetFloat("MapData.AnimateFirstTimeOpen." + obj.name + "z", obj.transform.localScale.z);
		}
	}

	private System.Collections.IEnumerator Animate(GameObject obj)
	{
		// The loop ends on the first check after Click sets the flag. The scale swings between 1
		// and 1.2 and back every 2.4 seconds, and assigning a Vector2 sets z to 0.
		while (PlayerPrefs.GetInt("MapData.AnimateFirstTimeOpen." + obj.name, 0) == 0)
		{
			yield return new WaitForSeconds(0.01f);
			if (obj != null)
			{
				obj.transform.localScale = new Vector2(Mathf.PingPong(Time.time / 6f, 0.2f) + 1f, Mathf.PingPong(Time.time / 6f, 0.2f) + 1f);
			}
		}
		yield break;
	}

	private System.Collections.IEnumerator PostAnimate(GameObject obj)
	{
		// Repeats until the scale is exactly one, because Animate may write one more pulsing scale
		// after Click before its loop sees the flag.
		while (!obj.transform.localScale.Equals(new Vector3(1f, 1f, 1f)))
		{
			yield return new WaitForSeconds(0.01f);
			Debug.Log("Post Animate " + obj.name);
			if (obj != null)
			{
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		yield break;
	}

	public void Click(GameObject obj)
	{
		Debug.Log("Click StopCoroutine");
		// Setting the flag is what ends Animate, which reads it on each pass, and it also keeps
		// the location from animating on later map visits.
		PlayerPrefs.SetInt("MapData.AnimateFirstTimeOpen." + obj.name, 1);
		base.StopCoroutine(this.Animate(obj));
		base.StartCoroutine(this.PostAnimate(obj));
	}

	/// <summary>
	/// Each branch matches one mission name key, adds one to FindStatus and unlocks a location once
	/// the total reaches 5, or 7 for Tasks.Name.16 and Tasks.Name.2.9. FindStatus is not reset
	/// here. Example: at 4 with Tasks.Name.4 current, the call makes it 5, sets the Airplane flag
	/// and reports the find to Tasks.
	/// </summary>
	public static void CheckAndAddFindLocation()
	{
		// CurrentMission must be a valid index into CurrentMissionsList whenever the list is
		// non-null.
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.4"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 5)
			{
				PlayerPrefs.SetInt("MapData.OpenedLocations.Airplane", 1);
				FirebaseAnalytics.LogEvent("Локации", "Локацию открыли", "Airplane");
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.4"));
			}
		}
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.6"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 5)
			{
				PlayerPrefs.SetInt("MapData.OpenedLocations.Forest", 1);
				FirebaseAnalytics.LogEvent("Локации", "Локацию открыли", "Forest");
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.6"));
			}
		}
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.12"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 5)
			{
				Debug.Log("Call Handler");
				PlayerPrefs.SetInt("MapData.OpenedLocations.NotExist", 1);
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.12"));
			}
		}
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.16"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 7)
			{
				PlayerPrefs.SetInt("MapData.OpenedLocations.Mountain", 1);
				FirebaseAnalytics.LogEvent("Локации", "Локацию открыли", "Mountain");
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.16"));
			}
		}
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.2.2"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 5)
			{
				PlayerPrefs.SetInt("MapData.OpenedLocations.Bay", 1);
				FirebaseAnalytics.LogEvent("Локации", "Локацию открыли", "Bay");
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.2.2"));
			}
		}
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.2.5"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 5)
			{
				PlayerPrefs.SetInt("MapData.OpenedLocations.Glade", 1);
				FirebaseAnalytics.LogEvent("Локации", "Локацию открыли", "Glade");
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.2.5"));
			}
		}
		if (Tasks.CurrentMissionsList != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.2.9"))
		{
			Debug.Log("Find");
			MapData.FindStatus++;
			PlayerPrefs.SetInt("MapData.FindStatus", MapData.FindStatus);
			if (MapData.FindStatus >= 7)
			{
				PlayerPrefs.SetInt("MapData.OpenedLocations.Bog", 1);
				Tasks.HandleFindLocation(Tasks.CurrentMissionsList, Localizator.GetTextValue("Tasks.Name.2.9"));
			}
		}
	}

	/// <summary>
	/// Counts bush entries. While OpenedLocations is 0 or 1, every eighth entry opens one more
	/// location and restarts the count. Example: from 0 opened, entry 8 gives 1, and eight more
	/// give 2. From 2 upward the count keeps rising without effect.
	/// </summary>
	public static void OpenNextLocation()
	{
		MapData.BushEnter++;
		PlayerPrefs.SetInt("MapData.BushEnter", MapData.BushEnter);
		int openedLocations = MapData.OpenedLocations;
		if (openedLocations != 0)
		{
			if (openedLocations == 1)
			{
				if (MapData.BushEnter >= 8)
				{
					MapData.OpenedLocations++;
					PlayerPrefs.SetInt("MapData.OpenedLocations", MapData.OpenedLocations);
					MapData.BushEnter = 0;
					PlayerPrefs.SetInt("MapData.BushEnter", MapData.BushEnter);
				}
			}
		}
		else if (MapData.BushEnter >= 8)
		{
			MapData.OpenedLocations++;
			PlayerPrefs.SetInt("MapData.OpenedLocations", MapData.OpenedLocations);
			MapData.BushEnter = 0;
			PlayerPrefs.SetInt("MapData.BushEnter", MapData.BushEnter);
		}
	}

	private System.Collections.IEnumerator HanleRateAppear()
	{
		// Asks the rate panel to appear every half second for as long as RateWindow.AllowAppear
		// stays 1.
		while (PlayerPrefs.GetInt("RateWindow.AllowAppear", 0) == 1)
		{
			yield return new WaitForSeconds(0.5f);
			this.Rate.GetComponent<RatePanel>().AppearPanel();
		}
		yield break;
	}

	[SerializeField]
	private GameObject Rate;

	[SerializeField]
	private GameObject[] Locations;

	[SerializeField]
	private GameObject Event;

	[SerializeField]
	private GameObject Mountain;

	[SerializeField]
	private GameObject Airplane;

	[SerializeField]
	private GameObject Forest;

	[SerializeField]
	private GameObject Glade;

	[SerializeField]
	private GameObject Bay;

	[SerializeField]
	private GameObject Bog;

	/// <summary>
	/// Static, so every instance shares it and it keeps its value across scene loads. Each change
	/// is also saved to PlayerPrefs.
	/// </summary>
	public static int FindStatus;

	public static int OpenedLocations;

	public static int TryFind = 3;

	public static int BushEnter;
}
