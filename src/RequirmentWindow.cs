/*
 * Shows a location's entry requirement as a row of icons, or hides itself when there is none. On
 * enable it checks the scene's EnterLocation. If the axe is equipped but the enter button is
 * disabled, one requirement using the first sprite is added to Items and laid out on the panel;
 * otherwise the window deactivates itself. On disable every icon under the panel is destroyed and
 * Items is cleared, so each enable starts from an empty row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RequirmentWindow : MonoBehaviour
{
	[Serializable]
	public struct ItemsArray
	{
		public Sprite item;

		public int count;
	}

	private void OnEnable()
	{
		// Requires an EnterLocation in the loaded scene.
		if (UnityEngine.Object.FindObjectOfType<EnterLocation>().AxeEquiped && !this.ButtonEnter.interactable)
		{
			RequirmentWindow.ItemsArray requirement = default(RequirmentWindow.ItemsArray);
			requirement.item = this.Sprites[0];
			this.Items.Add(requirement);
			this.SetIconsOnBoard(this.Items, this.RequirmentPanel, this.RequirmentPrefab);
			return;
		}
		// Deactivating here also runs OnDisable, which clears anything left on the panel.
		base.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// Passing true also collects icons on inactive children.
		UIReward[] rewards = this.RequirmentPanel.GetComponentsInChildren<UIReward>(true);
		foreach (UIReward reward in rewards)
		{
			UnityEngine.Object.DestroyImmediate(reward.gameObject);
		}
		this.Items.Clear();
	}

	/// <summary>
	/// Centers icons around x = 0, keeping the prefab's y, and uses only each entry's sprite. Even
	/// counts go in mirrored pairs: with width 70 the first offset is 20, so icons sit at 20, -20,
	/// then 60, -60, as the offset grows by 70/1.75 = 40. Odd counts put the first icon at 0, then
	/// mirrored pairs at steps of 10 + width/3: with width 60, three icons sit at 0, 30 and -30.
	/// </summary>
	private void SetIconsOnBoard(List<RequirmentWindow.ItemsArray> Items, GameObject Board, GameObject IconPrefab)
	{
		if (Items.Count > 0)
		{
			int placedCount = 0;
			int pairCounter = 0;
			float spacing = 10.0f;
			float offsetX = 0f;
			bool firstPlaced = false;
			if (Items.Count % 2 == 0)
			{
				float x = IconPrefab.GetComponent<RectTransform>().sizeDelta.x;
				offsetX += x / 3.5f;
				foreach (RequirmentWindow.ItemsArray requirement in Items)
				{
					Debug.Log("Instant");
					Debug.Log(IconPrefab);
					Debug.Log(Board);
					GameObject icon = UnityEngine.Object.Instantiate(IconPrefab, Board.transform);
					icon.SetActive(true);
					icon.GetComponent<UIReward>().SetImage(requirement.item);
					icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, icon.GetComponent<RectTransform>().anchoredPosition.y);
					pairCounter++;
					// Flipping the sign mirrors the next icon; after each pair the offset is made
					// positive again before it grows.
					offsetX *= -1f;
					if (pairCounter == 2)
					{
						if (offsetX < 0f)
						{
							offsetX *= -1f;
						}
						offsetX += icon.GetComponent<RectTransform>().sizeDelta.x / 1.75f;
						pairCounter = 0;
					}
				}
			}
			if (Items.Count % 2 == 1)
			{
				foreach (RequirmentWindow.ItemsArray requirement in Items)
				{
					Debug.Log("Instant");
					Debug.Log(IconPrefab);
					Debug.Log(Board);
					GameObject icon = UnityEngine.Object.Instantiate(IconPrefab, Board.transform);
					icon.SetActive(true);
					if (!firstPlaced)
					{
						icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, icon.GetComponent<RectTransform>().anchoredPosition.y);
						icon.GetComponent<UIReward>().SetImage(requirement.item);
						placedCount++;
						if (placedCount >= Items.Count)
						{
							break;
						}
						firstPlaced = true;
						offsetX += spacing + icon.GetComponent<RectTransform>().sizeDelta.x / 3f;
					}
					else
					{
						icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, icon.GetComponent<RectTransform>().anchoredPosition.y);
						icon.GetComponent<UIReward>().SetImage(requirement.item);
						pairCounter++;
						offsetX *= -1f;
						if (pairCounter == 2)
						{
							if (offsetX < 0f)
							{
								offsetX *= -1f;
							}
							offsetX += spacing + icon.GetComponent<RectTransform>().sizeDelta.x / 3f;
							pairCounter = 0;
						}
					}
				}
			}
		}
	}

	[SerializeField]
	private Button ButtonEnter;

	[SerializeField]
	private GameObject RequirmentPanel;

	[SerializeField]
	private GameObject RequirmentPrefab;

	[SerializeField]
	private Sprite[] Sprites;

	private List<RequirmentWindow.ItemsArray> Items = new List<RequirmentWindow.ItemsArray>();
}
