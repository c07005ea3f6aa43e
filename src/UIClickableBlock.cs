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

    // The player picks this resource as the end panel's reward: the panel learns its Type, and this
    // block's ground shows Active while the other choices show Inactive.
    public void Down()
    {
        UIEndPanel panel = FindObjectOfType<UIEndPanel>();
        if (panel != null)
            panel.type = Type;
        foreach (UIClickableBlock block in FindObjectsOfType<UIClickableBlock>())
            if (block.Ground != null)
                block.Ground.GetComponent<Image>().sprite = block == this ? Active : Inactive;
    }
}
