/*
 * Runs a step-by-step tutorial over a scene's UI or sprite objects. The current step is a static,
 * 1-based index into ObjectsSteps and is saved in PlayerPrefs. Awake restores the saved step.
 * Start moves forward to the first enabled step and builds that step's frame. A frame can switch
 * scenes, raise the target above a text panel, and place an arrow or hand pointer beside the
 * target. Update animates the pointer back and forth and can pulse the target's scale. When
 * ActionComplited is called with the current index, the frame is torn down, the step advances, the
 * next frame is built and the step is saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TutorialConstructorBasics : MonoBehaviour
{
    /// <summary>
    /// Root searched (inactive children included) by InitTutorialObjects for buttons and
    /// SearchWindow components.
    /// </summary>
    [SerializeField] private GameObject Canvas;
    /// <summary>
    /// After Start, the highest step index below ObjectsSteps.Count whose EnableStep is set.
    /// </summary>
    public static int LastEnabled;

    /// <summary>
    /// 1-based index of the current step and shared by every instance; ObjectsSteps[Step - 1] is
    /// the active entry, and frames are built only while Step &lt; ObjectsSteps.Count.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// Overwritten with ObjectsSteps.Count in Start, so the initial value holds only until then.
    /// </summary>
    public static int LastStep = 17;

    /// <summary>
    /// Instantiated once per step that has a panel; both the UI and the renderer branch look up a
    /// child named "Text" on it.
    /// </summary>
    [SerializeField] private GameObject TutorialPanelPrefab;
    [SerializeField] private GameObject TutorialPointerPrefab;
    [SerializeField] private Sprite Arrow;
    [SerializeField] private Sprite Hand;

    /// <summary>
    /// At most one panel and one pointer exist at a time; DestroyTutorialFrame nulls both so the
    /// null guards in InstantiateTutorialFrame let the next step create new ones.
    /// </summary>
    private GameObject _InstantiatedPanel;
    private GameObject _InstantiatedPointer;

    /// <summary>
    /// Filled in Awake with one entry per Button found under Canvas.
    /// </summary>
    public List<ObjectStruct> Objects = new List<ObjectStruct>();

    /// <summary>
    /// Scene name of the current step, copied from the step in InstantiateTutorialFrame and saved
    /// alongside Step.
    /// </summary>
    public static string Screen = "Camp";

    /// <summary>
    /// Ends of the pointer's back-and-forth path, in the same space as the pointer's
    /// anchoredPosition (UI) or localPosition (sprites).
    /// </summary>
    Vector2 StartPoint;
    Vector2 EndPoint;
    /// <summary>
    /// Animation phase from 0 to 1 for the pointer move, reset to 0 each time a pointer is placed.
    /// </summary>
    float lerp;
    float scale;

    /// <summary>
    /// Target's sibling index and sort order captured before the panel raises it, written back in
    /// DestroyTutorialFrame.
    /// </summary>
    int OriginalObjectSibling;
    int OriginalObjectSortLayer;

    /// <summary>
    /// True while the matching phase is rising and false while it is falling; flipped at 0 and 1.
    /// </summary>
    bool lerpDirection;
    bool scaleDirection;
    bool notInstantNext;

    int PointerObjectSibling;

    public static TutorialConstructor instance;

    public static int StartStep = 1;
    public static int EndStep = 1;

    /// <summary>
    /// Per-button record built by InitTutorialObjects with Active and Interactable set to true.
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
    /// Step definitions, indexed as ObjectsSteps[Step - 1], so step 1 is element 0.
    /// </summary>
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();

    /// <summary>
    /// Chooses which sprite, Arrow or Hand, goes on the pointer; only Arrow is rotated to match the
    /// side.
    /// </summary>
    public enum PointerType
    {
        Arrow,
        Hand
    }
    /// <summary>
    /// Side of the target on which the pointer sits and toward which it moves away.
    /// </summary>
    public enum Sides { Up, Down, Left, Right }

    /// <summary>
    /// Inspector description of one tutorial step: scene, text panel, pointer placement, scale
    /// pulse and flow flags.
    /// </summary>
    [System.Serializable]
    public struct StepStruct
    {
        public GameObject PointerObject;
        /// <summary>
        /// Key passed to Localizator.GetTextValue for the panel text.
        /// </summary>
        public string TextMark;
        [Header("Screen Name")]
        public string Screen;
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        /// <summary>
        /// Used as anchoredPosition (z dropped) for a UI panel and as localPosition for a renderer
        /// panel; PanelSize becomes localScale in both cases.
        /// </summary>
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        /// <summary>
        /// Panel sibling index; a UI target is moved to SiblingIndex + 1 so it draws just after the
        /// panel.
        /// </summary>
        public int SiblingIndex;
        /// <summary>
        /// Panel sort order; the target's Canvas or SpriteRenderer gets LayerSorting + 1 so it
        /// shows above the panel.
        /// </summary>
        public int LayerSorting;
        public bool HavePanel;
        public bool OverrideTextPosition;
        public Vector2 TextPlacement;

        [Header("Pointer")]
        public GameObject ParentForPointer;
        public PointerType Pointer;
        public Sides Side;
        /// <summary>
        /// When false, the pointer copies the target's anchors, so the offsets computed from the
        /// target's anchoredPosition land in the same space.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        /// <summary>
        /// Gap added beyond the touching edges of target and pointer; Amplitude is how far further
        /// the pointer travels.
        /// </summary>
        public float Offset;
        public float Amplitude;
        /// <summary>
        /// Phase units per second shared by the move and scale animations; with Speed 2 one sweep
        /// takes 0.5 s and a round trip 1 s.
        /// </summary>
        public float Speed;
        public bool HavePointer;
        [Header("Scale")]
        public float ScaleStart;
        public float ScaleEnd;
        public bool HaveScale;
        [Header("Load Save Scene")]
        public bool NotLoadSaveSceneSetting;
        [Header("Step Enabled")]
        public bool EnableStep;
        /// <summary>
        /// Reaching a step with this flag logs the progress analytics event and stops
        /// ActionComplited from building its frame.
        /// </summary>
        public bool LastStep;
    }

    /// <summary>
    /// Shows the tutorial only when the entry at Tasks.CurrentMission in Tasks.CurrentMissionsList
    /// has the name "Tasks.Name.1"; it never hides it.
    /// </summary>
    public void AppearPoint()
    {
        if (Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.1"))
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Buttons are collected first, then the saved step is loaded, and the object hides itself if
    /// that step is already past the range that gets frames.
    /// </summary>
    private void Awake()
    {
        InitTutorialObjects();
        LoadStep();
        if (Step >= ObjectsSteps.Count)
        {
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        // Example: with 17 entries, LastStep becomes 17 and only steps 1 to 16 can show a frame.
        LastStep = ObjectsSteps.Count;
        if(Step >= ObjectsSteps.Count)
        {
            gameObject.SetActive(false);
        }
        Debug.Log("StepOnStart " + Step);

        // Scans from the saved step through the last entry and stops at the first with EnableStep.
        // The loop condition tests Step rather than i, but Step changes only at the break, so i <=
        // Count is the effective bound. If none is enabled, Step stays unchanged.
        for (int i = Step; Step < ObjectsSteps.Count && i <= ObjectsSteps.Count; i++)
        {
            if(ObjectsSteps[i - 1].EnableStep)
            {
                Step = i;
                LastEnabled = i;
                break;
            }
        }

        // Recomputes LastEnabled over entries 1 to Count - 1, leaving the highest enabled index.
        for (int i = 1; i < ObjectsSteps.Count; i++)
        {
            if (ObjectsSteps[i - 1].EnableStep)
            {
                LastEnabled = i;
            }
        }

        if (Step < ObjectsSteps.Count)
        {
            InstantiateTutorialFrame(Step);
        }
    }

    private void Update()
    {
        // Animates only while a frame can exist; both animations read the current step's flags
        // each frame.
        if (Step < ObjectsSteps.Count)
        {
            if (ObjectsSteps[Step - 1].HavePointer)
            {
                AnimateMove();
            }
            if (ObjectsSteps[Step - 1].HaveScale)
            {
                AnimateObjectScale();
            }
        }
    }

    /// <summary>
    /// Advances only when this object is active and the caller reports the current step, so
    /// repeated or stale calls do nothing. The frame is destroyed before Step changes because
    /// DestroyTutorialFrame reads ObjectsSteps[Step - 1].
    /// </summary>
    public void ActionComplited(int StepIndex)
    {
        if (gameObject.activeSelf && StepIndex == Step)
        {
            DestroyTutorialFrame();
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Туториал", "Основы", "Шаг" + StepIndex + "Пройден");
            Step += 1;
            // Step is at most Count here: for example, with 17 entries, step 16 becomes 17, reads
            // element 16, and the range check below then skips building a frame.
            if (ObjectsSteps[Step - 1].LastStep)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков завершили:", "Тутор на поход в заросли");
            }
            if (Step < ObjectsSteps.Count)
            {
                if (!ObjectsSteps[Step - 1].LastStep)
                {
                    InstantiateTutorialFrame(Step);
                }
            }

            // Only Step is written here; SaveStep, called on pause, quit and destroy, also stores
            // Screen.
            PlayerPrefs.SetInt("TutorialConstructorBasics.Step", Step);
            Debug.Log("To " + Step);
        }
    }

    /// <summary>
    /// Walks from the given object up to the scene root and activates every ancestor, not the
    /// object itself, so a target inside hidden parents becomes visible; null is ignored.
    /// </summary>
    public void FindParent(GameObject childObject)
    {
        if (childObject != null)
        {
            Transform parent = childObject.transform;
            while (parent.parent != null)
            {
                parent.parent.gameObject.SetActive(true);
                parent = parent.parent.transform;
            }
        }
    }

    /// <summary>
    /// Builds the frame for the given 1-based step. In order, it switches scenes, makes the target
    /// reachable, gives the target its own sorting, adds the panel and then the pointer. The
    /// parameter hides the static Step, but callers always pass Step.
    /// </summary>
    void InstantiateTutorialFrame(int Step)
    {
        Debug.Log("Inst step " + Step);
        Screen = ObjectsSteps[Step - 1].Screen;
        // SceneManager.LoadScene completes on a later frame, and the sceneLoaded handler
        // reactivates this object while it is subscribed.
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
            {
                SceneManager.LoadScene(Screen);
            }
        }
        FindParent(ObjectsSteps[Step - 1].PointerObject);

        if (ObjectsSteps[Step - 1].ParentForPointer != null)
        {
            if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf)
            {
                ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);
            }
        }

        // A running Animator would overwrite the localScale that AnimateObjectScale writes, so it
        // is disabled for the step and re-enabled in DestroyTutorialFrame.
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = false;
                }
            }
        }

        // A target without its own Canvas gets one with overrideSorting and order 1 so it can draw
        // above the rest of the UI. A GraphicRaycaster is added so the nested Canvas still
        // receives clicks. ComponentsAdded records that these were added here, so teardown removes
        // only them.
        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() == null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>() == null)
                {
                    ObjectsSteps[Step - 1].PointerObject.AddComponent<Canvas>();
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().overrideSorting = true;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = 1;
                    ObjectsSteps[Step - 1].PointerObject.AddComponent<GraphicRaycaster>();
                    ComponentsAdded = true;
                }
            }
        }

        if(ObjectsSteps[Step - 1].PointerObject == null)
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }

        // ParentForPanel must be set when HavePanel is set, since the panel is parented to it.
        if (ObjectsSteps[Step - 1].HavePanel && _InstantiatedPanel == null)
        {
            _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);

            if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
            {

                _InstantiatedPanel.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex);
                if (_InstantiatedPanel.GetComponent<Canvas>() != null)
                {
                    _InstantiatedPanel.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;
                }
                _InstantiatedPanel.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].PanelAnchorMin;
                _InstantiatedPanel.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].PanelAnchorMax;
                _InstantiatedPanel.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PanelPlacement;
                _InstantiatedPanel.GetComponent<RectTransform>().pivot = ObjectsSteps[Step - 1].PanelPivot;
                _InstantiatedPanel.GetComponent<RectTransform>().localScale = ObjectsSteps[Step - 1].PanelSize;
                _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
                // Raises a UI target just above the panel in both sibling order and Canvas sort
                // order, storing the old values for DestroyTutorialFrame to restore.
                if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    OriginalObjectSibling = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().GetSiblingIndex();
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex + 1);
                    if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() != null)
                    {
                        OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder;
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1;
                    }
                }
                else if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>() != null)
                {
                    // A sprite target is raised by sort order only; its sibling index is left as
                    // it is.
                    OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1;
                }

                // For a UI panel the override sets the text's anchoredPosition; the renderer
                // branch below sets its world position instead.
                if (ObjectsSteps[Step - 1].OverrideTextPosition)
                {
                    _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
                }
            }
            else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
            {
                // World-space panel: sort order, local position and scale are set directly, and
                // the text goes to a Text or, failing that, a TextMesh on the "Text" child.
                _InstantiatedPanel.GetComponent<Renderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;
                _InstantiatedPanel.transform.localPosition = ObjectsSteps[Step - 1].PanelPlacement;
                _InstantiatedPanel.transform.localScale = ObjectsSteps[Step - 1].PanelSize;
                if (_InstantiatedPanel.transform.Find("Text").GetComponent<Text>() != null)
                {
                    _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
                }
                else if (_InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>() != null)
                {
                    _InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
                }

                if (ObjectsSteps[Step - 1].OverrideTextPosition)
                {
                    _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                }
            }
        }

        // PointerObject and ParentForPointer must both be set when HavePointer is set, since both
        // are dereferenced without checks below.
        if (ObjectsSteps[Step - 1].HavePointer && _InstantiatedPointer == null)
        {
            Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");
            _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                // The pointer starts at the target's own anchoredPosition (UI) or localPosition
                // (sprite), and the side offsets below are added to it.
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = (ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = (ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
            }
            else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
            {
                _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
            }

            Debug.Log("Step fail" + Step + ObjectsSteps[Step - 1].Pointer);

            // The same sprite is assigned whether the pointer carries an Image or a
            // SpriteRenderer.
            switch (ObjectsSteps[Step - 1].Pointer)
            {
                case PointerType.Arrow:
                    if (_InstantiatedPointer.GetComponent<Image>() != null)
                    {
                        _InstantiatedPointer.GetComponent<Image>().sprite = Arrow;
                    }
                    else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                    {
                        _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Arrow;
                    }

                    break;
                case PointerType.Hand:
                    if (_InstantiatedPointer.GetComponent<Image>() != null)
                    {
                        _InstantiatedPointer.GetComponent<Image>().sprite = Hand;
                    }
                    else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                    {
                        _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Hand;
                    }
                    break;
            }

            RectTransform rt = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
            Transform tr = ObjectsSteps[Step - 1].PointerObject.transform;
            SpriteRenderer sr = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();

            // StartPoint touches the chosen edge: target centre plus half the target size, plus
            // half the pointer size, plus Offset along one axis. EndPoint lies Amplitude further
            // out. The UI branch needs a RectTransform on both target and pointer, and the sprite
            // branch needs a SpriteRenderer on both.
            switch (ObjectsSteps[Step - 1].Side)
            {
                case Sides.Up:
                    if (rt != null)
                    {
                        // Example for Up: target y 50, height 80, pointer height 40 and Offset 10
                        // give y = 50 + 40 + 20 + 10 = 120, and Amplitude 15 gives EndPoint y =
                        // 135.
                        StartPoint = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + rt.sizeDelta.y / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 + ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            // Arrow z-rotations by side: Up -270, Down -90, Left 180, Right 0
                            // degrees; a hand pointer keeps the prefab rotation.
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, -270f);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (sr != null)
                    {
                        StartPoint = new Vector2(tr.localPosition.x, tr.localPosition.y + sr.bounds.size.y / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 + ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0f, 0f, -270f);
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    // Restarting the phase at 0 makes the next AnimateMove begin at StartPoint and
                    // move outward.
                    lerp = 0f;
                    break;
                case Sides.Down:
                    if (rt != null)
                    {

                        StartPoint = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - rt.sizeDelta.y / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 - ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, -90f);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (sr != null)
                    {
                        StartPoint = new Vector2(tr.localPosition.x, tr.localPosition.y - sr.bounds.size.y / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 - ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }

                    lerp = 0f;
                    break;
                case Sides.Left:
                    if (rt != null)
                    {
                        StartPoint = new Vector2(rt.anchoredPosition.x - rt.sizeDelta.x / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 - ObjectsSteps[Step - 1].Offset, rt.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, 180f);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (sr != null)
                    {
                        StartPoint = new Vector2(tr.localPosition.x - sr.bounds.size.x / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 - ObjectsSteps[Step - 1].Offset, tr.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    lerp = 0f;
                    break;
                case Sides.Right:
                    if (rt != null)
                    {
                        StartPoint = new Vector2(rt.anchoredPosition.x + rt.sizeDelta.x / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 + ObjectsSteps[Step - 1].Offset, rt.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, 0f);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (sr != null)
                    {
                        StartPoint = new Vector2(tr.localPosition.x + sr.bounds.size.x / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 + ObjectsSteps[Step - 1].Offset, tr.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    lerp = 0f;
                    break;
            }
            SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true, true);
        }
    }

    /// <summary>
    /// Ping-pongs lerp between 0 and 1 at Speed per second and places the pointer between
    /// StartPoint and EndPoint. The phase is clamped and its direction flipped before the step is
    /// added, so lerp can pass 0 or 1 for one frame.
    /// </summary>
    void AnimateMove()
    {
        if (lerp >= 1.0)
        {
            lerp = 1f;
            lerpDirection = false;
        }
        if (lerp <= 0.0)
        {
            lerp = 0f;
            lerpDirection = true;
        }
        if (lerpDirection)//прибавляем
        {
            lerp += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            lerp -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        if (_InstantiatedPointer != null)
        {
            // Vector2.Lerp clamps its t to 0..1, so an overshooting phase still leaves the pointer
            // at StartPoint or EndPoint.
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            { _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp); }
            else if (_InstantiatedPointer.transform != null)
            { _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp); }

        }
    }
    /// <summary>
    /// Same ping-pong as AnimateMove on its own phase, scale, which is not reset between steps,
    /// pulsing the target between ScaleStart and ScaleEnd at the step's Speed.
    /// </summary>
    void AnimateObjectScale()
    {
        if (scale >= 1.0)
        {
            scale = 1f;
            scaleDirection = false;
        }
        if (scale <= 0.0)
        {
            scale = 0f;
            scaleDirection = true;
        }
        if (scaleDirection)//прибавляем
        {
            scale += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            scale -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }

        // Example: ScaleStart 1, ScaleEnd 1.2 and phase 0.5 give a scale of 1.1 on x and y.
        Vector2 scaleFromTo = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart);
        Vector2 scaleToFrom = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);

        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            { ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.Lerp(scaleFromTo, scaleToFrom, scale); }
            else if (ObjectsSteps[Step - 1].PointerObject.transform != null)
            { ObjectsSteps[Step - 1].PointerObject.transform.localScale = Vector2.Lerp(scaleFromTo, scaleToFrom, scale); }

        }
    }

    /// <summary>
    /// Static, so it is shared by every instance; set when InstantiateTutorialFrame added a Canvas
    /// and GraphicRaycaster to the target, and cleared here once they are removed.
    /// </summary>
    static bool ComponentsAdded;

    /// <summary>
    /// Undoes InstantiateTutorialFrame for ObjectsSteps[Step - 1], so it must run before Step is
    /// advanced.
    /// </summary>
    void DestroyTutorialFrame()
    {
        if (ComponentsAdded)
        {
            // The GraphicRaycaster is removed before the Canvas because GraphicRaycaster requires
            // a Canvas on the same object, and DestroyImmediate removes it at once.
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>())
            {
                DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>());
            }

            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>())
            {
                DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>());
            }
            ComponentsAdded = false;
        }
        // Gives control of the target's scale back to its Animator.
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = true;
                }
            }
        }
        // Restores the sibling index and sort order captured in InstantiateTutorialFrame's panel
        // branch.
        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(OriginalObjectSibling);
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = OriginalObjectSortLayer;
                }
            }
            else if (ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = OriginalObjectSortLayer;
            }
        }

        // The references are nulled so the next frame's null checks create a new panel and
        // pointer.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);
        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    /// <summary>
    /// Records every Button under Canvas, including inactive ones, and deactivates every
    /// SearchWindow object found there.
    /// </summary>
    void InitTutorialObjects()
    {
        Button[] allButtons = Canvas.GetComponentsInChildren<Button>(true);
        foreach (Button b in allButtons)
        {
            ObjectStruct TutorialObject = new ObjectStruct();

            TutorialObject.TutorialObject = b.gameObject;
            TutorialObject.Active = true;
            TutorialObject.Interactable = true;
            Objects.Add(TutorialObject);
        }

        SearchWindow[] searchWindowArray = Canvas.GetComponentsInChildren<SearchWindow>(true);
        foreach (SearchWindow searchWindow in searchWindowArray)
        {
            searchWindow.gameObject.SetActive(false);
        }
    }

    void SetActiveState(GameObject Object, bool active, bool exceptive = false)
    {
    }

    void SetInteractableState(GameObject Object, bool interactable, bool exceptive = true)
    {
    }

    void SetActiveForAllObjects(bool active)
    {
    }

    void SetInteractableForAllObjects(bool interactable)
    {
    }

    /// <summary>
    /// The sceneLoaded handler is attached only while this component is enabled, so it runs only
    /// while the object is active.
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
    /// Reactivates the tutorial after any scene load, including ones started by
    /// InstantiateTutorialFrame.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores both the step and the screen name under PlayerPrefs keys that LoadStep reads back.
    /// </summary>
    public static void SaveStep()
    {
        PlayerPrefs.SetInt("TutorialConstructorBasics.Step", Step);
        PlayerPrefs.SetString("TutorialConstructorBasics.Screen", Screen);
    }

    /// <summary>
    /// Defaults to step 1 and the "Camp" screen when nothing has been saved.
    /// </summary>
    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialConstructorBasics.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructorBasics.Screen", "Camp");

    }

    /// <summary>
    /// Saved on quit, when the app is paused (not when it resumes) and when this object is
    /// destroyed, so progress survives scene changes and shutdown.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveStep();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveStep();
        }
    }

    private void OnDestroy()
    {
        SaveStep();
    }
}
