/*
 * Runs a step-by-step equipment tutorial: each Inspector-configured StepStruct describes a target
 * object, an optional localized text panel and an optional animated pointer, and the static Step
 * counter (1-based, kept in PlayerPrefs) picks which entry is shown. Start decides whether the
 * tutorial runs at all, moves to the first enabled step and builds its frame with
 * InstantiateTutorialFrame; Update then bobs the pointer and pulses the target's scale when the
 * step asks for it. Outside code reports progress through ActionComplited, which tears the frame
 * down with DestroyTutorialFrame before advancing Step and building the next one. The build and
 * teardown must stay paired, because the teardown restores the sibling order, sorting and
 * components that the build changed. The quit, pause and destroy hooks save progress and set a
 * flag that makes Awake destroy the tutorial on later loads.
 */
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static PersonResources;

/// <summary>
/// Holds the step list and the live panel and pointer for one step at a time. Step, Screen and
/// LastEnabled are static, so every instance and any other class read and write the same values.
/// </summary>
public class TutorialEquip : MonoBehaviour
{
    /// <summary>
    /// Filled by InitTutorialObjects with every Button under Canvas, each marked active and
    /// interactable.
    /// </summary>
    public List<ObjectStruct> Objects = new List<ObjectStruct>();
    /// <summary>
    /// Entry n-1 describes step n, because Step is 1-based. Start and ActionComplited only build a
    /// frame while Step &lt; ObjectsSteps.Count, so the final entry is never shown as a frame of
    /// its own.
    /// </summary>
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();
    /// <summary>
    /// Current 1-based step. LoadStep overwrites it from PlayerPrefs, and ActionComplited advances
    /// it by one.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// The value 17 only holds until Start replaces it with ObjectsSteps.Count.
    /// </summary>
    public static int LastStep = 17;
    /// <summary>
    /// Name of the scene the current step belongs to. It is taken from the step entry when a frame
    /// is built and saved by SaveStep.
    /// </summary>
    public static string Screen = "Camp";

    [SerializeField] private GameObject BuildingWindow;
    [SerializeField] private GameObject Canvas;

    public static int StartStep = 1;
    public static int EndStep = 1;
    /// <summary>
    /// Start sets this to the highest step number below ObjectsSteps.Count whose entry (number - 1)
    /// has EnableStep set.
    /// </summary>
    public static int LastEnabled;

    /// <summary>
    /// Per-button record built in InitTutorialObjects; that method never sets Sibling, so it stays
    /// 0.
    /// </summary>
    [Serializable]
    public struct ObjectStruct
    {
        public GameObject TutorialObject;
        public bool Active;
        public bool Interactable;
        public int Sibling;
    }

    /// <summary>
    /// Chooses the sprite put on the pointer. None keeps the pointer object but shows no sprite.
    /// </summary>
    public enum PointerType
    {
        Arrow,
        Hand,
        None
    }

    /// <summary>
    /// Side of the target where the pointer is placed. The pointer also bobs further out in that
    /// same direction.
    /// </summary>
    public enum Sides
    {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// One tutorial step as set up in the Inspector: what to highlight, where the text panel goes,
    /// how the pointer is placed and animated, and whether the step can be started at or ends the
    /// tutorial.
    /// </summary>
    [Serializable]
    public struct StepStruct
    {
        public GameObject PointerObject;
        public string TextMark;
        /// <summary>
        /// Scene that InstantiateTutorialFrame switches to, unless NotLoadSaveSceneSetting is set.
        /// </summary>
        [Header("Screen Name")]
        public string Screen;
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        public Vector3 PanelPlacement;
        /// <summary>
        /// Applied as the panel's localScale, not as a size.
        /// </summary>
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        /// <summary>
        /// Sibling index given to the panel. The target is moved to this index + 1 so it sits just
        /// above the panel.
        /// </summary>
        public int SiblingIndex;
        /// <summary>
        /// Sorting order given to the panel's Canvas or Renderer. The target gets this value + 1.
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
        /// When set, PointerAnchorMin and PointerAnchorMax replace the anchors copied from the
        /// target's RectTransform.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        /// <summary>
        /// Extra gap, in the target's local units, between the target's edge and the pointer's
        /// start position.
        /// </summary>
        public float Offset;
        /// <summary>
        /// Distance the pointer travels away from StartPoint at the far end of its bob.
        /// </summary>
        public float Amplitude;
        /// <summary>
        /// Rate per second of both the bob and the scale pulse; lerp and scale cover 0 to 1 in
        /// 1/Speed seconds.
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
        /// When the entry reached after an increment has this flag, ActionComplited logs the
        /// completion event and builds no new frame.
        /// </summary>
        public bool LastStep;
    }

