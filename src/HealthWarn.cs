/*
 * Each frame sets the Animator's Bleeding flag when the player is bleeding, poisoned or GetZero is
 * true, and plays the red-line or idle state unless the isPlayingUse flag is set.
 */
using UnityEngine;

public class HealthWarn : MonoBehaviour
{

    void Update()
    {
        if (PersonState.GetBleeding() || PersonState.GetPoison() || PersonState.GetZero())
        {
            gameObject.GetComponent<Animator>().SetBool("Bleeding", true);
            if (!gameObject.GetComponent<Animator>().GetBool("isPlayingUse"))
            {
                gameObject.GetComponent<Animator>().Play("BarRedLineAnim");
            }
        }
        else
        {
            gameObject.GetComponent<Animator>().SetBool("Bleeding", false);
            if (!gameObject.GetComponent<Animator>().GetBool("isPlayingUse"))
            {
                gameObject.GetComponent<Animator>().Play("idle");
            }
        }
    }
}
