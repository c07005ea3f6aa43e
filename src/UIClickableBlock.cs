using UnityEngine;
using UnityEngine.UI;

public class UIClickableBlock : MonoBehaviour {

    [SerializeField] private Sprite Active;
    [SerializeField] private Sprite Inactive;
    public GameObject Ground;
    public GameObject Image;
    public GameObject Text;
    public int Type;
    public void SetImage(Sprite sprt)
    {
        Image.GetComponent<Image>().sprite = sprt;
    }
    public void SetText(string txt)
    {
        Text.GetComponent<Text>().text = txt;
    }

    public void Down()
    {
        
    }
}