    [SerializeField] private GameObject TutorialPanelPrefab;
    [SerializeField] private GameObject TutorialPointerPrefab;
    [SerializeField] private Sprite Arrow;
    [SerializeField] private Sprite Hand;

    /// <summary>
    /// Panel and pointer of the current step only. DestroyTutorialFrame clears both to null, so the
    /// "== null" checks in InstantiateTutorialFrame create fresh ones.
    /// </summary>
    private GameObject _InstantiatedPanel;
    private GameObject _InstantiatedPointer;

    /// <summary>
    /// Start and end of the pointer's bob, in the same space as the pointer's anchoredPosition (UI)
    /// or localPosition (world). Both are set per step from the target's position and size.
    /// </summary>
    private Vector2 StartPoint;
    private Vector2 EndPoint;
    /// <summary>
    /// Bob progress from 0 (StartPoint) to 1 (EndPoint). It is reset to 0 each time a pointer is
    /// placed.
    /// </summary>
    private float lerp;
    /// <summary>
    /// Scale pulse progress from 0 (ScaleStart) to 1 (ScaleEnd), driven the same way as lerp.
    /// </summary>
    private float scale;
    /// <summary>
    /// Target's sibling index and sorting order saved before the panel frame lifts it;
    /// DestroyTutorialFrame writes them back.
    /// </summary>
    private int OriginalObjectSibling;
    private int OriginalObjectSortLayer;

    /// <summary>
    /// True while the value climbs toward 1, false while it falls toward 0.
    /// </summary>
    private bool lerpDirection;
    private bool scaleDirection;
    private bool notInstantNext;
    
    private int PointerObjectSibling;

    public static TutorialConstructor instance;


    /// <summary>
    /// Once the FirstPointInstantiated.Equip flag is 1, the object is destroyed. Destroy is
    /// deferred by Unity, so the rest of Awake still runs in this frame.
    /// </summary>
    private void Awake()
    {
        if(PlayerPrefs.GetInt("FirstPointInstantiated.Equip", 0) == 1)
        {
            Destroy(gameObject);
        }
        // Must run before Start's step selection, because it hides every SearchWindow under
        // Canvas.
        InitTutorialObjects();
        LoadStep();
    }

    /// <summary>
    /// Deactivates the tutorial unless the current mission is the one named by
    /// Tasks.Names.Равное_оружие and the player holds at least one Lance. Then it picks the step to
    /// resume at and builds its frame.
    /// </summary>
    void Start()
    {
        if (!Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals(Tasks.Names.Равное_оружие) || PersonResources.GetResource(AvailibleResources.Lance) < 1)
        {
            gameObject.SetActive(false);
        }
        if (gameObject.activeSelf)
        {
            LoadStep();
            // With 5 entries, a saved Step of 4 or more deactivates the tutorial, so it does not
            // resume at or past its next-to-last step.
            if (Step >= ObjectsSteps.Count-1)
            {
                gameObject.SetActive(false);
            }

            LastStep = ObjectsSteps.Count;
            
            if (Step >= ObjectsSteps.Count)
            {
                gameObject.SetActive(false);
            }

            {
                // Walks forward from the saved step to the first one whose entry has EnableStep.
                // For example, with Step 2, entry 1 not enabled and entry 2 enabled, i=2 fails and
                // i=3 matches, giving Step 3. If none matches, Step is left unchanged.
                int i = Step;
                while (i < ObjectsSteps.Count)
                {
                    if (ObjectsSteps[i - 1].EnableStep)
                    {
                        Step = i;
                        LastEnabled = i;
                        break;
                    }
                    i += 1;
                }
            }
            // Recomputes LastEnabled over all steps and overwrites the value from the loop above.
            // It ends with the highest enabled step number below ObjectsSteps.Count.
            for (int i = 1; i < ObjectsSteps.Count; i++)
            {
                if (ObjectsSteps[i-1].EnableStep)
                {
                    LastEnabled = i;
                }
            }

            // Checked again because the checks above may have deactivated the object during this
            // same Start.
            if (gameObject.activeSelf && Step < ObjectsSteps.Count)
            {
                InstantiateTutorialFrame(Step);
            }
        }
    }

