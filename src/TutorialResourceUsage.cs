/*
 * Runs a step-by-step on-screen tutorial whose steps are configured as StepStruct entries. For the
 * current step it shows a text panel and an animated pointer beside a target object, and lifts
 * that target above the panel in draw order. Start first checks mission and resource conditions
 * and hides the component if they fail, then resumes from the step saved in PlayerPrefs and builds
 * that step's frame. The public ActionComplited tears down the current frame with
 * DestroyTutorialFrame, advances the static Step and builds the next frame. Update animates the
 * pointer and the target's scale every frame, and the step and screen are saved on pause, quit and
 * destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class TutorialResourceUsage : MonoBehaviour
{
    [SerializeField] private GameObject TaskWindow;
    [SerializeField] private GameObject BuildingWindow;
    /// <summary>
    /// Per-object record for the Objects list. InitTutorialObjects adds one entry for each Button
    /// under Canvas, with Active and Interactable both true and Sibling left at 0.
    /// </summary>
    [System.Serializable]
    public struct ObjectStruct
    {
        public GameObject TutorialObject;
        public bool Active;
        public bool Interactable;
        public int Sibling;
    }
    [SerializeField] private GameObject Canvas;
    public List<ObjectStruct> Objects = new List<ObjectStruct>();
    public enum PointerType { Arrow, Hand, None }
    public enum Sides { Up, Down, Left, Right }
    /// <summary>
    /// Configuration for one tutorial step. Steps are numbered from 1, so ObjectsSteps[Step - 1] is
    /// the entry for step number Step. PointerObject is the target that is pointed at, raised in
    /// draw order and optionally scaled. The Parent fields are the transforms under which the panel
    /// and pointer prefabs are instantiated.
    /// </summary>
    [System.Serializable]
    public struct StepStruct
    {
        public GameObject PointerObject;
        public string TextMark;
        [Header("Screen Name")]
        public string Screen;
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        /// <summary>
        /// Used as anchoredPosition for a UI panel or as localPosition for a renderer panel.
        /// PanelSize is applied as localScale, not as a size in pixels.
        /// </summary>
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        /// <summary>
        /// The panel goes to this sibling index and to sortingOrder LayerSorting, and the target
        /// goes one higher in both, so the target draws over the panel.
        /// </summary>
        public int SiblingIndex;
        public int LayerSorting;
        public bool HavePanel;
        public bool OverrideTextPosition;
        public Vector2 TextPlacement;
        [Header("Pointer")]
        public GameObject ParentForPointer;
        public PointerType Pointer;
        public Sides Side;
        /// <summary>
        /// When true, the pointer uses PointerAnchorMin/Max. Otherwise it copies the anchors of the
        /// target's RectTransform.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        /// <summary>
        /// Offset is the gap between the target's edge and the pointer. Amplitude is how far the
        /// pointer travels outward. Speed is in lerp units per second and drives both the move and
        /// the scale animation.
        /// </summary>
        public float Offset;
        public float Amplitude;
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
        public bool LastStep;
    }
    /// <summary>
    /// Set in Start to the highest step number below ObjectsSteps.Count whose EnableStep is true.
    /// </summary>
    public static int LastEnabled;
    /// <summary>
    /// Current step number, counted from 1. It is static, so it is shared by all instances, and it
    /// is persisted under "TutorialResourceUsage.Step".
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// Overwritten with ObjectsSteps.Count in Start.
    /// </summary>
    public static int LastStep = 17;
    /// <summary>
    /// Scene name of the current step, persisted alongside Step.
    /// </summary>
    public static string Screen = "Camp";
    public static int StartStep = 1;
    public static int EndStep = 1;
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();
    [SerializeField] private GameObject TutorialPanelPrefab;
    [SerializeField] private GameObject TutorialPointerPrefab;
    [SerializeField] private Sprite Arrow;
    [SerializeField] private Sprite Hand;
    /// <summary>
    /// Live panel and pointer for the current step. Both are null when no frame is shown, and
    /// InstantiateTutorialFrame only creates one when the field is null.
    /// </summary>
    private GameObject _InstantiatedPanel;
    private GameObject _InstantiatedPointer;
    /// <summary>
    /// Ends of the pointer's oscillation, in the pointer parent's anchored or local space.
    /// </summary>
    private Vector2 StartPoint;
    private Vector2 EndPoint;
    /// <summary>
    /// lerp and scale are progress values in 0..1 for the two ping-pong animations, and the
    /// direction flags say whether each value is rising.
    /// </summary>
    private float lerp;
    private float scale;
    /// <summary>
    /// The target's draw-order values before it was raised, kept so DestroyTutorialFrame can put
    /// them back.
    /// </summary>
    private int OriginalObjectSibling;
    private int OriginalObjectSortLayer;
    private bool lerpDirection;
    private bool scaleDirection;
    private bool notInstantNext;
    private int PointerObjectSibling;
    public static TutorialConstructor instance;
    /// <summary>
    /// Static flag, true when InstantiateTutorialFrame added a Canvas and GraphicRaycaster to the
    /// target. DestroyTutorialFrame then removes them, and a Canvas the target already had is left
    /// alone.
    /// </summary>
    private static bool ComponentsAdded;
    /// <summary>
    /// -1 means Start never recorded the index, and OnDestroy only restores it when the value is 0
    /// or more.
    /// </summary>
    private int TaskWindowSilingIndex = -1;
    /// <summary>
    /// Collects the canvas buttons and reads the saved step before Start runs. Start reads the step
    /// again after Check.
    /// </summary>
    private void Awake()
    {
        InitTutorialObjects();
        LoadStep();
    }

    void Check()
    {
        // The tutorial stays active only while the current mission's name is "Tasks.Name.4", the
        // player has at least one Nuts and one Water, and the "Storage.AlredyUseItem" preference
        // is not 1. Any failed condition deactivates the GameObject, which Start then sees through
        // activeSelf.
        if (!Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.4") || PersonResources.GetResource(PersonResources.AvailibleResources.Nuts) < 1 || PersonResources.GetResource(PersonResources.AvailibleResources.Water) < 1
            || PlayerPrefs.GetInt("Storage.AlredyUseItem", 0) == 1)
        {
            gameObject.SetActive(false);
        }
    }


    void Start()
    {
        Check();
        if (gameObject.activeSelf)
        {
            LoadStep();
            // Shown steps run from 1 to Count - 1, because Update and ActionComplited require Step
            // < Count. Resuming at or past the last of them closes the tutorial: with 10 entries,
            // a saved Step of 9 or more deactivates it here.
            if (Step >= ObjectsSteps.Count - 1)
            {
                gameObject.SetActive(false);
                return;
            }
            LastStep = ObjectsSteps.Count;
            if (Step >= ObjectsSteps.Count)
            {
                gameObject.SetActive(false);
            }
            // Moves Step forward to the first step, starting from the saved one, whose EnableStep
            // is set. For example, with Step 2, steps 2 and 3 disabled and step 4 enabled, Step
            // becomes 4. If no enabled step is found below Count, Step stays as loaded.
            int EnableStepIndex = Step;
            while (EnableStepIndex < ObjectsSteps.Count)
            {
                if (ObjectsSteps[EnableStepIndex - 1].EnableStep)
                {
                    Step = EnableStepIndex;
                    LastEnabled = EnableStepIndex;
                    break;
                }
                EnableStepIndex++;
            }

            // Scans every step below Count, so LastEnabled ends as the highest enabled one.
            for (int EnableStepIndex2 = 1; EnableStepIndex2 < ObjectsSteps.Count; EnableStepIndex2++)
            {
                if (ObjectsSteps[EnableStepIndex2 - 1].EnableStep)
                {
                    LastEnabled = EnableStepIndex2;
                }
            }
            if (Step < ObjectsSteps.Count)
            {
                InstantiateTutorialFrame(Step);
            }
            // Remembers the task window's sibling index so OnDestroy can restore it, then moves
            // the window seven places earlier among its siblings so later UI siblings draw over
            // it.
            if (TaskWindow != null)
            {
                TaskWindowSilingIndex = TaskWindow.GetComponent<RectTransform>().GetSiblingIndex();
            }
            if (TaskWindow != null)
            {
                TaskWindow.GetComponent<RectTransform>().SetSiblingIndex(TaskWindowSilingIndex - 7);
            }
            // An InteractiveButtonsControl must exist in the loaded scenes, because the
            // FindObjectOfType result is used without a null check.
            FindObjectOfType<InteractiveButtonsControl>().DisableAll();
        }
    }

    void Update()
    {
        // Animations run only while a step is displayed. The step number Step selects entry Step -
        // 1.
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
    /// Takes the number of the step whose action was performed. Calls for any other step, or while
    /// the GameObject is inactive, are ignored, so a repeated or stale report cannot advance the
    /// tutorial twice.
    /// </summary>
    public void ActionComplited(int StepIndex)
    {
        if (gameObject.activeSelf)
        {
            if (StepIndex == Step)
            {
                // The frame is torn down before Step is incremented, because DestroyTutorialFrame
                // reads the entry for the current step.
                DestroyTutorialFrame();
                Step++;
                // Step was below Count before the increment, so Step - 1 is still a valid index
                // here. On a LastStep entry, a progress event is logged to Firebase Analytics and
                // the GameObject is deactivated. The rest of this method still runs, so Step is
                // saved and no frame is built for that step.
                if (ObjectsSteps[Step - 1].LastStep) { Debug.Log("Сколько игроков прошли: Тутор на еду и питье"); FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на еду и питье"); gameObject.SetActive(false); };
                if (ObjectsSteps[Step - 1].LastStep) { SetInteractableForAllObjects(true); }
                if (Step < ObjectsSteps.Count)
                {
                    if (!ObjectsSteps[Step - 1].LastStep) { InstantiateTutorialFrame(Step); }
                }
                // Saved at once, so progress is kept even if the app never pauses or quits
                // cleanly.
                PlayerPrefs.SetInt("TutorialResourceUsage.Step", Step);
                Debug.Log("To " + Step);
            }
        }
    }


    /// <summary>
    /// Activates every ancestor of childObject, walking parent links up to the root, so a target
    /// inside an inactive hierarchy can appear. The child's own active state is not changed, and a
    /// null argument does nothing.
    /// </summary>
    public void FindParent(GameObject childObject)
    {
        /// <summary>
        /// устанавливаем родителей объекта, показывающего на текст. Если не показывать им, не могут показываться их дети.
        /// </summary>
        if(childObject !=null){
        for (Transform t = childObject.transform; t.parent != null; t = t.parent.transform)
        {
                    t.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds the visuals for the given step number: an optional scene switch, activation of the
    /// target's ancestors and of the pointer parent, a Canvas for the target, the text panel, and
    /// the pointer with its oscillation ends. The parameter shadows the static Step, so the passed
    /// step is the one used.
    /// </summary>
    private void InstantiateTutorialFrame(int Step)
    {
        /// <summary>
        /// Создаем подсказчик и текст
        /// </summary>
        Screen = ObjectsSteps[Step - 1].Screen;
        /// <summary>
        /// если не стоит загрузка сцены у шага, то при загрузке будет приниматься активная сцена (идет проверка, если сцена будет так же, как и должна. Если не сатисфай, то загружается должная сцена)
        /// </summary>
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
            // SceneManager.LoadScene completes on a later frame, so the rest of this method still
            // works on objects in the current scene.
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
            {
                SceneManager.LoadScene(Screen);
            }
        }
        FindParent(ObjectsSteps[Step - 1].PointerObject);  // показать место, на которое указывает подсказчик
        if (ObjectsSteps[Step - 1].ParentForPointer != null)
        {
            if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf)
            {
                ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);
            }
        }
        // The target's Animator is turned off while HaveScale is set, so it cannot override the
        // localScale that AnimateObjectScale writes. DestroyTutorialFrame turns it back on.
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
        if (ObjectsSteps[Step - 1].PointerObject == null)
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }
        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            // A target without a Canvas or GraphicRaycaster gets a Canvas with overrideSorting and
            // sortingOrder 1, so its draw order can change independently of its parent canvas. It
            // also gets a GraphicRaycaster so its UI elements still receive clicks under the new
            // Canvas. ComponentsAdded marks both components for removal.
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() == null)     // если нет канваса, то создать (канвас нужен для изменения порядка отрисовки)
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
        // At most one panel exists: if _InstantiatedPanel is still set, it is kept as is and not
        // reconfigured. When HavePanel is true, ParentForPanel must be assigned.
        if (ObjectsSteps[Step - 1].HavePanel && _InstantiatedPanel == null)
        {
            _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);   // инициализирует поле для текста и сам текст
            // UI prefab branch: the panel is placed by its anchors, anchoredPosition and pivot,
            // and its child named "Text" receives the localized string for TextMark.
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
                // The target moves to sibling SiblingIndex + 1 and to sortingOrder LayerSorting +
                // 1, one above the panel. For example, LayerSorting 5 gives the panel order 5 and
                // the target order 6. The old values are stored for DestroyTutorialFrame.
                if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    /// <summary>
                    /// Ищем объекта, на который указывет, для того, чтобы показывать поверх всех на экране
                    /// </summary>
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
                    // A sprite target has no sibling order that matters, so only its
                    // SpriteRenderer sorting order is raised above the panel.
                    OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1;
                }      
                // In this branch TextPlacement is an anchoredPosition relative to the text's
                // anchors.
                if (ObjectsSteps[Step - 1].OverrideTextPosition)
                {
                    _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
                }
            }
            else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
            {
                // World-space panel branch: the panel uses Renderer sorting and local position,
                // and its "Text" child may be either a UI Text or a TextMesh.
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
                    // Here TextPlacement is applied as a world position, unlike in the UI branch.
                    _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                }
            }
        }

        // At most one pointer exists. When HavePointer is true, both ParentForPointer and
        // PointerObject must be set, because both are dereferenced below.
        if (ObjectsSteps[Step - 1].HavePointer && _InstantiatedPointer == null)   // указатель который движется между позиций в ссылкой на объект
        {
            Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");
            _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                // Unless OverrideAnchored is set, the pointer copies the target's anchors and
                // anchoredPosition, so the target's coordinates can be used directly in the
                // pointer's frame. This branch expects the target to have a RectTransform.
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
            }
            else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
            {
                // A world-space pointer starts at the target's local position, so both should
                // share a parent space.
                _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
            }
            Debug.Log("Step fail"+Step+ObjectsSteps[Step - 1].Pointer);
            // Sets the sprite for the pointer type. None clears the sprite and makes an Image
            // fully transparent, so the pointer object stays but is invisible.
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
                case PointerType.None:
                    if (_InstantiatedPointer.GetComponent<Image>() != null)
                    {
                        _InstantiatedPointer.GetComponent<Image>().sprite = null;
                        _InstantiatedPointer.GetComponent<Image>().color = new Color32((byte)0, (byte)0, (byte)0, (byte)0);
                    }
                    else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                    {
                        _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = null;
                    }
                    break;
            }
            /// <summary>
            /// Установка стороны подсказчика относительно объекта к которому относится подсказчик
            /// </summary>

            RectTransform TargetRect = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
            // A target without a RectTransform takes the Transform branches below, which read
            // sizes from SpriteRenderer bounds on both the target and the pointer.
            Transform TargetTransform = ObjectsSteps[Step - 1].PointerObject.transform;
            SpriteRenderer TargetSpriteRenderer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();
            // StartPoint sits just outside the chosen side of the target: its centre plus half the
            // target's size, half the pointer's size and Offset along that axis. EndPoint lies
            // Amplitude further out. For example, Side Up with target y 100, target height 80,
            // pointer height 40 and Offset 10 gives StartPoint y 170, and Amplitude 15 gives
            // EndPoint y 185.
            switch (ObjectsSteps[Step - 1].Side)
            {
                case Sides.Up:
                    if (TargetRect != null)
                    {
                        StartPoint = new Vector2(TargetRect.anchoredPosition.x, TargetRect.anchoredPosition.y + TargetRect.sizeDelta.y / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 + ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                        // Only Arrow pointers are rotated. The z angle is fixed per side: Up -270,
                        // Down -90, Left 180, Right 0.
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (TargetTransform != null)
                    {
                        StartPoint = new Vector2(TargetTransform.localPosition.x, TargetTransform.localPosition.y + TargetSpriteRenderer.bounds.size.y / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 + ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    // Resets the progress so the oscillation begins at StartPoint.
                    lerp = 0;
                    break;
                case Sides.Down:
                    if (TargetRect != null)
                    {
                        StartPoint = new Vector2(TargetRect.anchoredPosition.x, TargetRect.anchoredPosition.y - TargetRect.sizeDelta.y / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 - ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (TargetTransform != null)
                    {
                        StartPoint = new Vector2(TargetTransform.localPosition.x, TargetTransform.localPosition.y - TargetSpriteRenderer.bounds.size.y / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 - ObjectsSteps[Step - 1].Offset);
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
                    if (TargetRect != null)
                    {
                        StartPoint = new Vector2(TargetRect.anchoredPosition.x - TargetRect.sizeDelta.x / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 - ObjectsSteps[Step - 1].Offset, TargetRect.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (TargetTransform != null)
                    {
                        StartPoint = new Vector2(TargetTransform.localPosition.x - TargetSpriteRenderer.bounds.size.x / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 - ObjectsSteps[Step - 1].Offset, TargetTransform.localPosition.y);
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
                    if (TargetRect != null)
                    {
                        StartPoint = new Vector2(TargetRect.anchoredPosition.x + TargetRect.sizeDelta.x / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 + ObjectsSteps[Step - 1].Offset, TargetRect.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (TargetTransform != null)
                    {
                        StartPoint = new Vector2(TargetTransform.localPosition.x + TargetSpriteRenderer.bounds.size.x / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 + ObjectsSteps[Step - 1].Offset, TargetTransform.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    lerp = 0;
                    break;
            }
            SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true, true);
        }
        // BuildingWindow is hidden every time a frame is built, even for steps with no panel or
        // pointer, so the field must be assigned.
        BuildingWindow.SetActive(false);
    }

    /// <summary>
    /// Ping-pongs lerp between 0 and 1 at Speed per second and places the pointer on the
    /// StartPoint–EndPoint segment. With Speed 2, one pass takes 0.5 s and a full out-and-back
    /// cycle takes 1 s. lerp can pass 0 or 1 by one frame's step before the next call clamps it,
    /// but Vector2.Lerp clamps its t, so the pointer stays on the segment.
    /// </summary>
    private void AnimateMove()   // анимация в цикле указателя, пересчет позиций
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
            lerp += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        else
        {
            lerp -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
        }
        if (_InstantiatedPointer != null)
        {
            // A UI pointer is moved by anchoredPosition, and any other pointer by local position,
            // matching how StartPoint was computed.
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
    /// Same ping-pong as AnimateMove, using the separate scale value but the same Speed, and
    /// writing a uniform scale between ScaleStart and ScaleEnd to the target. For example,
    /// ScaleStart 1, ScaleEnd 1.2 and scale 0.5 give 1.1.
    /// </summary>
    private void AnimateObjectScale()  // анимация в цикле объекта, то есть переделывает size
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
        Vector2 StartScale = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart);
        Vector2 EndScale = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);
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
    /// Undoes what InstantiateTutorialFrame did for the current Step, so it must run before Step
    /// changes.
    /// </summary>
    private void DestroyTutorialFrame()
    {
        if (ComponentsAdded)
        {
            // The GraphicRaycaster is removed first because it requires a Canvas on the same
            // object, and Unity will not remove a Canvas that another component depends on.
            // DestroyImmediate makes both removals take effect now rather than at the end of the
            // frame.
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
        // Gives the Animator back control of the target's scale.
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
        // Puts the target's sibling index and sorting order back to the values saved when it was
        // raised.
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
        // The pointer and panel are destroyed immediately and the fields cleared, so the null
        // checks in InstantiateTutorialFrame create fresh instances for the next step.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);
        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive children, so every Button under
    /// Canvas is recorded, active or not, and every SearchWindow under Canvas is deactivated.
    /// Called from Awake, so the entries are appended once per instance.
    /// </summary>
    private void InitTutorialObjects()
    {
        /// <summary>
        /// Добавляем все кнопки канвасе для последующего отключения и включ
        /// </summary>
        Button[] tempButtons = Canvas.GetComponentsInChildren<Button>(true);
        foreach (var button in tempButtons)
        {
            ObjectStruct temp = new ObjectStruct();
            temp.TutorialObject = button.gameObject;
            temp.Active = true;
            temp.Interactable = true;
            Objects.Add(temp);
        }
        SearchWindow[] tempWindows = Canvas.GetComponentsInChildren<SearchWindow>(true);
        foreach (var window in tempWindows)
        {
            window.gameObject.SetActive(false);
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
    /// Static, so it works without an instance. It writes the static Step and Screen under the same
    /// keys that LoadStep reads.
    /// </summary>
    public static void SaveStep()
    {
        PlayerPrefs.SetInt("TutorialResourceUsage.Step", Step);
        PlayerPrefs.SetString("TutorialResourceUsage.Screen", Screen);
    }
    /// <summary>
    /// Missing keys default to step 1 and the "Camp" scene, which is a fresh start.
    /// </summary>
    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialResourceUsage.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialResourceUsage.Screen", "Camp");
    }
    /// <summary>
    /// Saves progress when the application quits.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveStep();
    }
    private void OnApplicationPause(bool pause)
    {
        // Saves only when the app is pausing, not when it resumes.
        if (pause)
        {
            SaveStep();
        }
    }
    private void OnDestroy()
    {
        // Returns the task window to the sibling index recorded in Start. The value is -1 when
        // Start never got that far, for example when Check deactivated the object.
        if(TaskWindow != null && TaskWindowSilingIndex >= 0)
        {
            TaskWindow.GetComponent<RectTransform>().SetSiblingIndex(TaskWindowSilingIndex);
        }
        // Also saves progress when this component is destroyed, such as on a scene change.
        SaveStep();
    }
}
