/*
 * Runs a step-by-step tutorial over a scene's UI and sprites, driven by a list of step records set
 * in the inspector. The current step number is static and 1-based, so step N reads
 * ObjectsSteps[N-1], and it is saved to PlayerPrefs so it survives scene loads and restarts. Awake
 * registers the canvas buttons and loads the saved step. Start skips forward to the first enabled
 * step and builds its frame: a text panel, a moving pointer and button locks, after possibly
 * requesting the step's scene. Update animates the pointer and the target's scale, and
 * ActionComplited tears the frame down, advances the step and builds the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds both the inspector configuration and the live tutorial state; the static fields are shared
/// by every instance and by the static save and load methods.
/// </summary>
public class TutorialConstructor : MonoBehaviour
{
    /// <summary>
    /// One registered button; Active and Interactable mirror the last state set through the helper
    /// methods below.
    /// </summary>
    [System.Serializable]
    public struct ObjectStruct
    {
        public GameObject TutorialObject;
        public bool Active;
        public bool Interactable;
        public int Sibling;
    }

    /// <summary>
    /// Chooses which sprite the pointer gets; only Arrow is also rotated to face the chosen side.
    /// </summary>
    public enum PointerType
    {
        Arrow,
        Hand
    }
    /// <summary>
    /// Side of the target the pointer sits on and moves away from while bobbing.
    /// </summary>
    public enum Sides
    {
        Up,
        Down,
        Left,
        Right,
    }
    /// <summary>
    /// Configuration of one tutorial step; the step number N used everywhere maps to the list entry
    /// at N-1.
    /// </summary>
    [System.Serializable]
    public struct StepStruct
    {
        /// <summary>
        /// Target of the step: it is raised above the panel, left as the only interactable button,
        /// used to place the pointer and scaled when HaveScale is set.
        /// </summary>
        public GameObject PointerObject;
        /// <summary>
        /// Key passed to Localizator.GetTextValue for the panel text.
        /// </summary>
        public string TextMark;
        
        /// <summary>
        /// Scene the step belongs to; unless NotLoadSaveSceneSetting is set, this scene is loaded
        /// when it is not the active one.
        /// </summary>
        [Header("Screen Name")]
        public string Screen;

        /// <summary>
        /// Parent the panel prefab is instantiated under; all layout fields apply to a
        /// RectTransform panel, while a Renderer panel uses only PanelPlacement, PanelSize and
        /// LayerSorting.
        /// </summary>
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        /// <summary>
        /// Panel sibling index and canvas sorting order; the target gets each value plus one so it
        /// is ordered after the panel.
        /// </summary>
        public int SiblingIndex;
        public int LayerSorting;
        public bool HavePanel;
        /// <summary>
        /// When set, TextPlacement moves the child named Text: as anchored position on UI panels,
        /// as world position on sprite panels.
        /// </summary>
        public bool OverrideTextPosition;
        public Vector2 TextPlacement;

        /// <summary>
        /// Parent for the pointer prefab; it is activated if inactive before the pointer is built.
        /// </summary>
        [Header("Pointer")]
        public GameObject ParentForPointer;
        public PointerType Pointer;
        public Sides Side;
        /// <summary>
        /// When false the pointer copies the target's anchors, which needs the target to have a
        /// RectTransform.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        /// <summary>
        /// Offset is the gap between target edge and pointer edge, Amplitude the distance the
        /// pointer travels outward, and Speed the fraction of that travel per second, shared with
        /// the scale pulse.
        /// </summary>
        public float Offset;
        public float Amplitude;
        public float Speed;
        public bool HavePointer;

        /// <summary>
        /// The target's scale oscillates between ScaleStart and ScaleEnd, the same value on x and
        /// y.
        /// </summary>
        [Header("Scale")]
        public float ScaleStart;
        public float ScaleEnd;
        public bool HaveScale;

        /// <summary>
        /// Set to keep the current scene instead of loading Screen.
        /// </summary>
        [Header("Load Save Scene")]
        public bool NotLoadSaveSceneSetting;

        /// <summary>
        /// Start skips steps without EnableStep when resuming; LastStep stops ActionComplited from
        /// building a frame when this step is reached.
        /// </summary>
        [Header("Step Enabled")]
        public bool EnableStep;
        public bool LastStep;
    }
    /// <summary>
    /// Root searched in Awake for buttons and search windows, inactive children included.
    /// </summary>
    [SerializeField]
    private GameObject Canvas;
    /// <summary>
    /// Every button that the interactable helpers may lock or unlock.
    /// </summary>
    public List<ObjectStruct> Objects = new List<ObjectStruct>();
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();
    /// <summary>
    /// Current 1-based step, restored from PlayerPrefs in Awake; no frame is shown while it is at
    /// or past ObjectsSteps.Count.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// Replaced by ObjectsSteps.Count in Start, so 17 only holds until the first Start runs.
    /// </summary>
    public static int LastStep = 17;
    /// <summary>
    /// Scene of the current step, saved together with Step by SaveStep.
    /// </summary>
    public static string Screen = "Camp";
    // Старые переменные
    public static int StartStep = 1; // С какого шага включен
    public static int EndStep = 1; // По какой шаг включен
    /// <summary>
    /// Highest enabled step number below ObjectsSteps.Count, computed in Start.
    /// </summary>
    public static int LastEnabled;

    [SerializeField]
    private GameObject TutorialPanelPrefab; // Префаб TutorialPanel
    [SerializeField]
    private GameObject TutorialPointerPrefab; // Префаб TutorialPointer
    [SerializeField]
    private Sprite Arrow; // Спрайт стрелочки
    [SerializeField]
    private Sprite Hand; // Спрайт руки
    /// <summary>
    /// Objects of the current frame; both are null between steps, which InstantiateTutorialFrame
    /// needs before it builds new ones.
    /// </summary>
    private GameObject _InstantiatedPanel;
    private GameObject _InstantiatedPointer;
    /// <summary>
    /// Ends of the pointer's bob path, in the same space as the pointer's anchoredPosition or
    /// localPosition.
    /// </summary>
    private Vector2 StartPoint;
    private Vector2 EndPoint;
    /// <summary>
    /// Interpolation factors in 0..1 for the pointer and the target scale; the direction flags tell
    /// whether each is rising.
    /// </summary>
    private float lerp, scale;
    /// <summary>
    /// Target's sibling index and sorting order before a panel step raised them, restored in
    /// DestroyTutorialFrame.
    /// </summary>
    private int OriginalObjectSibling;
    private int OriginalObjectSortLayer;
    private bool lerpDirection, scaleDirection, notInstantNext;
    private int PointerObjectSibling;

    /// <summary>
    /// Buttons must be registered before any step can lock them, and the saved step must be loaded
    /// before Start reads Step.
    /// </summary>
    void Awake()
    {
        InitTutorialObjects();
        LoadStep();
    }

    void Start()
    {
        LastStep = ObjectsSteps.Count;

        // SetActive(false) disables the object but the rest of Start still runs; the later check
        // returns before any frame is built.
        if (Step >= ObjectsSteps.Count)
        {
            gameObject.SetActive(false);
        }

        Debug.Log("StepOnStart " + Step);

        // Moves Step to the first enabled step at or after it, below Count. Example: Count 5, Step
        // 2, EnableStep flags T,F,F,T,T for entries 0 to 4: entries 1 and 2 are off, entry 3 is
        // on, so Step becomes 4. If no step in range is enabled, Step keeps its loaded value.
        for (int i = Step; i < ObjectsSteps.Count; i++)
        {
            if (ObjectsSteps[i-1].EnableStep)
            {
                Step = i;
                LastEnabled = i;
                break;
            }
        }

        // Same numbering; with the example flags this visits steps 1 to 4 and leaves LastEnabled
        // at 4.
        for (int i = 1; i < ObjectsSteps.Count; i++)
            if (ObjectsSteps[i - 1].EnableStep)
                LastEnabled = i;
        // Returns without a frame when the loaded step is already at or past the end.
        if (Step >= ObjectsSteps.Count)
            return;

        InstantiateTutorialFrame(Step);
    }

    void Update()
    {
        if (Step >= ObjectsSteps.Count)
            return;

        // Only HavePointer steps move the pointer and only HaveScale steps pulse the target; the
        // guard above keeps Step-1 inside the list.
        if (ObjectsSteps[Step - 1].HavePointer)
        {
            AnimateMove();
        }
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            AnimateObjectScale();
        }

    }

    /// <summary>
    /// Called with the number of the step the player just finished; any other number, including a
    /// repeat after the step advanced, does nothing. The frame is destroyed before Step++ because
    /// DestroyTutorialFrame reads the entry of the finishing step.
    /// </summary>
    public void ActionComplited(int StepIndex)
    {
        if (StepIndex == Step)
        {
            DestroyTutorialFrame();

            Step++;
            // Past the end, or on a step flagged LastStep, nothing new is built, but the new
            // number is still stored.
            if (Step < ObjectsSteps.Count)
            {
                if (!ObjectsSteps[Step - 1].LastStep)
                    InstantiateTutorialFrame(Step);
            }

            // Only the number is stored here; the screen name is written by SaveStep.
            PlayerPrefs.SetInt("TutorialConstructor.Step", Step);
            Debug.Log("To " + Step);
        }
    }

    /// <summary>
    /// Activates every ancestor of the object up to the scene root, so a target inside closed
    /// windows can show; the object's own active flag is left as it is.
    /// </summary>
    public void FindParent(GameObject childObject)
    {
        if (childObject != null)
        {
            for (Transform tr = childObject.transform; tr.parent != null; tr = tr.parent)
            {
                tr.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds one step's frame in order: scene, visibility, locks, panel, then pointer. The
    /// parameter hides the static Step; the shown callers pass the same value.
    /// </summary>
    private void InstantiateTutorialFrame(int Step)
    {
        // Screen is set before the scene check so SaveStep records this step's scene.
        Screen = ObjectsSteps[Step-1].Screen;

        if (!ObjectsSteps[Step-1].NotLoadSaveSceneSetting)
        {
            // SceneManager.LoadScene does not stop this method; the frame below is still built in
            // the current scene, and the sceneLoaded handler reactivates this object after the
            // load.
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
                SceneManager.LoadScene(Screen);
        }

        FindParent(ObjectsSteps[Step-1].PointerObject);
        
        if (ObjectsSteps[Step-1].ParentForPointer != null)
            if (!ObjectsSteps[Step-1].ParentForPointer.activeSelf)
                ObjectsSteps[Step-1].ParentForPointer.SetActive(true);
        // The target's Animator is disabled while AnimateObjectScale drives its scale and
        // re-enabled in DestroyTutorialFrame.
        if (ObjectsSteps[Step-1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = false;
        }

        // Steps without a target unlock every registered button.
        if (ObjectsSteps[Step-1].PointerObject == null)
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }
        // Если есть в панели
        if (ObjectsSteps[Step-1].HavePanel)
        {
            // A panel is built only when none exists, so a step reached without
            // DestroyTutorialFrame keeps the old one.
            if (_InstantiatedPanel == null)
            {
                _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step-1].ParentForPanel.transform);
                // UI panel: placed by anchors, pivot and anchored position, with PanelSize used as
                // local scale.
                if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
                {
                    _InstantiatedPanel.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step-1].SiblingIndex);
                    if (_InstantiatedPanel.GetComponent<Canvas>() != null)
                        _InstantiatedPanel.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step-1].LayerSorting;
                    _InstantiatedPanel.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step-1].PanelAnchorMin;
                    _InstantiatedPanel.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step-1].PanelAnchorMax;
                    _InstantiatedPanel.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step-1].PanelPlacement;
                    _InstantiatedPanel.GetComponent<RectTransform>().pivot = ObjectsSteps[Step-1].PanelPivot;
                    _InstantiatedPanel.GetComponent<RectTransform>().localScale = ObjectsSteps[Step-1].PanelSize;
                    // The panel prefab needs a child named Text carrying a UI Text component.
                    _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step-1].TextMark);
                    // The target is lifted to the panel's sibling index plus one and its sorting
                    // order to LayerSorting plus one, so it stays visible above the panel; the old
                    // values are kept for DestroyTutorialFrame. Example: SiblingIndex 3 and
                    // LayerSorting 10 give the target index 4 and order 11.
                    if (ObjectsSteps[Step-1].PointerObject != null && ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>() != null)
                    {
                        OriginalObjectSibling = ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().GetSiblingIndex();
                        ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step-1].SiblingIndex + 1);
                        if (ObjectsSteps[Step-1].PointerObject.GetComponent<Canvas>() != null)
                        {
                            OriginalObjectSortLayer = ObjectsSteps[Step-1].PointerObject.GetComponent<Canvas>().sortingOrder;
                            ObjectsSteps[Step-1].PointerObject.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step-1].LayerSorting + 1;
                        }
                    }
                    else if (ObjectsSteps[Step-1].PointerObject != null && ObjectsSteps[Step-1].PointerObject.GetComponent<SpriteRenderer>() != null)
                    {
                        OriginalObjectSortLayer = ObjectsSteps[Step-1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                        ObjectsSteps[Step-1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = ObjectsSteps[Step-1].LayerSorting + 1;
                    }
                    if (ObjectsSteps[Step-1].OverrideTextPosition)
                        _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step-1].TextPlacement;
                }
                else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
                {
                    _InstantiatedPanel.GetComponent<Renderer>().sortingOrder = ObjectsSteps[Step-1].LayerSorting;
                    _InstantiatedPanel.transform.localPosition = ObjectsSteps[Step-1].PanelPlacement;
                    _InstantiatedPanel.transform.localScale = ObjectsSteps[Step-1].PanelSize;

                    if (_InstantiatedPanel.transform.Find("Text").GetComponent<Text>() != null)
                        _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step-1].TextMark);
                    else if (_InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>() != null)
                        _InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>().text = Localizator.GetTextValue(ObjectsSteps[Step-1].TextMark);

                    if (ObjectsSteps[Step-1].OverrideTextPosition)
                        _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step-1].TextPlacement;
                }
            }
        }

        // Если есть указатель
        if (ObjectsSteps[Step-1].HavePointer)
        {
            // The pointer needs ParentForPointer and PointerObject set; its anchors and position
            // start from the target and are then moved to StartPoint below.
            if (_InstantiatedPointer == null)
            {
                Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step-1].ParentForPointer + " ");
                _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step-1].ParentForPointer.transform);
                if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
                {
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step-1].OverrideAnchored
                        ? ObjectsSteps[Step-1].PointerAnchorMin
                        : ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().anchorMin;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step-1].OverrideAnchored
                        ? ObjectsSteps[Step-1].PointerAnchorMax
                        : ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().anchorMax;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition =
                        ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
                }
                else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
                {
                    _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step-1].PointerObject.transform.localPosition;
                }
                Debug.Log("Step fail" + Step + ObjectsSteps[Step-1].Pointer);
                // Hand keeps the prefab's rotation; Arrow is rotated per side below.
                switch (ObjectsSteps[Step-1].Pointer)
                {
                    case PointerType.Arrow:
                        if (_InstantiatedPointer.GetComponent<Image>() != null)
                            _InstantiatedPointer.GetComponent<Image>().sprite = Arrow;
                        else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                            _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Arrow;
                        break;
                    case PointerType.Hand:
                        if (_InstantiatedPointer.GetComponent<Image>() != null)
                            _InstantiatedPointer.GetComponent<Image>().sprite = Hand;
                        else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                            _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Hand;
                        break;
                }

                // For a target without a RectTransform, the branch below uses the bounds of the
                // target's SpriteRenderer and of the pointer's SpriteRenderer, so both need one.
                RectTransform _TutorialObjectRect = ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>();
                Transform _TutorialObjectTrans = ObjectsSteps[Step-1].PointerObject.transform;
                SpriteRenderer _TutorialObjectRender = ObjectsSteps[Step-1].PointerObject.GetComponent<SpriteRenderer>();
                // StartPoint is the target centre pushed out by half the target size, half the
                // pointer size and Offset along the chosen side; EndPoint lies Amplitude further
                // out. Example for Up: target y 100, height 80, pointer height 40 and Offset 10
                // give StartPoint y 100+40+20+10 = 170, and Amplitude 30 gives EndPoint y 200.
                switch (ObjectsSteps[Step-1].Side)
                {
                    case Sides.Up:
                        if (_TutorialObjectRect != null)
                        {
                            StartPoint = new Vector2(_TutorialObjectRect.anchoredPosition.x,
                                _TutorialObjectRect.anchoredPosition.y + _TutorialObjectRect.sizeDelta.y / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 + ObjectsSteps[Step-1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step-1].Amplitude);
                            // Arrow rotation per side: Right 0, Up -270 (the same as a quarter
                            // turn counter-clockwise), Left 180, Down -90.
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_TutorialObjectTrans != null)
                        {
                            StartPoint = new Vector2(_TutorialObjectTrans.localPosition.x,
                                _TutorialObjectTrans.localPosition.y + _TutorialObjectRender.bounds.size.y / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 + ObjectsSteps[Step-1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step-1].Amplitude);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        // Resetting lerp starts the bob at StartPoint.
                        lerp = 0;
                        break;
                    case Sides.Down:
                        if (_TutorialObjectRect != null)
                        {
                            StartPoint = new Vector2(_TutorialObjectRect.anchoredPosition.x,
                                _TutorialObjectRect.anchoredPosition.y - _TutorialObjectRect.sizeDelta.y / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 - ObjectsSteps[Step-1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step-1].Amplitude);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_TutorialObjectTrans != null)
                        {
                            StartPoint = new Vector2(_TutorialObjectTrans.localPosition.x,
                                _TutorialObjectTrans.localPosition.y - _TutorialObjectRender.bounds.size.y / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 - ObjectsSteps[Step-1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step-1].Amplitude);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -90);
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                    case Sides.Left:
                        if (_TutorialObjectRect != null)
                        {
                            StartPoint = new Vector2(
                                _TutorialObjectRect.anchoredPosition.x - _TutorialObjectRect.sizeDelta.x / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 - ObjectsSteps[Step-1].Offset,
                                _TutorialObjectRect.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step-1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_TutorialObjectTrans != null)
                        {
                            StartPoint = new Vector2(
                                _TutorialObjectTrans.localPosition.x - _TutorialObjectRender.bounds.size.x / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 - ObjectsSteps[Step-1].Offset,
                                _TutorialObjectTrans.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step-1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 180);
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                    case Sides.Right:
                        if (_TutorialObjectRect != null)
                        {
                            StartPoint = new Vector2(
                                _TutorialObjectRect.anchoredPosition.x + _TutorialObjectRect.sizeDelta.x / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 + ObjectsSteps[Step-1].Offset,
                                _TutorialObjectRect.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step-1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_TutorialObjectTrans != null)
                        {
                            StartPoint = new Vector2(
                                _TutorialObjectTrans.localPosition.x + _TutorialObjectRender.bounds.size.x / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 + ObjectsSteps[Step-1].Offset,
                                _TutorialObjectTrans.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step-1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step-1].Pointer == PointerType.Arrow) _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 0);
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                }
                // With the default exceptive flag this makes the target the only interactable
                // registered button; it runs only for steps that have a pointer.
                SetInteractableState(ObjectsSteps[Step-1].PointerObject, true);
            }
        }
    }

    /// <summary>
    /// Ping-pongs lerp between 0 and 1 at Speed per second and places the pointer between
    /// StartPoint and EndPoint. With Speed 2 one sweep takes half a second and a full
    /// back-and-forth one second.
    /// </summary>
    private void AnimateMove()
    {
        // Clamping and flipping happen before the increment, so lerp may pass an end by one
        // frame's step; Vector2.Lerp clamps its factor to 0..1 anyway.
        if (lerp >= 1)
        {
            lerp = 1;
            lerpDirection = false;
        }
        if (lerp <= 0)
        {
            lerp = 0;
            lerpDirection = true;
        }
        if (lerpDirection)
            lerp += Time.deltaTime * ObjectsSteps[Step-1].Speed;
        else
            lerp -= Time.deltaTime * ObjectsSteps[Step-1].Speed;
        if (_InstantiatedPointer != null)
        {
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            else if ((_InstantiatedPointer.transform) != null)
                _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
        }
    }

    /// <summary>
    /// Same ping-pong as AnimateMove, applied to the target's scale. Example: ScaleStart 1,
    /// ScaleEnd 1.2 and scale 0.5 give 1.1 on x and y.
    /// </summary>
    private void AnimateObjectScale()
    {
        if (scale >= 1)
        {
            scale = 1;
            scaleDirection = false;
        }
        if (scale <= 0)
        {
            scale = 0;
            scaleDirection = true;
        }
        if (scaleDirection)
            scale += Time.deltaTime * ObjectsSteps[Step-1].Speed;
        else
            scale -= Time.deltaTime * ObjectsSteps[Step-1].Speed;

        Vector2 StartScale = new Vector2(ObjectsSteps[Step-1].ScaleStart, ObjectsSteps[Step-1].ScaleStart);
        Vector2 EndScale = new Vector2(ObjectsSteps[Step-1].ScaleEnd, ObjectsSteps[Step-1].ScaleEnd);

        if (ObjectsSteps[Step-1].PointerObject != null)
        {
            // The Vector2 result is widened to a Vector3 whose z is 0.
            if (ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>() != null)
                ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.Lerp(StartScale, EndScale, scale);
            else if ((ObjectsSteps[Step-1].PointerObject.transform) != null)
                ObjectsSteps[Step-1].PointerObject.transform.localScale = Vector2.Lerp(StartScale, EndScale, scale);
        }
    }

    /// <summary>
    /// Undoes what InstantiateTutorialFrame changed for the step at Step, so it must run before
    /// Step changes.
    /// </summary>
    private void DestroyTutorialFrame()
    {
        if (ObjectsSteps[Step-1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = true;
        }
        // Sibling index and sorting order were only changed on panel steps, so they are only
        // restored then, from the values saved when the frame was built.
        if (ObjectsSteps[Step-1].PointerObject != null && ObjectsSteps[Step-1].HavePanel)
        {
            if (ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>() != null)
            {
                ObjectsSteps[Step-1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(OriginalObjectSibling);
                if (ObjectsSteps[Step-1].PointerObject.GetComponent<Canvas>() != null)
                    ObjectsSteps[Step-1].PointerObject.GetComponent<Canvas>().sortingOrder = OriginalObjectSortLayer;
            }
            else if (ObjectsSteps[Step-1].PointerObject.GetComponent<SpriteRenderer>() != null)
                ObjectsSteps[Step-1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = OriginalObjectSortLayer;
        }
        // The fields are cleared so the next InstantiateTutorialFrame builds fresh objects.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);
        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    /// <summary>
    /// Registers every Button under Canvas, inactive ones included, with both flags true; the flags
    /// are not read from the buttons. Every SearchWindow object under Canvas is then deactivated.
    /// </summary>
    private void InitTutorialObjects()
    {
        Button[] allButtons = Canvas.GetComponentsInChildren<Button>(true);
        foreach (Button b in allButtons)
        {
            ObjectStruct os = new ObjectStruct();
            os.TutorialObject = b.gameObject;
            os.Active = true;
            os.Interactable = true;
            Objects.Add(os);
        }

        SearchWindow[] allSearchWindows = Canvas.GetComponentsInChildren<SearchWindow>(true);
        foreach (SearchWindow sw in allSearchWindows)
        {
            sw.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the given registered object active or inactive; with exceptive, every other registered
    /// object gets the opposite. Each entry is copied, changed and written back because
    /// ObjectStruct is a struct and the List indexer returns a copy. An object not in the list
    /// changes nothing unless exceptive is set.
    /// </summary>
    private void SetActiveState(GameObject Object, bool active, bool exceptive = false)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].TutorialObject.Equals(Object))
            {
                ObjectStruct os = Objects[i];
                os.TutorialObject.SetActive(active);
                os.Active = active;
                Objects[i] = os;
                continue;
            }
            else if (exceptive)
            {
                ObjectStruct os = Objects[i];
                os.TutorialObject.SetActive(!active);
                os.Active = !active;
                Objects[i] = os;
                continue;
            }
        }
    }

    /// <summary>
    /// Same pattern for Button.interactable, but exceptive defaults to true, so by default all
    /// other registered buttons get the opposite value. Entries without a Button only have their
    /// flag changed.
    /// </summary>
    private void SetInteractableState(GameObject Object, bool interactable, bool exceptive = true)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].TutorialObject.Equals(Object))
            {
                ObjectStruct os = Objects[i];
                if (os.TutorialObject.GetComponent<Button>() != null)
                    os.TutorialObject.GetComponent<Button>().interactable = interactable;
                os.Interactable = interactable;
                Objects[i] = os;
                continue;
            }
            else if (exceptive)
            {
                ObjectStruct os = Objects[i];
                if (os.TutorialObject.GetComponent<Button>() != null)
                    os.TutorialObject.GetComponent<Button>().interactable = !interactable;
                os.Interactable = !interactable;
                Objects[i] = os;
                continue;
            }
        }
    }

    /// <summary>
    /// Shows or hides every registered object and records the flag.
    /// </summary>
    private void SetActiveForAllObjects(bool active)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            ObjectStruct os = Objects[i];
            os.TutorialObject.SetActive(active);
            os.Active = active;
            Objects[i] = os;
        }
    }

    /// <summary>
    /// Sets interactable on every registered button and records the flag for every entry.
    /// </summary>
    private void SetInteractableForAllObjects(bool interactable)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            ObjectStruct os = Objects[i];
            if (os.TutorialObject.GetComponent<Button>() != null)
                os.TutorialObject.GetComponent<Button>().interactable = interactable;
            os.Interactable = interactable;
            Objects[i] = os;
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one handler registered and stops calls
    /// to a disabled component.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Reactivates this object after a scene load, including one requested by
    /// InstantiateTutorialFrame; it only runs while the component is enabled, because OnDisable
    /// removes it.
    /// </summary>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Static, so other code can save without an instance; the keys match LoadStep.
    /// </summary>
    public static void SaveStep()
    {
        PlayerPrefs.SetInt("TutorialConstructor.Step", Step);
        PlayerPrefs.SetString("TutorialConstructor.Screen", Screen);
    }
    /// <summary>
    /// Falls back to step 1 and the Camp scene when nothing was saved.
    /// </summary>
    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialConstructor.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructor.Screen", "Camp");
    }

    public static TutorialConstructor instance;
    // Сохранение шага туториала при сворачивании игры или её закрытии
    private void OnApplicationQuit()
    {
        // Stores step and screen so the next launch resumes at this step.
        SaveStep();
    }
    private void OnApplicationPause(bool pause)
    {
        // Saves when the application is paused, not when it resumes.
        if (pause)
            SaveStep();
    }
    private void OnDestroy()
    {
        // Also saves whenever this object is destroyed.
        SaveStep();
    }
}
