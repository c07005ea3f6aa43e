/*
 * Shows a tutorial panel about bleeding and poison only on its first call ever, pausing the game
 * until Close resumes it.
 */
using Firebase.Analytics;
using UnityEngine;

public class BleedOrPoisonPanel : MonoBehaviour
{
	public void Appear()
	{
		if (PlayerPrefs.GetInt("BleedOrPoisonPanel.Appear", 0) == 0)
		{
			base.gameObject.SetActive(true);
			PlayerPrefs.SetInt("BleedOrPoisonPanel.Appear", 1);
			Time.timeScale = 0f;
			FirebaseAnalytics.LogEvent("Туториал", "Кровотечение/Отравление", "Активирован");
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
		Time.timeScale = 1f;
	}
}
