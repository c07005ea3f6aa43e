/*
 * On awake, fills the attached Text with the localized string for key, uppercased when the flag is
 * set; setKey replaces the text later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyLocalizedText : MonoBehaviour
{
    public string key;
    public bool uppper;

    private void Awake()
    {
        if (!key.Equals(string.Empty))
        {
            var text = PrivacyLocalizator.GetTextValue(key);

            if (uppper)
                text = text.ToUpper();

            if (GetComponent<Text>() != null)
                GetComponent<Text>().text = text;
        }
    }

    public void setKey(string key)
    {
        // No uppercasing here, and the key argument is not stored in the field.
        GetComponent<Text>().text = PrivacyLocalizator.GetTextValue(key);
    }
}
