/*
 * Lets callers jump the assigned Animator to its state named logos.
 */
using UnityEngine;
public class LaunchText : MonoBehaviour
{
    [SerializeField]
    private Animator TextAnimator;
   public void PlayTextAnim()
    {
        TextAnimator.Play("logos");
    }
}
