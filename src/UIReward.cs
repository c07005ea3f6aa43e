/*
 * Setters for a reward entry: one puts a sprite into the Image component, the other sets the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReward : MonoBehaviour {
    public GameObject Image;
    public GameObject Text;

    public void SetImage(Sprite sprt)
    {
        Image.GetComponent<Image>().sprite = sprt;
    }
    public void SetText(string str)
    {
        Text.GetComponent<Text>().text = str;
    }

    void OnDestroy()
    {

    }
}
