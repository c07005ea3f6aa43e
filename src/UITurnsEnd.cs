/*
 * Fades a window's image and text to transparent after delay seconds, then destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITurnsEnd : MonoBehaviour {

	[SerializeField][Header("TurnsEnd Window Parts")] private Image image;
	[SerializeField] private Text text1;
	public int delay = 2;
	public int speed = 500;
	private Color32 alphed;
	

	// Use this for initialization
	void Start ()
    {
		if(gameObject.GetComponent<Image>()!= null)
        {
			// The target is the image's colour at zero alpha; without an Image on this object it
			// stays transparent black.
			alphed = new Color(image.color.r, image.color.g, image.color.b,0);
		}

		
		Invoke("StartAnimate", delay);
	}

	void StartAnimate()
    {
		StartCoroutine(AlphaDown());
	}
	
	IEnumerator AlphaDown()
    {
		while (gameObject != null)
        {
			yield return new WaitForSeconds(0.01F);
            if (image != null && image.color.a > 0)
            {
                Time.timeScale = 1f;
                // t = Time.time / speed grows as play time passes, for example 0.01 at 5 s with
                // speed 500, so each step closes a larger share of the gap.
                image.color = Color32.Lerp(image.color, alphed, Time.time / speed);
                text1.color = Color32.Lerp(text1.color, new Color(text1.color.r, text1.color.g, text1.color.b, 0), Time.time / speed);
            }
            else
            {
                Time.timeScale = 1f;
                Destroy(gameObject);
            }

        }
	}

}
