/*
 * Plays the "logos" animation state on the Animator of text.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public GameObject text;

    public void lauchText()
    {
        text.GetComponent<Animator>().Play("logos");
    }
   
}
