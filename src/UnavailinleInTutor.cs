/*
 * Checks every frame and keeps the referenced button disabled while TutorialConstructorSea.Step is
 * below 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnavailinleInTutor : MonoBehaviour
{

	public GameObject btn;
	
	void Update()
	{
		if(TutorialConstructorSea.Step<6)
		{
			btn.GetComponent<Button>().interactable = false;
		}
		else
		{
			btn.GetComponent<Button>().interactable = true;
		}
	}
}
