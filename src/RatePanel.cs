/*
 * Shows and hides a rate-the-game panel, logging each action to Firebase Analytics and adding to
 * ADS.countADS on every choice. Choosing yes or no sets RateWindow.AllowAppear to 0, so the
 * in-game AppearPanel stays hidden afterwards.
 */
using UnityEngine;
using Firebase.Analytics;

public class RatePanel : MonoBehaviour {
	
	public void ClosePanel () {
		gameObject.SetActive (false);
	}
	
	public void AppearPanel () {
		// Shows only when the flag is 1, and the default of 0 keeps it hidden, while
		// AppearFromStart ignores the flag.
		if (PlayerPrefs.GetInt("RateWindow.AllowAppear",0) == 1)
		{
			FirebaseAnalytics.LogEvent("Окно оценить", "Появление внутри игры", "Игровые экраны");
			gameObject.SetActive (true);
		}
	}
	
	public void AppearFromStart () {
		FirebaseAnalytics.LogEvent("Окно оценить", "Появление", "Игровые экраны");
		gameObject.SetActive (true);
	}

	//Нет, не хочу
	public void No() {
		FirebaseAnalytics.LogEvent("Окно оценить", "Закрыто", "Игровые экраны");
		ADS.countADS += 1;
		PlayerPrefs.SetInt("RateWindow.AllowAppear",0);//Не заходить на панель больше никогда
		gameObject.SetActive(false);
	}
	
	//Позже
	public void Later() {
		FirebaseAnalytics.LogEvent("Окно оценить", "Позже", "Игровые экраны");
		ADS.countADS += 1;
		gameObject.SetActive(false);
	}
	
	//Да, оценить
	public void Yes()  {	
		FirebaseAnalytics.LogEvent("Окно оценить", "Оценка", "Игровые экраны");
		ADS.countADS += 1;
		PlayerPrefs.SetInt("RateWindow.AllowAppear",0);
		// Opens this app's Google Play store page by appending the running package identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		gameObject.SetActive(false);
	}
 }
