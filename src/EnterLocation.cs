/*
 * Fills a location-entry panel for the destination passed to Appear: a switch sets the energy
 * cost, background, danger, requirement and resource icons, and which tool the trip needs, then
 * icons are spawned into their panels and localized texts are filled. While the panel is shown,
 * Update enables the start button only if energy covers Cost, health is above zero and any needed
 * tool is held. OpenLocation spends that tool and the energy, then loads the scene of the same
 * name. Disabling the panel destroys every spawned icon, so each Appear starts from empty panels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;
using System.Collections.Generic;

public class EnterLocation : MonoBehaviour
{
	/// <summary>
	/// Icon sprite plus a count; every case sets count to 0, and the layout code reads only the
	/// sprite.
	/// </summary>
	[System.Serializable]
	public struct ItemsArray
	{
		public Sprite item;
		public int count;

	}

	[SerializeField] public GameObject TutorialConstructorRequirment;
	[SerializeField] public GameObject Picture;
	[SerializeField] public GameObject Name;
	[SerializeField] public GameObject Info;
	[SerializeField] public GameObject Energy;
	[SerializeField] public GameObject StartBtn;
	[SerializeField] public GameObject ResourcesEmptyText;
	[SerializeField] public GameObject DangerEmptyText;
	[SerializeField] public GameObject ReqsEmptyText;
	/// <summary>
	/// The switch picks sprites by fixed index, so the inspector arrays must keep that order and be
	/// long enough: SpritesBackgrounds needs 6 entries, SpritesResources 15 and Sprites 6.
	/// </summary>
	[SerializeField] Sprite[] SpritesBackgrounds;
	[SerializeField] Sprite[] SpritesResources;
	ItemsArray[] Resources;
	ItemsArray[] Dangers;
	ItemsArray[] Requirment;

	[SerializeField] GameObject DangerPrefab;
	[SerializeField] GameObject ReqPrefab;
	[SerializeField] GameObject ReqPrefabHarpoon;
	[SerializeField] GameObject ReqPrefabSnares;
	[SerializeField] GameObject ResourcePrefab;
	[SerializeField] GameObject DangersPanel;
	[SerializeField] GameObject ReqPanel;
	[SerializeField] GameObject ResourcesPanel;

	[SerializeField] Sprite[] Sprites;

	public string SceneName;
	/// <summary>
	/// Static, so it is shared by all instances; both Update and OpenLocation read it.
	/// </summary>
	public static int Cost;

	//Reqs
	public bool AxeEquiped = false;
	/// <summary>
	/// These flags mark the tool the chosen location needs; each case sets at most one of them.
	/// </summary>
	public bool HarpoonEquiped = false;
	public bool SnaresEquiped = false;
	private static Dictionary<string, int> nw;
	/// <summary>
	/// LocationIndex serves as the scene name and as the suffix of the localization keys.
	/// Resources, Dangers and Requirment are cleared before the switch, so no array from an
	/// earlier call is kept.
	/// </summary>
	public void Appear(string LocationIndex)
	{
		SceneName = LocationIndex;
		Resources = null;
		Dangers = null;
		Requirment = null;
		switch (LocationIndex)
		{
			case "Bush":
				Cost = 7;
				AxeEquiped = false;
				HarpoonEquiped = false;
				SnaresEquiped = false;
                Dangers = new ItemsArray[1];
                Dangers[0].item = Sprites[5];
                Dangers[0].count = 0;
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[0];
				Resources = new ItemsArray[3];
				Resources[0].item = SpritesResources[0];
				Resources[1].item = SpritesResources[1];
				Resources[2].item = SpritesResources[2];
				break;
			case "Airplane":
				Cost = 10;
				AxeEquiped = false;
				HarpoonEquiped = false;
				SnaresEquiped = false;
                Dangers = new ItemsArray[0];
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[1];
				Resources = new ItemsArray[3];
				Resources[0].item = SpritesResources[5];
				Resources[1].item = SpritesResources[6];
				Resources[2].item = SpritesResources[7];
				break;
			case "River":
				Cost = 7;
				AxeEquiped = false;
				HarpoonEquiped = false;
				SnaresEquiped = false;
                Dangers = new ItemsArray[1];
                Dangers[0].item = Sprites[1];
                Dangers[0].count = 0;
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[2];
				Resources = new ItemsArray[2];
				Resources[0].item = SpritesResources[1];
				Resources[1].item = SpritesResources[10];
				break;
			case "Forest":
				Cost = 10;
				AxeEquiped = true;
				HarpoonEquiped = false;
				SnaresEquiped = false;
                Dangers = new ItemsArray[1];
                Dangers[0].item = Sprites[0];
                Dangers[0].count = 0;
                Requirment = new ItemsArray[1];
                Requirment[0].item = Sprites[2];
                Requirment[0].count = 0;
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[3];
				Resources = new ItemsArray[2];
				Resources[0].item = SpritesResources[3];
				Resources[1].item = SpritesResources[4];
				break;
			case "Event":
				Cost = 0;
				AxeEquiped = false;
				HarpoonEquiped = false;
				SnaresEquiped = false;
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[4];
				break;
			case "Fruit":
				Cost = 7;
				AxeEquiped = false;
				HarpoonEquiped = false;
				SnaresEquiped = false;
                Dangers = new ItemsArray[1];
                Dangers[0].item = Sprites[5];
                Dangers[0].count = 0;
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[5];
				Resources = new ItemsArray[2];
				Resources[0].item = SpritesResources[8];
				Resources[1].item = SpritesResources[9];
				break;
			case "Bay":
				Cost = 10;
				AxeEquiped = false;
				HarpoonEquiped = true;
				SnaresEquiped = false;
                Dangers = new ItemsArray[1];
                Dangers[0].item = Sprites[0];
                Dangers[0].count = 0;
                Requirment = new ItemsArray[1];
                Requirment[0].item = Sprites[3];
                Requirment[0].count = 0;
				// Bay and Glade reuse the Forest background, index 3.
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[3];
				Resources = new ItemsArray[2];
				Resources[0].item = SpritesResources[12];
				Resources[1].item = SpritesResources[14];
				break;
			case "Glade":
				Cost = 10;
				AxeEquiped = false;
				HarpoonEquiped = false;
				SnaresEquiped = true;
                Dangers = new ItemsArray[1];
                Dangers[0].item = Sprites[0];
                Dangers[0].count = 0;
                Requirment = new ItemsArray[1];
                Requirment[0].item = Sprites[4];
                Requirment[0].count = 0;
				Picture.GetComponent<Image>().sprite = SpritesBackgrounds[3];
				Resources = new ItemsArray[2];
				Resources[0].item = SpritesResources[11];
				Resources[1].item = SpritesResources[13];
				break;
		}

		// Because at most one flag is set, only one requirement row is built, with a prefab that
		// matches the tool.
		if (AxeEquiped)
		{
			ReqPanel.SetActive(true);
			SetIconsOnBoard2(Requirment, ReqPanel, ReqPrefab);

		}
		if (HarpoonEquiped)
		{
			ReqPanel.SetActive(true);
			SetIconsOnBoard2(Requirment, ReqPanel, ReqPrefabHarpoon);

		}
		if (SnaresEquiped)
		{
			ReqPanel.SetActive(true);
			SetIconsOnBoard2(Requirment, ReqPanel, ReqPrefabSnares);

		}

		// SetIconsOnBoard2 skips null arrays, for example Resources for "Event".
		SetIconsOnBoard2(Dangers, DangersPanel, DangerPrefab);
		SetIconsOnBoard2(Resources, ResourcesPanel, ResourcePrefab);

		// Example: Cost 7 gives the Tasks.Start text followed by "7 energy".
		Energy.GetComponent<TextPic>().text = Localizator.GetTextValue("Tasks.Start") + " " + Cost.ToString() + " energy";
		Name.GetComponent<Text>().text = Localizator.GetTextValue("Map.EnterLocationPanel.Name." + SceneName);
		Info.GetComponent<Text>().text = Localizator.GetTextValue("Map.EnterLocationPanel.Description." + SceneName);
		// Only Forest shows the requirement tutorial and logs its analytics event.
		if (SceneName.Equals("Forest"))
		{
			TutorialConstructorRequirment.SetActive(true);
			FirebaseAnalytics.LogEvent("Туториал", "Требование к локации", "Активирован");
		}

		// The empty-list text appears when the array is null or has length 0.
		if (Dangers != null)
		{
			if (Dangers.Length == 0)
			{
				DangerEmptyText.SetActive(true);
			}
		}
		else
		{
			DangerEmptyText.SetActive(true);
		}
		if (Resources != null)
		{
			if (Resources.Length == 0)
			{
				ResourcesEmptyText.SetActive(true);
			}
		}
		else
		{
			ResourcesEmptyText.SetActive(true);
		}
		if (Requirment != null)
		{
			if (Requirment.Length == 0)
			{
				ReqsEmptyText.SetActive(true);
			}
		}
		else
		{
			ReqsEmptyText.SetActive(true);
		}
		// The panel is activated only after its content is built.
		gameObject.SetActive(true);
	}

	void Update()
	{
		
		// Recomputed every frame, so the button follows changes in energy, health and tools while
		// the panel is open. Example: Cost 10 with energy 9 disables it.
		StartBtn.GetComponent<Button>().interactable = true;
		if (PersonState.GetEnergy() < Cost || PersonState.GetHealth() <= 0 || (AxeEquiped && PersonResources.GetResource(PersonResources.AvailibleResources.Axe) < 1 || HarpoonEquiped && PersonResources.GetResource(PersonResources.AvailibleResources.Harpoon) < 1 || SnaresEquiped && PersonResources.GetResource(PersonResources.AvailibleResources.Snares) < 1))
			
		{
			StartBtn.GetComponent<Button>().interactable = false;
		}
		else
        {
			StartBtn.GetComponent<Button>().interactable = true;
		}
	}


	/// <summary>
	/// The required tool is reduced by one through BoostsKeeper before energy is spent and the
	/// scene load is requested.
	/// </summary>
	public void OpenLocation()
	{
		
		if (AxeEquiped)
		{
			BoostsKeeper.DecBoost(PersonResources.AvailibleResources.Axe, 1);
		}
		if (HarpoonEquiped)
		{
			BoostsKeeper.DecBoost(PersonResources.AvailibleResources.Harpoon, 1);
		}
		if (SnaresEquiped)
		{
			BoostsKeeper.DecBoost(PersonResources.AvailibleResources.Snares, 1);
		}
		PersonState.DecEnergy(Cost);
		SceneManager.LoadScene(SceneName);

		FirebaseAnalytics.LogEvent("Входы в локации","Список локаций", SceneName);
	}

	/// <summary>
	/// Lays icons out symmetrically around the centre. With an even count, pairs go at plus and
	/// minus an offset: for an icon width of 70 the offset starts at 70/3.5 = 20, giving 20 and
	/// −20, then grows by 70/1.75 = 40, giving 60 and −60. With an odd count the first icon sits at
	/// 0 and pairs follow, each step adding 10 plus width/3: for width 60 that gives 0, 30, −30, 60
	/// and −60.
	/// </summary>
	void SetIconsOnBoard(ItemsArray[] Items, GameObject Board, GameObject IconPrefab)
	{
		if (Items.Length > 0)
		{
			int ItemsTotalCount = 0;
			int  x = 0;
			float DistanceX = 10;
			float DistanceY = 0;
			bool XUp = false;

			if (Items.Length % 2 == 0)
			{
				DistanceY += IconPrefab.GetComponent<RectTransform>().sizeDelta.x / 3.5f;

				foreach (ItemsArray item in Items)
				{

					Debug.Log("Instant");
					Debug.Log(IconPrefab);
					Debug.Log(Board);

					GameObject newItem = Instantiate(IconPrefab, Board.transform);

					newItem.SetActive(true);
					newItem.GetComponent<UIReward>().SetImage(item.item);

					newItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(DistanceY, newItem.GetComponent<RectTransform>().anchoredPosition.y);
					x += 1;
					DistanceY *= -1;
					if (x == 2)
					{
						if (DistanceY < 0)
						{
							DistanceY *= -1;
						}
						DistanceY += newItem.GetComponent<RectTransform>().sizeDelta.x / 1.75f;
						x = 0;
					}
				}
			}
			if (Items.Length % 2 == 1)
			{

				foreach (ItemsArray item in Items)
				{
					Debug.Log("Instant");
					Debug.Log(IconPrefab);
					Debug.Log(Board);

					GameObject newItem = Instantiate(IconPrefab, Board.transform);

					newItem.SetActive(true);
					if (!XUp)
					{
						newItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(DistanceY, newItem.GetComponent<RectTransform>().anchoredPosition.y);
						newItem.GetComponent<UIReward>().SetImage(item.item);
						ItemsTotalCount += 1;
						if (ItemsTotalCount >= Items.Length)
						{
							break;
						}
						XUp = true;
						DistanceY += DistanceX + (newItem.GetComponent<RectTransform>().sizeDelta.x / 3f);
					}
					else
					{
						newItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(DistanceY, newItem.GetComponent<RectTransform>().anchoredPosition.y);
						newItem.GetComponent<UIReward>().SetImage(item.item);
						x += 1;
						DistanceY *= -1;
						if (x == 2)
						{
							if (DistanceY < 0)
							{
								DistanceY *= -1;
							}
							DistanceY += DistanceX + (newItem.GetComponent<RectTransform>().sizeDelta.x / 3f);
							x = 0;
						}



					}
				}
			}
		}
	}


	/// <summary>
	/// Lays icons in one row, left to right, starting at the prefab's own anchored x and stepping
	/// by the icon width plus 10. Example: start 50, width 80 gives 50, 140, 230.
	/// </summary>
	void SetIconsOnBoard2(ItemsArray[] Items, GameObject Board, GameObject IconPrefab)
    {
		float DistanceX = IconPrefab.GetComponent<RectTransform>().anchoredPosition.x;
		if (Items != null && Items.Length > 0)
		{

				foreach (ItemsArray item in Items)
				{
					GameObject newItem = Instantiate(IconPrefab, Board.transform);

					newItem.SetActive(true);
					newItem.GetComponent<UIReward>().SetImage(item.item);

					newItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(DistanceX, newItem.GetComponent<RectTransform>().anchoredPosition.y);
					DistanceX += newItem.GetComponent<RectTransform>().sizeDelta.x + 10;

				}
			
		}
	}

	void ClearUI()
	{
		// Includes inactive children, and removes every object that has a UIReward from the three
		// panels.
		UIReward[] pluginsOnGo1 = DangersPanel.GetComponentsInChildren<UIReward>(true);
		foreach (UIReward plug in pluginsOnGo1)
		{
			// DestroyImmediate removes the icons at once, so a later Appear starts with empty
			// panels.
			DestroyImmediate(plug.gameObject);
		}
		UIReward[] pluginsOnGo2 = ReqPanel.GetComponentsInChildren<UIReward>(true);
		foreach (UIReward plug in pluginsOnGo2)
		{
			DestroyImmediate(plug.gameObject);
		}
		UIReward[] pluginsOnGo3 = ResourcesPanel.GetComponentsInChildren<UIReward>(true);
		foreach (UIReward plug in pluginsOnGo3)
		{
			DestroyImmediate(plug.gameObject);
		}
	}

	/// <summary>
	/// Runs whenever the panel is hidden, clearing the icons built by the last Appear.
	/// </summary>
	void OnDisable()
	{
		ClearUI();
	}
}
