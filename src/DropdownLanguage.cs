/*
 * Chooses the UI language at startup and keeps it in step with a dropdown. Awake picks an initial
 * value from a saved preference or from the device language. Update then passes the dropdown's
 * index to Localizator every frame, so a dropdown index and a Localizator.Language integer value
 * are treated as the same thing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownLanguage : MonoBehaviour
{
	public Dropdown dropdown;
    void Awake()
    {
		// -1 means no language has been saved yet. Only then is the device language checked, and
		// any language not listed below falls back to English.
		if (PlayerPrefs.GetInt("ActiveLanguage", -1) == -1)
		{
			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				Localizator.activeLanguage = Localizator.Language.Russian;
			}
			else if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				Localizator.activeLanguage = Localizator.Language.Spanish;
			}
			else if (Application.systemLanguage == SystemLanguage.Portuguese)
			{
				Localizator.activeLanguage = Localizator.Language.Portuguese;
			}
			else if (Application.systemLanguage == SystemLanguage.German)
			{
				Localizator.activeLanguage = Localizator.Language.German;
			}
			else if (Application.systemLanguage == SystemLanguage.Polish)
			{
				Localizator.activeLanguage = Localizator.Language.Polish;
			}
			else if (Application.systemLanguage == SystemLanguage.French)
			{
				Localizator.activeLanguage = Localizator.Language.French;
			}
			else
			{
				Localizator.activeLanguage = Localizator.Language.English;
			}
		}
		// A saved index takes priority. Otherwise the dropdown shows the language just chosen, so
		// a Spanish device with nothing saved gets (int)Language.Spanish.
		dropdown.value = PlayerPrefs.GetInt("ActiveLanguage", (int)Localizator.activeLanguage);
	}

    // Update is called once per frame
    public void Update()
    {
		// This runs every frame, whether or not the selection has changed.
		if(dropdown!=null)
        Localizator.ChangeLanguage(dropdown.value);
        
    }
}
