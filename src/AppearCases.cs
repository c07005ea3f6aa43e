/*
 * Makes every GameObject in the cases array show fully by setting its SpriteRenderer color to
 * opaque white.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearCases : MonoBehaviour {

	public GameObject[] cases;

	void Appear () {
		foreach (GameObject gO in cases) {
			gO.GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 255);
		}
	}
}
