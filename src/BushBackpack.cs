/*
 * Runs a tutorial step that highlights the backpack whenever this object is enabled, and undoes it
 * when the object is disabled. Enabling shows the tutorial panel, moves the backpack after it in
 * sibling order and sets the scale flag. While that flag is set, Update pulses the backpack, but
 * only in the Airplane scene. Disabling logs completion if the step was shown, clears the flag and
 * restores the sibling index saved in Awake.
 */
using System;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BushBackpack : MonoBehaviour
{
	public void Awake()
	{
		// Captured before any enable, so DisappearAction can put the backpack back at the index
		// the scene layout gave it.
		this.SiblingIndexBackpackOriginal = this.BackpackUI.GetComponent<RectTransform>().GetSiblingIndex();
	}

	public void Update()
	{
		if (SceneManager.GetActiveScene().name.Equals("Airplane"))
		{
			if (this.scale)
			{
				// PingPong of time/28 over 0.02 moves the scale between 1 and 1.02 and back every
				// 1.12 seconds, 0.56 s each way.
				this.BackpackUI.GetComponent<RectTransform>().localScale = new Vector2(Mathf.PingPong(Time.time / 28f, 0.02f) + 1f, Mathf.PingPong(Time.time / 28f, 0.02f) + 1f);
				return;
			}
			this.BackpackUI.GetComponent<RectTransform>().localScale = Vector2.one;
		}
	}

	public void AppearAction()
	{
		// The key includes the scene name, so the step shows once in each scene rather than once
		// in total.
		if (PlayerPrefs.GetInt("Bush.Tutorial.Step.3." + SceneManager.GetActiveScene().name, 0) == 0)
		{
			if (this.X2 != null)
			{
				this.X2.SetActive(false);
			}
			if (this.Ok != null)
			{
				this.Ok.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
				this.Ok.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
				this.Ok.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, this.Ok.GetComponent<RectTransform>().anchoredPosition.y);
			}
			this.scale = true;
			// A sibling index after the panel's makes the backpack render on top of the panel.
			this.BackpackUI.GetComponent<RectTransform>().SetSiblingIndex(this.SiblingIndexBackpackOriginal + this.TutorialPanel.GetComponent<RectTransform>().GetSiblingIndex() + 1);
			PlayerPrefs.SetInt("Bush.Tutorial.Step.3." + SceneManager.GetActiveScene().name, 1);
			this.TutorialPanel.SetActive(true);
		}
	}

	public void DisappearAction()
	{
		// scale is true only if AppearAction ran the step during this enable, so completion is
		// logged just when the step was actually shown.
		if (this.scale && SceneManager.GetActiveScene().name.Equals("Bush"))
		{
			FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на обучение игрока основам");
		}
		if (this.scale && SceneManager.GetActiveScene().name.Equals("Airplane"))
		{
			FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на уровень в самолете");
		}
		this.scale = false;
		if (this.BackpackUI != null)
		{
			this.BackpackUI.GetComponent<RectTransform>().SetSiblingIndex(this.SiblingIndexBackpackOriginal);
		}
		if (this.TutorialPanel != null)
		{
			this.TutorialPanel.SetActive(false);
		}
	}

	private void OnEnable()
	{
		this.AppearAction();
	}

	private void OnDisable()
	{
		this.DisappearAction();
	}

	[SerializeField]
	private GameObject BackpackUI;

	[SerializeField]
	private GameObject TutorialPanel;

	[SerializeField]
	private GameObject X2;

	[SerializeField]
	private GameObject Ok;

	private Animator anim;

	private int SiblingIndexBackpackOriginal;

	private bool scale;

	private float OriginScale = 1f;
}
