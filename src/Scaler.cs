/*
 * Scales the canvas to screen height, taking 1280 pixels as 1, so 1920 gives 1.5.
 */
using UnityEngine;

public class Scaler : MonoBehaviour {

	void Start () {
        gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().scaleFactor= 1 * (Screen.height / 1280f);
	}
}
