// Stand-in for UnityEngine.UI: Graphic, Image, Text, Button, Toggle, Slider, Dropdown, ScrollRect, CanvasScaler,
// GraphicRaycaster and GridLayoutGroup. They keep the state the scripts set and read and call their
// listeners; nothing is drawn. A test presses a button with onClick.Invoke().
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        float fill = 1f;
    }

    public class Text : Graphic
    {
        string text_ = "";
        public virtual string text { get => text_; set => text_ = value ?? ""; }
        /// <summary>The height the text asks for: one line of the default 14-point font a line.</summary>
        public float preferredHeight => text.Split('\n').Length * 14f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
    public class Slider : Selectable
    {
        float v;
        public float maxValue { get; set; } = 1f;
        public float value { get => v; set => v = Mathf.Clamp(value, 0f, maxValue); }
    }
    public class Dropdown : Selectable
    {
        public int value { get; set; }
    }
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }
    public class CanvasScaler : UIBehaviour
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScreenMatchMode screenMatchMode { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }
    public class GraphicRaycaster : UIBehaviour { }
    public class GridLayoutGroup : UIBehaviour { }
}
