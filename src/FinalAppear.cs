/*
 * Activates this object the first time Appear runs, remembered across sessions in PlayerPrefs.
 */
using UnityEngine;

public class FinalAppear : MonoBehaviour {

	public void Appear()
    {
		if(PlayerPrefs.GetInt("FinalSet.Appear", 0) == 0)
        {
			gameObject.SetActive(true);
			PlayerPrefs.SetInt("FinalSet.Appear", 1);
		}
	}
}
