/*
 * Setters for a resource bar: each writes a sprite, a text or a fill fraction into a UI component
 * fetched with GetComponent on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBar : MonoBehaviour {
    public GameObject Picture;
    public GameObject TextMaximum;
    public GameObject Bar;
    public GameObject TextCurrent;

    public void SetPicture(Sprite sprt)
    {
        Picture.GetComponent<Image>().sprite = sprt;
    }
    public void SetTextMaximum(string str)
    {
        TextMaximum.GetComponent<Text>().text = str;
    }
    public void SetBar(float amount)
    {
        Bar.GetComponent<Image>().fillAmount = amount;
    }
    public void SetTextCurrent(string str)
    {
        TextCurrent.GetComponent<Text>().text = str;
    }

}
