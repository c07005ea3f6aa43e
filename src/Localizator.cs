/*
 * Chooses the active language from the device's system language at startup, with English as the
 * fallback, and lets a choice saved in PlayerPrefs override it. Text lookups read a nested
 * dictionary, first by language and then by key, and return an empty string when either lookup
 * fails. ChangeLanguage saves the chosen index so that the next Init restores it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static partial class Localizator
{
    public static Language activeLanguage;
    static Dictionary<Language, Dictionary<string, string>> _localizedTexts;
    public static void Init()
    {
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            activeLanguage = Language.Russian;
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            activeLanguage = Language.Spanish;
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            activeLanguage = Language.Portuguese;
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            activeLanguage = Language.German;
        }
        else if (Application.systemLanguage == SystemLanguage.Polish)
        {
            activeLanguage = Language.Polish;
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            activeLanguage = Language.French;
        }
        else
        {
            activeLanguage = Language.English;
        }
        // The default of -1 means nothing has been saved, so only a stored choice replaces the
        // system-language pick.
        if(PlayerPrefs.GetInt("ActiveLanguage", -1) != -1)
        activeLanguage = ((Language)(PlayerPrefs.GetInt("ActiveLanguage", -1)));
    }
    public static string GetTextValue(string key)
    {
        string result = string.Empty;
        // A missing language or key throws. The exception is logged and the empty string is
        // returned instead.
        try
        {
            result = _localizedTexts[activeLanguage][key];
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace.ToString());
        }
            return result;
    }

    public static string GetTextValueForLanguage(string key, Language lang)
    {
        string result = string.Empty;
        try
        {
            result = _localizedTexts[lang][key];
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace.ToString());
        }
        return result;
    }

    public static void ChangeLanguage(int index)
    {
        if((int)activeLanguage >= Enum.GetNames(typeof(Language)).Length)
        {
            activeLanguage = Language.English;
        }
        activeLanguage = ((Language)(index));
        // This is the same key Init reads, so this choice wins over the system language on the
        // next start.
        PlayerPrefs.SetInt("ActiveLanguage", (int)activeLanguage);
    }
	
}
