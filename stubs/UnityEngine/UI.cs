// Stand-in for UnityEngine.UI: Graphic, Image, Text, RawImage, Button, Toggle, Slider, Dropdown, ScrollRect,
// InputField, CanvasScaler, GraphicRaycaster and the layout components. They keep the state the scripts
// set and read and call their listeners; nothing is drawn. A test presses a button with onClick.Invoke().
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public Canvas canvas => GetComponentInParent<Canvas>();
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => color = target;
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetNativeSize() { }
    }
    public abstract class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => overrideSprite_ ?? sprite; set => overrideSprite_ = value; }
        Sprite overrideSprite_;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        float fill = 1f;
        public bool preserveAspect { get; set; }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
    }
    public class RawImage : MaskableGraphic { public Texture texture { get; set; } public Rect uvRect { get; set; } }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public class Text : MaskableGraphic
    {
        string text_ = "";
        public virtual string text { get => text_; set => text_ = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public UnityEngine.FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
        public int resizeTextMinSize { get; set; } = 10;
        public bool supportRichText { get; set; } = true;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public bool alignByGeometry { get; set; }
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => (text.Split('\n').Length) * fontSize * lineSpacing;
        public TextGenerator cachedTextGenerator => new TextGenerator(this);
    }
    public class TextGenerator
    {
        readonly Text t;
        internal TextGenerator(Text t) { this.t = t; }
        public int lineCount => t.text.Split('\n').Length;
        public int characterCount => t.text.Length;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.gray, colorMultiplier = 1f, fadeDuration = 0.1f };
    }
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Transition transition { get; set; } = Transition.ColorTint;
        public bool IsInteractable() => interactable;
        public virtual void Select() { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        protected virtual void Awake() { if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); }
    }
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>A click as the EventSystem delivers it: onClick runs only while the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) onClick.Invoke(); }
    }
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public ToggleGroup group { get; set; }
    }
    public class ToggleGroup : UIBehaviour { public bool allowSwitchOff { get; set; } }
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float v;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public float value
        {
            get => v;
            set
            {
                float n = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) n = Mathf.Round(n);
                if (n == v) return;
                v = n; onValueChanged.Invoke(n);
            }
        }
        public float normalizedValue { get => maxValue == minValue ? 0f : (v - minValue) / (maxValue - minValue); set => this.value = minValue + (maxValue - minValue) * value; }
    }
    public class Scrollbar : Selectable { public float value { get; set; } public float size { get; set; } }
    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text { get; set; } public Sprite image { get; set; } public OptionData() { } public OptionData(string text) { this.text = text; } }
        [Serializable] public class OptionDataList { public List<OptionData> options { get; set; } = new List<OptionData>(); }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }
        public Image captionImage { get; set; }
        int v;
        public int value { get => v; set { if (v == value) return; v = value; RefreshShownValue(); onValueChanged.Invoke(value); } }
        public void SetValueWithoutNotify(int input) { v = input; RefreshShownValue(); }
        public void RefreshShownValue() { if (captionText != null && v >= 0 && v < options.Count) captionText.text = options[v].text; }
        public void AddOptions(List<string> opts) { foreach (var o in opts) options.Add(new OptionData(o)); }
        public void AddOptions(List<OptionData> opts) => options.AddRange(opts);
        public void ClearOptions() { options.Clear(); v = 0; }
    }
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string t = "";
        public string text { get => t; set { t = value ?? ""; onValueChanged.Invoke(t); } }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public int characterLimit { get; set; }
    }
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public void StopMovement() => velocity = Vector2.zero;
    }
    public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public class RectMask2D : UIBehaviour { }
    public class Shadow : UIBehaviour { public Color effectColor { get; set; } public Vector2 effectDistance { get; set; } }
    public class Outline : Shadow { }
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }
    public class GraphicRaycaster : UIBehaviour { public bool ignoreReversedGraphics { get; set; } = true; }
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class LayoutElement : UIBehaviour { public float preferredWidth { get; set; } public float preferredHeight { get; set; } public bool ignoreLayout { get; set; } }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }
    public class AspectRatioFitter : UIBehaviour { public float aspectRatio { get; set; } = 1f; }
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
