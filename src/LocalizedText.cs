/*
 * Fills the Text or TextPic component on its object with Localizator.GetTextValue(key), once in
 * Awake and again every frame while the Start scene is active, so a changed lookup result there
 * shows without reloading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LocalizedText : MonoBehaviour {

    //Key for localization
    public string key;

    void Awake()
    {
        // An empty key leaves the component's own text untouched.
        if (!key.Equals(""))
        {
            if (GetComponent<UnityEngine.UI.Text>() != null)
                GetComponent<UnityEngine.UI.Text>().text = Localizator.GetTextValue(key);
            if (GetComponent<TextPic>() != null)
                GetComponent<TextPic>().text = Localizator.GetTextValue(key);
        }
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name.Equals("Start"))
        {
            if (!key.Equals(""))
            {
                if (GetComponent<UnityEngine.UI.Text>() != null)
                    GetComponent<UnityEngine.UI.Text>().text = Localizator.GetTextValue(key);
                if (GetComponent<TextPic>() != null)
                    GetComponent<TextPic>().text = Localizator.GetTextValue(key);
            }
        }
    }
    //Just for old calls
    public void setKey(string key)
    { 
        // Writes the text for the given key and stores it in the key field, so in the
        // Start scene Update keeps showing this key's text.
        this.key = key;
        GetComponent<UnityEngine.UI.Text>().text = Localizator.GetTextValue(key);
    }
}
