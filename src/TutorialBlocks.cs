/*
 * Switches the attached block between its Animator and its Blocks script, and sets the tutorial
 * flag in PlayerPrefs when control goes back to the block.
 */
using UnityEngine;

public class TutorialBlocks : MonoBehaviour {
    public void AnimatorDisable() {
        PlayerPrefs.SetInt("Tutorial.Play", 1);
        gameObject.GetComponent<Blocks>().enabled = true;
        gameObject.GetComponent<Blocks>()._canMove = true;
        gameObject.GetComponent<Animator>().enabled = false;
    }

    public void AnimatorEnable() {
        // Movement is frozen for every block in the scene, but AnimatorDisable turns movement back
        // on only for this block.
        Blocks[] blocks = FindObjectsOfType<Blocks>();
        foreach (Blocks block in blocks) {
            block._canMove = false;
        }

        gameObject.GetComponent<Blocks>().enabled = false;
    }
}
