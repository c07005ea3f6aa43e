/*
 * Pulses this object's scale while the player's energy is at most 7 and snaps it back to unit
 * scale otherwise. Start launches a loop that checks energy once a second. When energy is low, the
 * loop saves the current scale to PlayerPrefs and starts the pulsing coroutine. Otherwise it
 * starts the reset coroutine.
 */
using System.Collections;
using UnityEngine;


public class AddEnergyAnimate: MonoBehaviour
{
    void Start() 
    {
        StartCoroutine(CheckEnergyState());
    }

    IEnumerator CheckEnergyState()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (PersonState.GetEnergy() <= 7)
            {
                AnimateFirstTimeOpenLocationAnimation();
            }
            else
            {
                StartCoroutine(PostAnimate());
            }
        }
    }

    private void AnimateFirstTimeOpenLocationAnimation()
    {
        Debug.Log("StartCoroutine Animate");
        StartCoroutine(Animate());
        PlayerPrefs.SetFloat("MapData.AnimateFirstTimeOpen." + gameObject.name + "x", gameObject.transform.localScale.x);
        PlayerPrefs.SetFloat("MapData.AnimateFirstTimeOpen." + gameObject.name + "y", gameObject.transform.localScale.y);
        PlayerPrefs.SetFloat("MapData.AnimateFirstTimeOpen." + gameObject.name + "z", gameObject.transform.localScale.z);
    }

    IEnumerator Animate()
    {
        while (PersonState.GetEnergy() <= 7)
        {
            yield return new WaitForSeconds(0.01f);
            Debug.Log("Animate " + gameObject.name);
            if (gameObject != null)
            {
                // PingPong of Time.time/4 over 0.4 runs from 0 to 0.4 and back, so both axes swing
                // between 1 and 1.4. At Time.time 2 it gives 0.3, so the scale is 1.3. Assigning a
                // Vector2 leaves z at 0.
                gameObject.transform.localScale = new Vector2(Mathf.PingPong(Time.time / 4, 0.4f) + 1, Mathf.PingPong(Time.time / 4, 0.4f) + 1);
            }
        }
    }

    IEnumerator PostAnimate()
    {
        while (!gameObject.transform.localScale.Equals(new Vector3(1, 1, 1)))
        {
            yield return new WaitForSeconds(0.01f);
            StopCoroutine(Animate());
            Debug.Log("Post Animate " + gameObject.name);
            if (gameObject != null)
            {
                gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
