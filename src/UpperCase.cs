/*
 * Forces the attached Text to upper case when enabled and then every 0.01 seconds, so text
 * assigned later by other code is also converted. Unity stops the coroutine when the object is
 * disabled, and OnEnable starts a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UpperCase : MonoBehaviour
{
    Text TextComponent;
    bool AllUp;
    private void Start()
    {
    }

    private void OnEnable()
    {
        TextComponent = gameObject.GetComponent<Text>();
        if (TextComponent != null)
        {
                TextComponent.text = TextComponent.text.ToUpper();
            AllUp = true;
        }
        StartCoroutine(HandleText());
    }

    IEnumerator HandleText()
    {

        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            if (TextComponent != null)
            {
                TextComponent.text = TextComponent.text.ToUpper();
                AllUp = true;
            }

        }
    }

}
