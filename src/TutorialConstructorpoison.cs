/*
 * Runs a step-by-step tutorial over an existing UI, where each ObjectsSteps entry describes one
 * step and the static 1-based Step selects entry Step - 1. Awake records every Button under Canvas
 * and restores Step and the scene name from PlayerPrefs. Start moves ahead to the first enabled
 * step and builds its frame: a text panel and/or a bouncing pointer beside a target object, with
 * the other recorded buttons locked. Update animates the pointer and the target's scale. Outside
 * code calls ActionComplited with the finished step's number to tear down the frame, advance Step,
 * build the next frame and save progress. Step and Screen are static, so they outlive this
 * instance and scene loads, and they are also saved on quit, on pause and on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// A step is only shown while Step &lt; ObjectsSteps.Count. With 18 entries, steps 1 to 17 can
/// appear, and reaching Step 18 ends the tutorial without showing entry 18.
/// </summary>
public class TutorialConstructorPoison : MonoBehaviour
{
    /// <summary>
    /// Root searched by InitTutorialObjects for the buttons the tutorial locks and unlocks; it must
    /// be assigned before Awake runs.
    /// </summary>
    [SerializeField] private GameObject Canvas;
    /// <summary>
    /// Current 1-based step number, so entry Step - 1 of ObjectsSteps is the active one. Because it
    /// is static, every instance shares it and it keeps its value across scene loads.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// Highest step number below ObjectsSteps.Count whose entry has EnableStep set, computed in
    /// Start; it keeps its old value if no step is enabled.
    /// </summary>
    public static int LastEnabled;
    /// <summary>
    /// Overwritten with ObjectsSteps.Count in Start, so the initializer only holds until then.
    /// </summary>
    public static int LastStep = 17;
    /// <summary>
    /// Scene name of the current step; InstantiateTutorialFrame sets it and SaveStep/LoadStep
    /// persist it.
    /// </summary>
    public static string Screen = "Camp";
    [SerializeField] private GameObject TutorialPanelPrefab;
    [SerializeField] private GameObject TutorialPointerPrefab;
    /// <summary>
    /// Sprites put on the pointer for PointerType.Arrow and PointerType.Hand.
    /// </summary>
    [SerializeField] private Sprite Arrow, Hand;
    /// <summary>
    /// Entry for one Button's GameObject in Objects, where Active and Interactable mirror the last
    /// state this class set. List elements are values, so callers copy an entry out, change it and
    /// write it back.
    /// </summary>
    [System.Serializable]
    public struct ObjectStruct
    {
        public GameObject TutorialObject;
        public bool Active;
        public bool Interactable;
        public int Sibling;
    }
    public enum PointerType { Arrow, Hand };
    public enum Sides { Up, Down, Left, Right };
    /// <summary>
    /// Inspector-configured description of one step: what to highlight, which scene it belongs to,
    /// and how to place its text panel, pointer and scale pulse.
    /// </summary>
    [System.Serializable]
    public struct StepStruct
    {
        /// <summary>
        /// Target of the step: the pointer is placed beside it, it pulses when HaveScale is set,
        /// and it is the only recorded button left interactable. When it is null, every recorded
        /// button is made interactable instead.
        /// </summary>
        public GameObject PointerObject;
        /// <summary>
        /// Key passed to Localizator.GetTextValue to fill the panel's Text child.
        /// </summary>
        public string TextMark;
        /// <summary>
        /// Scene this step belongs to; it is loaded when it differs from the active scene, unless
        /// NotLoadSaveSceneSetting is set.
        /// </summary>
        [Header("Screen Name")]
        public string Screen;
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        /// <summary>
        /// Sibling index given to the panel; the target is moved to SiblingIndex + 1.
        /// </summary>
        public int SiblingIndex;
        /// <summary>
        /// Sorting order for the panel's Canvas or Renderer. A target with its own Canvas or
        /// SpriteRenderer gets LayerSorting + 1 so it draws above the panel.
        /// </summary>
        public int LayerSorting;
        public bool HavePanel;
        /// <summary>
        /// When set, TextPlacement moves the panel's Text child: as an anchored position for UI
        /// panels, and as a world position for Renderer panels.
        /// </summary>
        public bool OverrideTextPosition;
        public Vector2 TextPlacement;
        [Header("Pointer")]        
        public GameObject ParentForPointer;                   
        public PointerType Pointer;
        public Sides Side;
        /// <summary>
        /// When false, the pointer copies the target's anchors, so the target's anchoredPosition
        /// means the same place for both.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        /// <summary>
        /// Offset is the gap between the target's edge and the pointer, and Amplitude is the length
        /// of the bounce. Speed is the fraction of the bounce covered per second, and it also
        /// drives the scale pulse.
        /// </summary>
        public float Offset, Amplitude, Speed;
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
        /// When set, ActionComplited moves onto this step without building its frame.
        /// </summary>
        public bool LastStep;
    }
    /// <summary>
    /// Panel and pointer of the current step, null when none is shown; the null checks in
    /// InstantiateTutorialFrame rely on this to create new ones.
    /// </summary>
    private GameObject _InstantiatedPanel, _InstantiatedPointer;
    public List<ObjectStruct> Objects = new List<ObjectStruct>();
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();
    /// <summary>
    /// Ends of the pointer's bounce, in anchored or local coordinates depending on whether the
    /// pointer has a RectTransform.
    /// </summary>
    private Vector2 StartPoint, EndPoint;
    /// <summary>
    /// Interpolation factors in 0..1 for the pointer bounce and the scale pulse.
    /// </summary>
    private float lerp, scale;
    /// <summary>
    /// Target's sibling index before the panel raised it; DestroyTutorialFrame restores it together
    /// with the sorting order below.
    /// </summary>
    private int OriginalObjectSibling;
    private int OriginalObjectSortLayer;
    /// <summary>
    /// True while the matching factor is rising.
    /// </summary>
    private bool lerpDirection, scaleDirection;
    public static int StartStep = 1;
    public static int EndStep = 1;
    private bool notInstantNext;
    private int PointerObjectSibling;

    public static TutorialConstructor instance;

    // MonoBehaviour Methods
    private void Awake()
    {
        // Buttons are recorded before LoadStep restores progress, and both finish before Start
        // reads Step.
        InitTutorialObjects();
        LoadStep();
    }
    private void Start()
    {
        // Synced to the list size on every start.
        LastStep = ObjectsSteps.Count;
        // The tutorial is already finished, so the object is switched off. The rest of Start still
        // runs, but its Step < Count check stops it from building a frame.
        if (Step >= ObjectsSteps.Count)
        {
            gameObject.SetActive(false);
        }
        Debug.Log("StepOnStart " + Step);
        // Resume at the first enabled step from Step onwards. Example: with Step 3, entries 3 and
        // 4 disabled and entry 5 enabled, Step becomes 5. If no step up to Count - 1 is enabled,
        // Step stays as saved.
        for (int i = Step; i < ObjectsSteps.Count; i++)
        {
            if (ObjectsSteps[i - 1].EnableStep == true)
            {
                Step = i;
                LastEnabled = i;
                break;
            }
        }

        // Scans every showable step so that LastEnabled ends up as the highest enabled one.
        for (int i = 1; i < ObjectsSteps.Count; i++)
        {
            if (ObjectsSteps[i - 1].EnableStep == true)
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
        // Nothing animates once Step has moved past the last shown step.
        if (Step < ObjectsSteps.Count)
        {
            if (ObjectsSteps[Step - 1].HavePointer == true)
            {
                AnimateMove();
            }
            if (ObjectsSteps[Step - 1].HaveScale == true )
            {
                AnimateObjectScale();
            }
        }
    }

    //TutorialTools
    public void ActionComplited(int StepIndex)
    {
        // Calls for any other step number are ignored, so a repeated completion cannot advance
        // twice. Example: at Step 4, ActionComplited(4) tears down step 4 and builds step 5, and a
        // second ActionComplited(4) then does nothing.
        if (StepIndex == Step)
        {
            // Teardown must come before ++Step, because DestroyTutorialFrame reads the entry at
            // Step - 1 to undo that step's changes.
            DestroyTutorialFrame();

            ++Step;
            if (Step < ObjectsSteps.Count)
            {
                // A step flagged LastStep is entered but shows nothing.
                if (!ObjectsSteps[Step - 1].LastStep)
                {
                    InstantiateTutorialFrame(Step);
                }
            }
            // Only Step is written here; SaveStep writes Screen.
            PlayerPrefs.SetInt("TutorialConstructorPoison.Step", Step);
            Debug.Log("To " + Step);
        }
    }

    /// <summary>
    /// Activates every ancestor of childObject up to the root, but not childObject itself. A null
    /// argument does nothing.
    /// </summary>
    public void FindParent(GameObject childObject)
    {
        if (childObject != null)
        {
            Transform parentObject; //переменная, в которую будем сохранять
                                    //ссылку на родительский объект.

            //войдем в цикл
            for (parentObject = childObject.transform; parentObject.parent != null; parentObject = parentObject.parent.transform)
            {
                parentObject.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds the frame for the given step number. The parameter shadows the static Step, and both
    /// callers pass Step.
    /// </summary>
    private void InstantiateTutorialFrame(int Step)
    {
        // Changing scenes here lets a saved step reopen in its own scene; the sceneLoaded handler
        // reactivates this object after the load.
        Screen = ObjectsSteps[Step - 1].Screen;
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
            {
                SceneManager.LoadScene(Screen);
            }
        }

        // The target's ancestors are switched on so the highlighted object can appear even if a
        // parent was hidden.
        FindParent(ObjectsSteps[Step - 1].PointerObject);

        if (ObjectsSteps[Step - 1].ParentForPointer != null)
        {
            if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf)
            {
                ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);
            }
        }

        // Turning the Animator off stops it from driving the target while AnimateObjectScale
        // pulses its scale; DestroyTutorialFrame turns it back on.
        if (ObjectsSteps[Step - 1].HaveScale == true)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = false;
                }
            }
        }

        // A step with no target locks nothing, so every recorded button becomes interactable.
        if (ObjectsSteps[Step - 1].PointerObject == null)
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }

        if (ObjectsSteps[Step - 1].HavePanel)
        {
            // The null check stops a repeated call from stacking a second panel.
            if (_InstantiatedPanel == null)
            {
                // ParentForPanel must be set whenever HavePanel is.
                _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);
                // UI panels take this branch. A panel without a RectTransform but with a Renderer
                // is placed with its local transform further down.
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

                    // For this branch, the panel prefab needs a child named Text carrying a UI
                    // Text component.
                    _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);

                    if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                    {
                        // The original sibling index and sorting order are saved before the target
                        // is raised, so DestroyTutorialFrame can put them back. They hold one
                        // step's values at a time.
                        OriginalObjectSibling = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().GetSiblingIndex();
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex + 1);

                        if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() != null)
                        {
                            OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder;
                            
                            ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = (ObjectsSteps[Step - 1].LayerSorting + 1);
                        }
                    }
                    else if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>() != null)
                    {
                        // Sprite targets have no sibling index to change, so only their sorting
                        // order is raised.
                        OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                        
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = (ObjectsSteps[Step - 1].LayerSorting + 1);
                    }
                    if (ObjectsSteps[Step - 1].OverrideTextPosition)
                    {
                        _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
                    }
                }
                else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
                {
                    // Non-UI panel: sorting, local position and scale come from the same step
                    // fields, and anchors, pivot and sibling index are not used.
                    _InstantiatedPanel.GetComponent<Renderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;
                    _InstantiatedPanel.transform.localPosition = ObjectsSteps[Step - 1].PanelPlacement;
                    _InstantiatedPanel.transform.localScale = ObjectsSteps[Step - 1].PanelSize;

                    // The Text child may carry either a UI Text or a TextMesh.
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
                        // Here TextPlacement is a world position, unlike the anchored position
                        // used for UI panels.
                        _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                    }
                }
            }
        }
        if (ObjectsSteps[Step - 1].HavePointer)
        {
            if (_InstantiatedPointer == null)
            {
                Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " " );
                // Spawned under ParentForPointer. PointerObject must also be set, because the code
                // below reads its transform and components without a null check.
                _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);
                if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
                {
                    // Sharing the target's anchors, unless OverrideAnchored is set, lets the
                    // pointer reuse the target's anchoredPosition directly.
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMin =
                        (ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMax =
                        (ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
                }
                else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
                {
                    _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
                }
                Debug.Log("Step fail" + Step + ObjectsSteps[Step - 1].Pointer);
                // Picks the sprite for the pointer type, on an Image for UI pointers or on a
                // SpriteRenderer otherwise.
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
                // Temp is null for non-UI targets, which then take the Transform branch. That
                // branch needs SpriteRenderers on both the target (Temp3) and the pointer, because
                // it uses their bounds.
                RectTransform Temp = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
                Transform Temp2 = ObjectsSteps[Step - 1].PointerObject.transform;
                SpriteRenderer Temp3 = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();
                // Each side puts StartPoint just outside the target's edge: the target's centre,
                // plus half the target's size, plus half the pointer's size, plus Offset. EndPoint
                // lies a further Amplitude away from the target. Example for Up: a target at y 100
                // with height 80, a pointer of height 40 and Offset 10 give StartPoint y = 100 +
                // 40 + 20 + 10 = 170, and Amplitude 30 gives EndPoint y = 200.
                switch (ObjectsSteps[Step - 1].Side)
                {
                    case Sides.Up:
                        if (Temp != null)
                        {
                            StartPoint = new Vector2(Temp.anchoredPosition.x, Temp.anchoredPosition.y + (Temp.sizeDelta.y / 2) + (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2) + ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

                            // Only arrows are rotated: by -270, -90, 180 or 0 degrees for Up,
                            // Down, Left or Right. Hand sprites keep their prefab rotation.
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (Temp2 != null)
                        {
                            // The sprite branch measures sizes from renderer bounds instead of
                            // sizeDelta.
                            StartPoint = new Vector2(Temp2.localPosition.x, Temp2.localPosition.y + (Temp3.bounds.size.y / 2) + (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2) + ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        // Restarts the bounce from StartPoint for the new step.
                        lerp = 0f;
                        break;

                    case Sides.Down:
                        if (Temp != null)
                        {
                            StartPoint = new Vector2(Temp.anchoredPosition.x, Temp.anchoredPosition.y - (Temp.sizeDelta.y / 2) - (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2) - ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (Temp2 != null)
                        {
                            StartPoint = new Vector2(Temp2.localPosition.x, Temp2.localPosition.y - (Temp3.bounds.size.y / 2) - (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2) - ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -90);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0f;
                        break;

                    case Sides.Left:
                        if (Temp != null)
                        {
                            StartPoint = new Vector2(Temp.anchoredPosition.x - (Temp.sizeDelta.x / 2) - (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2) - ObjectsSteps[Step - 1].Offset,
                                Temp.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (Temp2 != null)
                        {
                            StartPoint = new Vector2(Temp2.localPosition.x - (Temp3.bounds.size.x / 2) - (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2) - ObjectsSteps[Step - 1].Offset,
                                Temp2.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 180);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0f;
                        break;

                    case Sides.Right:
                        if (Temp != null)
                        {
                            StartPoint = new Vector2(Temp.anchoredPosition.x + (Temp.sizeDelta.x / 2) + (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2) + ObjectsSteps[Step - 1].Offset, 
                                Temp.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (Temp2 != null)
                        {
                            StartPoint = new Vector2(Temp2.localPosition.x + (Temp3.bounds.size.x / 2) + (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2) + ObjectsSteps[Step - 1].Offset,
                                Temp2.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 0);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0f;
                        break;
                }
                // Leaves only the target's button interactable and locks every other recorded
                // button; this runs only for steps with a pointer.
                SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true, true);
            }
        }
    }
    /// <summary>
    /// Ping-pongs lerp between 0 and 1 at Speed per second and moves the pointer along the line
    /// from StartPoint to EndPoint. At either end, lerp is clamped and its direction flipped before
    /// the frame's change is applied. Example: Speed 2 covers one direction in 0.5 s, so one bounce
    /// out and back takes 1 s.
    /// </summary>
    private void AnimateMove()
    {
        if (lerp >= 1f)
        {
            lerp = 1f;
            lerpDirection = false;
        }
        if (lerp <= 0f)
        {
            lerp = 0f;
            lerpDirection = true;
        }

        if (lerpDirection)
        {
            lerp += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            lerp -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }

        // The pointer is checked before moving because the current step may have no pointer.
        if (_InstantiatedPointer != null)
        {
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
            else if (_InstantiatedPointer.transform != null)
            {
                _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
        }
    }
    /// <summary>
    /// Same ping-pong as AnimateMove, applied to the target's own scale, with x and y moving
    /// together from ScaleStart to ScaleEnd. Example: ScaleStart 1, ScaleEnd 1.2 and scale 0.5 give
    /// 1.1. The factor is never reset, so a new step's pulse continues from where the previous one
    /// stopped.
    /// </summary>
    private void AnimateObjectScale()
    {
        if (scale >= 1f)
        {
            scale = 1f;
            scaleDirection = false;
        }
        if (scale <= 0f)
        {
            scale = 0f;
            scaleDirection = true;
        }

        if (scaleDirection)
        {
            scale += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            scale -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }

        Vector2 Start = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart);
        Vector2 End = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);

        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.Lerp(Start, End, scale);
            }
            else if (ObjectsSteps[Step - 1].PointerObject.transform != null)
            {
                ObjectsSteps[Step - 1].PointerObject.transform.localScale = Vector2.Lerp(Start, End, scale);
            }
        }
    }



    /// <summary>
    /// Undoes InstantiateTutorialFrame for the entry at Step - 1, so it must run before Step
    /// changes.
    /// </summary>
    private void DestroyTutorialFrame()
    {
        if (ObjectsSteps[Step - 1].HaveScale == true)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = true;
                }
            }
        }

        // Sibling index and sorting order were only changed inside the HavePanel branch, so they
        // are only restored under the same condition.
        if (ObjectsSteps[Step - 1].HavePanel && ObjectsSteps[Step - 1].PointerObject != null)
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

        // Destroying at once and clearing the fields lets the InstantiateTutorialFrame call that
        // follows in ActionComplited see null and create fresh objects.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);

        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    // Functional
    private void InitTutorialObjects()
    {
        // Adds every Button under Canvas, inactive ones included, to Objects as active and
        // interactable. The state methods below act only on objects listed in Objects.
        Button[] AllCanvasButtons;
        bool activeState = true;
        bool interactableState = true;

        AllCanvasButtons = Canvas.GetComponentsInChildren<Button>(true);

        foreach (Button item in AllCanvasButtons)
        {
            ObjectStruct obStruct = new ObjectStruct();
            obStruct.TutorialObject = item.gameObject;
            obStruct.Active = activeState;
            obStruct.Interactable = interactableState;
            Objects.Add(obStruct);
        }

        //Disable some UI objects. First disabling in editor could cause a reinitialization problems in tutorial, so we disable it in runtime manually.
        SearchWindow[] Canvasinput = Canvas.GetComponentsInChildren<SearchWindow>(true);
        foreach (SearchWindow item in Canvasinput)
        {
            item.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Shows or hides Object and, when exceptive is set, gives every other recorded object the
    /// opposite state. An Object not in the list changes nothing unless exceptive is set.
    /// </summary>
    private void SetActiveState(GameObject Object, bool active, bool exceptive = false)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].TutorialObject.Equals(Object))
            {
                ObjectStruct temp = Objects[i];
                temp.TutorialObject.SetActive(active);
                temp.Active = active;
                Objects[i] = temp;
            }
            else if (exceptive)
            {
                ObjectStruct temp = Objects[i];
                temp.TutorialObject.SetActive(!active);
                temp.Active = !active;
                Objects[i] = temp;
            }
        }
    }
    /// <summary>
    /// Same pattern for Button.interactable, with exceptive defaulting to true: the given object
    /// gets interactable, and every other recorded object gets the opposite. Objects without a
    /// Button only have their recorded flag updated.
    /// </summary>
    private void SetInteractableState(GameObject Object, bool interactable, bool exceptive = true)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].TutorialObject.Equals(Object))
            {
                ObjectStruct temp = Objects[i];
                if (temp.TutorialObject.GetComponent<Button>() != null)
                {
                    temp.TutorialObject.GetComponent<Button>().interactable = interactable;
                }
                temp.Interactable = interactable;
                Objects[i] = temp;
            }
            else if (exceptive)
            {
                ObjectStruct temp = Objects[i];
                if (temp.TutorialObject.GetComponent<Button>() != null)
                {
                    temp.TutorialObject.GetComponent<Button>().interactable = !interactable;
                }
                temp.Interactable = !interactable;
                Objects[i] = temp;
            }
        }
    }
    /// <summary>
    /// Shows or hides every recorded object and updates its Active flag.
    /// </summary>
    private void SetActiveForAllObjects(bool active)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            ObjectStruct temp = Objects[i];
            temp.TutorialObject.SetActive(active);
            temp.Active = active;
            Objects[i] = temp;
        }
    }
    /// <summary>
    /// Sets every recorded Button's interactable state and the matching Interactable flag.
    /// </summary>
    private void SetInteractableForAllObjects(bool interactable)
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            ObjectStruct temp = Objects[i];
            if (temp.TutorialObject.GetComponent<Button>() != null)
            {
                temp.TutorialObject.GetComponent<Button>().interactable = interactable;
            }
            temp.Interactable = interactable;
            Objects[i] = temp;
        }
    }


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops the handler from being added twice,
    /// and while this object is inactive it receives no sceneLoaded calls.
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
    /// Reactivates this object after each scene load.
    /// </summary>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        gameObject.SetActive(true);
    }

    // load/save
    public static void SaveStep()
    {
        // Writes both keys that LoadStep reads.
        PlayerPrefs.SetInt("TutorialConstructorPoison.Step", Step);
        PlayerPrefs.SetString("TutorialConstructorPoison.Screen", Screen);
    }
    public static void LoadStep()
    {
        // Defaults to step 1 in scene Camp when nothing has been saved.
        Step = PlayerPrefs.GetInt("TutorialConstructorPoison.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructorPoison.Screen", "Camp");
    }

    /// <summary>
    /// Progress is saved on quit, on a pause (but not on resume) and when this object is destroyed.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveStep();
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveStep();
        }
    }
    void OnDestroy()
    {
        SaveStep();
    }
}
