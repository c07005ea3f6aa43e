/*
 * Sizes a content rect to fit a text block plus a checks panel, recomputing on every enable or
 * when CallResize is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextComponentResize : MonoBehaviour
{

    [SerializeField] private RectTransform ChecksPanel;
    [SerializeField] private Text TextComponent;
    [SerializeField] private RectTransform Content;

    float coeff = 1f;

    private void OnEnable()
    {
        CallResize();
    }

    public void CallResize()
    {
        if (TextComponent != null && ChecksPanel != null)
        {
            // Example: text preferred height 800 and panel height 200 give content height 1000 at
            // y -500; the text then sits at y 100.
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, TextComponent.preferredHeight + ChecksPanel.sizeDelta.y);
            Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, -(TextComponent.preferredHeight + ChecksPanel.sizeDelta.y) / 2f);

            TextComponent.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(TextComponent.gameObject.GetComponent<RectTransform>().anchoredPosition.x, ChecksPanel.sizeDelta.y / 2f);
        }
    }
}
