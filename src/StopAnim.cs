/*
 * Forces this object's Animator straight into the state named idle.
 */
using UnityEngine;

public class StopAnim : MonoBehaviour {
    public void StopAnim2()
    {
        GetComponent<Animator>().Play("idle");
    }
}