    /// <summary>
    /// Unity only calls this while the object is active, so both animations stop as soon as the
    /// tutorial is deactivated.
    /// </summary>
    private void Update()
    {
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
    /// Entry point for outside code reporting that the step numbered StepIndex is done. Calls for
    /// any other step, or while the object is inactive, are ignored, so a late or early report
    /// cannot skip steps.
    /// </summary>
    public void ActionComplited(int StepIndex)
    {
        if (gameObject.activeSelf && StepIndex == Step)
        {
            // Must run before Step++ so the teardown restores the entry whose frame is actually
            // shown.
            DestroyTutorialFrame();

            FirebaseAnalytics.LogEvent("Туториал", "Экипировка", "Шаг " + Step + " Пройден");

            // From here on ObjectsSteps[Step - 1] is the entry of the step being moved to.
            Step++;

            if (ObjectsSteps[Step - 1].LastStep)
            {
                FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на экипировку");
            }

            if (ObjectsSteps[Step - 1].LastStep)
            {
                SetInteractableForAllObjects(true);
            }

            // For example, with 6 entries, completing step 3 moves to step 4 and builds its frame
            // unless entry 3 is marked LastStep. Completing step 5 moves to 6, which is not below
            // the count, so no frame is built.
            if (Step < ObjectsSteps.Count)
            {
                if (!ObjectsSteps[Step - 1].LastStep)
                {
                    InstantiateTutorialFrame(Step);
                }
            }
            
            // Only the step is written here; Screen is saved later by SaveStep.
            PlayerPrefs.SetInt("TutorialEquip.Step", Step);
            Debug.Log("To " + Step);
        }
    }

    /// <summary>
    /// Activates every ancestor of childObject up to the root, so a target inside a hidden window
    /// can be seen. The object itself is left as it is, and null input does nothing.
    /// </summary>
    public void FindParent(GameObject childObject)
    {

        if (childObject != null)
        {
            Transform isParent = childObject.transform;
            while(isParent.parent != null)
            {
                isParent.parent.gameObject.SetActive(true);
                isParent = isParent.parent;
            }
        }
    }
    
    /// <summary>
    /// Builds the frame for the given step: switches scene if needed, reveals and lifts the target,
    /// creates the text panel and the pointer, and places the pointer for its bob. The parameter
    /// hides the static Step, so every index below uses the argument.
    /// </summary>
    private void InstantiateTutorialFrame(int Step)
    {

        Screen = ObjectsSteps[Step - 1].Screen;

        // The scene is only switched when its name differs from the active scene, so building a
        // step in its own scene does not reload it.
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

        // The target's Animator is switched off so it cannot drive the target while
        // AnimateObjectScale pulses its scale. DestroyTutorialFrame turns it back on.
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].ParentForPointer != null && ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = false;
                }
            }
        }

        if (ObjectsSteps[Step - 1].PointerObject == null)
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }
        
        // A target with neither a Canvas nor a GraphicRaycaster gets both. The nested Canvas with
        // overrideSorting gets its own sorting order, and the raycaster lets it still receive
        // clicks. ComponentsAdded records this so the teardown removes them again.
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

        // Handles two kinds of panel prefab: one with a RectTransform is placed by anchors and
        // pivot, otherwise one with a Renderer is placed by localPosition. Both read their text
        // from a child named "Text" through Localizator.
        if (ObjectsSteps[Step - 1].HavePanel && _InstantiatedPanel == null)
        {

            _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);
            if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
            {
                _InstantiatedPanel.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex);
                if (_InstantiatedPanel.GetComponent<Canvas>() != null)
                {
                    _InstantiatedPanel.GetComponent<Canvas>().overrideSorting = true;
                    _InstantiatedPanel.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;
                }
                _InstantiatedPanel.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].PanelAnchorMin;
                _InstantiatedPanel.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].PanelAnchorMax;
                _InstantiatedPanel.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PanelPlacement;
                _InstantiatedPanel.GetComponent<RectTransform>().pivot = ObjectsSteps[Step - 1].PanelPivot;
                _InstantiatedPanel.GetComponent<RectTransform>().localScale = ObjectsSteps[Step - 1].PanelSize;

                _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);

                // Lifts the target above the panel. For example, SiblingIndex 3 and LayerSorting
                // 10 give the panel index 3 and order 10, and the target index 4 and order 11. The
                // target's previous values are saved first for DestroyTutorialFrame.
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
                    OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1;
                }

                if (ObjectsSteps[Step - 1].OverrideTextPosition)
                {
                    _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
                }
            }
            else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
            {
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
                    // In this world-space branch TextPlacement is applied as a world position,
                    // unlike the anchoredPosition used for UI panels.
                    _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                }
            }

        }
        if (ObjectsSteps[Step - 1].HavePointer)
        {
            if (_InstantiatedPointer == null)
            {
                Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");

                // The pointer's anchors and position are first copied from the target so that the
                // side offsets below are computed in the same anchor space.
                _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);
                if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
                {
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
                    
                }
                else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
                {
                    _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
                }
                Debug.Log("Step fail" + Step + ObjectsSteps[Step - 1].Pointer);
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
                    // For an Image, the colour is also made fully transparent so the pointer stays
                    // in place but is not visible.
                    case PointerType.None:
                        if (_InstantiatedPointer.GetComponent<Image>() != null)
                        {
                            _InstantiatedPointer.GetComponent<Image>().sprite = null;
                            _InstantiatedPointer.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                        }
                        else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                        {
                            _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = null;
                        }
                        break;
                    default:
                        break;
                }
                // Takes the target's RectTransform, Transform and SpriteRenderer once. The UI
                // branch is used whenever a RectTransform exists; the world branch sizes things
                // from the SpriteRenderer bounds.
                var PRT = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
                var PT = ObjectsSteps[Step - 1].PointerObject.GetComponent<Transform>();
                var SR = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();
                // Places the pointer just outside the chosen edge of the target and sets EndPoint
                // Amplitude further out. For Up with the target at (100, 50), target height 80,
                // pointer height 40 and Offset 10, StartPoint is (100, 50+40+20+10) = (100, 120).
                // With Amplitude 15, EndPoint is (100, 135).
                switch (ObjectsSteps[Step - 1].Side)
                {
                    case Sides.Up:
                        if (PRT != null)
                        {
                            StartPoint = new Vector2(PRT.anchoredPosition.x, PRT.anchoredPosition.y + PRT.sizeDelta.y / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 + ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                // Arrow angles per side are -270 for Up, -90 for Down, 180 for
                                // Left and 0 for Right; the Hand sprite is never rotated.
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
                            }
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (PT != null)
                        {
                            StartPoint = new Vector2(PT.localPosition.x, PT.localPosition.y + SR.bounds.size.y / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 + ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);
                            }
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                    case Sides.Down:
                        if (PRT != null)
                        {
                            StartPoint = new Vector2(PRT.anchoredPosition.x, PRT.anchoredPosition.y - PRT.sizeDelta.y / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 - ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
                            }
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (PT != null)
                        {
                            StartPoint = new Vector2(PT.localPosition.x, PT.localPosition.y - SR.bounds.size.y / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 - ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -90);
                            }
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                    case Sides.Left:
                        if (PRT != null)
                        {
                            StartPoint = new Vector2(PRT.anchoredPosition.x - PRT.sizeDelta.x / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 - ObjectsSteps[Step - 1].Offset, PRT.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                            }
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (PT != null)
                        {
                            StartPoint = new Vector2(PT.localPosition.x - SR.bounds.size.x / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 - ObjectsSteps[Step - 1].Offset, PT.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 180);
                            }
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                    case Sides.Right:
                        if (PRT != null)
                        {
                            StartPoint = new Vector2(PRT.anchoredPosition.x + PRT.sizeDelta.x / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 + ObjectsSteps[Step - 1].Offset, PRT.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                            }
                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (PT != null)
                        {
                            StartPoint = new Vector2(PT.localPosition.x + SR.bounds.size.x / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 + ObjectsSteps[Step - 1].Offset, PT.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 0);
                            }
                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }
                        lerp = 0;
                        break;
                    default:
                        break;
                }
                SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true);
            }
        }
        // The building window is hidden each time a step frame is built.
        if(BuildingWindow!=null)
        BuildingWindow.SetActive(false);
    }

    /// <summary>
    /// Moves the pointer back and forth between StartPoint and EndPoint. lerp turns around at 0 and
    /// 1, and with Speed 2 each leg takes half a second. lerp can pass 1 or 0 by one frame's step,
    /// but Vector2.Lerp clamps its t, so the pointer stays on the segment.
    /// </summary>
    private void AnimateMove()
    {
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
        {
            // Scaled by Time.deltaTime so the bob runs at the same rate whatever the frame rate.
            lerp += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            lerp -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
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
    /// Pulses the target between ScaleStart and ScaleEnd using the same turn-around scheme and
    /// Speed as AnimateMove, but with its own scale and scaleDirection state.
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
        {
            scale += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            scale -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        var StartScale = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart);
        var EndScale = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);
        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.Lerp(StartScale, EndScale, scale);
            }
            else if (ObjectsSteps[Step - 1].PointerObject.transform != null)
            {
                ObjectsSteps[Step - 1].PointerObject.transform.localScale = Vector2.Lerp(StartScale, EndScale, scale);
            }
        }
    }

    /// <summary>
    /// Static, so it is shared by all instances. It is true only between InstantiateTutorialFrame
    /// adding a Canvas and GraphicRaycaster to a target and DestroyTutorialFrame removing them.
    /// </summary>
    private static bool ComponentsAdded;

    /// <summary>
    /// Undoes what InstantiateTutorialFrame did for the current Step: removes the added components,
    /// re-enables the Animator and restores sibling index and sorting order. It then destroys the
    /// pointer and panel and clears both fields.
    /// </summary>
    private void DestroyTutorialFrame()
    {
        if (ComponentsAdded)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>())
            {
                // DestroyImmediate removes the components at once, so the next step's frame, built
                // in the same ActionComplited call, sees the target without them. The
                // GraphicRaycaster goes first, before the Canvas it works with.
                DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>());

            }
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>())
            {
                DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>());
                
            }
            ComponentsAdded = false;
        }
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
        // Restores only when a panel was shown for this step, because only the panel path saved
        // OriginalObjectSibling and OriginalObjectSortLayer.
        if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].HavePanel)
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

        // Immediate destruction, followed by nulling the fields, lets the next step's build create
        // a new panel and pointer within the same frame.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);

        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    /// <summary>
    /// Called once from Awake. Each call appends another record for every Button under Canvas,
    /// including inactive ones. It also hides every SearchWindow under Canvas.
    /// </summary>
    private void InitTutorialObjects()
    {
        Button[] mButtons = Canvas.GetComponentsInChildren<Button>(true);
        foreach (var btn in mButtons)
        {
            var mObj = new ObjectStruct();
            mObj.TutorialObject = btn.gameObject;
            mObj.Active = true;
            mObj.Interactable = true;
            Objects.Add(mObj);
        }

        SearchWindow[] mSearchWindows = Canvas.GetComponentsInChildren<SearchWindow>(true);
        foreach (var mWindow in mSearchWindows)
        {
            mWindow.gameObject.SetActive(false);
        }
    }

    private void SetActiveState(GameObject Object, bool active, bool exceptive = false)
    {
    }

    private void SetInteractableState(GameObject Object, bool interactable, bool exceptive = true)
    {
    }

    private void SetActiveForAllObjects(bool active)
    {
    }

    private void SetInteractableForAllObjects(bool interactable)
    {
    }

    /// <summary>
    /// Writes Step and Screen to PlayerPrefs. LoadStep reads the same two keys back.
    /// </summary>
    public static void SaveStep()
    {
        PlayerPrefs.SetInt("TutorialEquip.Step", Step);
        PlayerPrefs.SetString("TutorialEquip.Screen", Screen);
    }

    /// <summary>
    /// Falls back to step 1 and the "Camp" scene when nothing has been saved.
    /// </summary>
    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialEquip.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialEquip.Screen", "Camp");
    }

    /// <summary>
    /// When quitting while active, sets the flag that makes Awake destroy the tutorial next time.
    /// The step is saved either way.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (gameObject.activeSelf)
        {
            if (PlayerPrefs.GetInt("FirstPointInstantiated.Equip", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstPointInstantiated.Equip", 1);
                Debug.Log("Setted");
            }
        }
        SaveStep();
    }

    /// <summary>
    /// Unlike the quit and destroy hooks, this sets the flag without checking activeSelf, and it
    /// does so only when the app is paused, not when it resumes.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (PlayerPrefs.GetInt("FirstPointInstantiated.Equip", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstPointInstantiated.Equip", 1);
                Debug.Log("Setted");
            }
            SaveStep();
        }
    }

    /// <summary>
    /// Saves the step on every destroy, including the one Awake requests once the flag is set.
    /// </summary>
    private void OnDestroy()
    {
        if (gameObject.activeSelf)
        {
            if (PlayerPrefs.GetInt("FirstPointInstantiated.Equip", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstPointInstantiated.Equip", 1);
                Debug.Log("Setted");
            }
        }
        SaveStep();
    }
}
