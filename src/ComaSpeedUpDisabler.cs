/*
 * Every frame, makes the coma button non-interactable while ComaState.SpeedUp is true and
 * interactable otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComaSpeedUpDisabler : MonoBehaviour 
{
    [SerializeField]
    private Button BtnComa;
	void Update () 
    {
        if (ComaState.SpeedUp == true)
        {
            BtnComa.interactable = false;
        }
        else
        {
            BtnComa.interactable = true;
        }
	}
}
