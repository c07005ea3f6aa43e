/*
 * Runs a step-by-step tutorial overlay. Each step, configured in the inspector as a StepStruct,
 * can switch scenes, show a localized text panel, and show an animated pointer beside a target
 * object. Static Step holds the 1-based current step. LoadStep reads it from PlayerPrefs in Awake,
 * Start builds the first frame, and ActionComplited tears that frame down, advances Step and
 * builds the next one. Update animates the pointer and the target's scale for the current step.
 * The Objects list holds every Button under Canvas, so a step can leave only its target clickable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialConstructorBleeding : MonoBehaviour 
{
    /// <summary>
    /// Entry for one registered object: the object plus the active and interactable flags that the
    /// Set* methods last gave it.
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
    /// 1-based index of the current step. It is static, so it survives scene loads and is shared by
    /// all instances. Each entry is read as ObjectsSteps[Step - 1], and frames are built only while
    /// Step &lt; ObjectsSteps.Count.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// Start overwrites this initial value with ObjectsSteps.Count.
    /// </summary>
    public static int LastStep = 17;
    /// <summary>
    /// Scene name of the current step. It is written when a frame is built, saved by SaveStep and
    /// restored by LoadStep, with "Camp" as the fallback.
    /// </summary>
    public static string Screen = "Camp";

    public static int StartStep = 1;
    public static int EndStep = 1;

    /// <summary>
    /// Root that InitTutorialObjects searches, including inactive children, for Buttons and
    /// SearchWindows.
    /// </summary>
    [SerializeField]
    private GameObject Canvas;

    //Текущий включенный шаг обучения
    public static int LastEnabled;

    /// <summary>
    /// Instantiated as the text panel. The code looks up a child named "Text" on it, so the prefab
    /// needs that child.
    /// </summary>
    [SerializeField]
	private GameObject TutorialPanelPrefab;
	/// <summary>
	/// Instantiated as the pointer. The UI path reads its RectTransform sizeDelta, and the world
	/// path reads its SpriteRenderer bounds.
	/// </summary>
	[SerializeField]
	private GameObject TutorialPointerPrefab;

    //Sprites of pointers
    [SerializeField]
    private Sprite Arrow;
    [SerializeField]
    private Sprite Hand;

    //Types of Pointers
    public enum PointerType
    {
        Arrow,
        Hand
    }

    //Sides of pointer to show
    public enum Sides
    {
        Up,
        Down,
        Left,
        Right
    }

    //Steps in tutorial
    [System.Serializable]
    public struct StepStruct
    {
        /// <summary>
        /// Target of the step. The pointer is placed beside it, it is raised above the panel and
        /// scaled, and it stays the only interactable registered object.
        /// </summary>
        public GameObject PointerObject;
        /// <summary>
        /// Key passed to Localizator.GetTextValue to fill the panel's Text child.
        /// </summary>
        public string TextMark;

        /// <summary>
        /// Scene the step belongs to. InstantiateTutorialFrame loads it when the active scene has a
        /// different name.
        /// </summary>
        [Header("Screen Name")]
        public string Screen;

        [Header("Panel with text")]
        public GameObject ParentForPanel;
        /// <summary>
        /// Used as anchoredPosition for a UI panel, which drops z, and as localPosition for a
        /// renderer panel.
        /// </summary>
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        /// <summary>
        /// Sibling index for the panel. The target is moved to this value + 1 so it is drawn over
        /// the panel.
        /// </summary>
        public int SiblingIndex;
        /// <summary>
        /// Sorting order for the panel. The target gets this value + 1.
        /// </summary>
        public int LayerSorting;
        public bool HavePanel;

        /// <summary>
        /// When true, TextPlacement repositions the panel's Text child.
        /// </summary>
        public bool OverrideTextPosition;
        public Vector2 TextPlacement;

        [Header("Pointer")]
        public GameObject ParentForPointer;
        public PointerType Pointer;
        public Sides Side;
        /// <summary>
        /// When true, the pointer uses PointerAnchorMin/Max. Otherwise it copies the target's
        /// RectTransform anchors.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        /// <summary>
        /// Gap between the target's edge and the pointer's edge along Side, before the bounce
        /// starts.
        /// </summary>
        public float Offset;
        /// <summary>
        /// Distance the pointer travels away from the target between StartPoint and EndPoint.
        /// </summary>
        public float Amplitude;
        /// <summary>
        /// Rate per second for both the pointer bounce and the scale pulse. The value 2 makes one
        /// sweep take 0.5 s.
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
        /// When set on the step being advanced to, ActionComplited moves Step but builds no frame
        /// for it.
        /// </summary>
        public bool LastStep;
    }

    //List with gameobjects needs to be deactivated
    public List<ObjectStruct> Objects = new List<ObjectStruct>();

    //List with steps in tutorial
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();

	//Temp objects
	private GameObject _InstantiatedPanel;
	/// <summary>
	/// Panel and pointer of the current frame. A null value is what lets InstantiateTutorialFrame
	/// create a new one, so DestroyTutorialFrame nulls both.
	/// </summary>
	private GameObject _InstantiatedPointer;

    //Private variables for pointer
    //Points
    private Vector2 StartPoint;
    /// <summary>
    /// Ends of the pointer bounce, in anchoredPosition units for UI or localPosition for world
    /// objects. They are set per step in InstantiateTutorialFrame.
    /// </summary>
    private Vector2 EndPoint;

    //Lerp and scale var
    private float lerp;
    /// <summary>
    /// Interpolation factors in the range 0 to 1 for the bounce and the scale pulse. lerp is reset
    /// to 0 for each new pointer, and scale is never reset.
    /// </summary>
    private float scale;

    //Temp data
    int OriginalObjectSibling;
    /// <summary>
    /// Sibling index and sorting order that the target had before it was raised above the panel.
    /// DestroyTutorialFrame restores them.
    /// </summary>
    int OriginalObjectSortLayer;

    //Vars for lerp and scale directions
    bool lerpDirection;
    /// <summary>
    /// true while the matching factor is increasing and false while it is decreasing. The factor
    /// flips at 0 and 1.
    /// </summary>
    bool scaleDirection;
    bool notInstantNext;

    //Sibling of pointer GameObject
    int PointerObjectSibling;

	//Singleton
	public static TutorialConstructor instance;

    //Awake
    private void Awake() 
    { 
        // Register buttons before the first frame is built in Start, because that frame may set
        // interactable flags on the registered objects.
        InitTutorialObjects(); 
        // Load Step and Screen in Awake so Start sees the saved progress.
        LoadStep();
    }

    //Start is called before the first frame update
    void Start()
    {
        //Last step == count of steps
        LastStep = ObjectsSteps.Count;

        //Deactivation
        if (Step >= ObjectsSteps.Count)
        {
            // Nothing is left to show once Step reaches the list count. Deactivating the object
            // also triggers OnDisable, which removes the scene-loaded handler.
            this.gameObject.SetActive(false);
        }

        // Starting at Step, find the first step with EnableStep set and make it current. If none
        // is found before Count, Step keeps its value. Example: Step 2 with step 2 disabled and
        // step 3 enabled makes Step 3.
        Debug.Log("StepOnStart " + Step);

        //If next step disabled
        int SubStep = Step;  
        //Init last enabled steps counter   
        while (SubStep < ObjectsSteps.Count)
        {
            // SubStep is 1-based, so index SubStep - 1 is that step's entry.
            if (ObjectsSteps[SubStep - 1].EnableStep == true)
            {
                Step = SubStep; 

                LastEnabled = SubStep;

                break;
            }
        
            SubStep++;
        }

        // Overwrites the LastEnabled value from the loop above with the highest step i in
        // 1..Count-1 whose entry has EnableStep set.
        for (int i = 1; i < ObjectsSteps.Count; i++)
        {
            if (ObjectsSteps[i - 1].EnableStep == true)
            {
                LastEnabled = i;
            }
        }

        //InstantiateTutorialFrame
        if (Step < ObjectsSteps.Count)
        { 
            // Build the frame only while Step is inside the range the list can show.
            InstantiateTutorialFrame(Step); 
        }        
    }

    //Update is called once per frame
    void Update()
    {
        // Both animations read the current step's entry each frame, so they follow Step as soon as
        // ActionComplited changes it.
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

    //Call when action complited
    public void ActionComplited(int StepIndex)
    {
        // Only a completion for the current step counts, so repeated or stale calls for other
        // indices do nothing. Example: with Step 3, ActionComplited(3) destroys frame 3, sets Step
        // to 4 and builds frame 4 if 4 < Count and step 4 is not flagged LastStep.
        if (StepIndex == Step)
        {
            // The frame must be destroyed before Step is incremented, because DestroyTutorialFrame
            // reads the current step's entry to restore the target.
            DestroyTutorialFrame();
            
            // Step is saved below whether or not a new frame was built, so progress past the last
            // shown step is still recorded.
            Step += 1;

            if (Step < ObjectsSteps.Count)
            {              
                if (!ObjectsSteps[Step - 1].LastStep)
                {
                    InstantiateTutorialFrame(Step);
                }
            }         

            //Save this step to playerspref
            PlayerPrefs.SetInt("TutorialConstructorBleeding.Step", Step);

            Debug.Log("To " + Step);  
        }
    }

    //Activation
    public void FindParent(GameObject childObject)
    {
        // Activates every ancestor of childObject up to the root, but not childObject itself, so a
        // target nested in closed parents can be seen.
        if (childObject != null)
        {
            Transform t = childObject.transform;
            
            while (t.parent != null)
            {                  
                // Each parent is activated before moving up one level, which walks the chain until
                // a transform with no parent is reached.
                t.parent.gameObject.SetActive(true);  
                t = t.parent.transform;
            }
        }
    }

    //Instantiate frame for step in tutorial
    private void InstantiateTutorialFrame(int Step)
    {      
        //Find screen
        Screen = ObjectsSteps[Step - 1].Screen;

        //If not load save settings
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
            //Change screen, if needs
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
            {
                // The rest of this method still runs against the objects that exist now.
                SceneManager.LoadScene(Screen);
            }
        }

        //Activate
        FindParent(ObjectsSteps[Step - 1].PointerObject);

        //Activate
        if (ObjectsSteps[Step - 1].ParentForPointer != null)
        {
            // Activate the pointer's parent, since the pointer is instantiated under it.
            if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf)
            {
                ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);
            }
        }

        //If object scale - deactivate animator
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            // The animator is disabled so it does not overwrite the scale that AnimateObjectScale
            // writes each frame. DestroyTutorialFrame re-enables it.
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = false;
                }
            }
        }

        //If pointer object == null, set to interact all another objects
        if (ObjectsSteps[Step - 1].PointerObject == null)
        {
            // A step without a target unlocks every registered button.
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }

        //Check step flag
        if (ObjectsSteps[Step - 1].HavePanel)
        {
            //If exist panel for text set
            if (_InstantiatedPanel == null)
            {
                // The panel is created under ParentForPanel and styled according to which of its
                // components are present. A RectTransform selects the UI path, and otherwise a
                // Renderer selects the world path.
                _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);
                //For RectTransform
                if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
                {
                    // The panel goes to SiblingIndex and, if it has a Canvas, to LayerSorting. The
                    // target is then put one above both values. Example: SiblingIndex 3 and
                    // LayerSorting 10 put the panel at index 3 with order 10 and the target at
                    // index 4 with order 11.
                    _InstantiatedPanel.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex);
                
                    //If Panel with text contains canvas component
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
                
                    if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                    { 
                        // Save the target's sibling index and sort order before changing them, so
                        // DestroyTutorialFrame can put them back. They are saved only on this
                        // panel path.
                        OriginalObjectSibling = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().GetSiblingIndex();
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex + 1);

                        //If Pointer Object contains canvas component
                        if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() != null)
                        {
                            OriginalObjectSortLayer = (int)ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder;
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
                //For Sprite Renderer
                else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
                {
                    // World-space panel: position and scale are set on the transform, and the text
                    // may be a UI Text or a TextMesh.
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
                        // On this path TextPlacement is a world position with z set to 0, whereas
                        // the UI path above uses it as an anchoredPosition.
                        _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                    }
                }
            }
        }

        //Check step flag
        if (ObjectsSteps[Step - 1].HavePointer)
        {
            //If exist pointer 
            if (_InstantiatedPointer == null)
            {
                Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");

                // The pointer is created under ParentForPointer, then its anchors and position are
                // copied from the target, or its anchors are taken from the override values.
                _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);
                //For RectTransform
                if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
                {                
                    //If override anchored
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = (ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
                    _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = (ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;

                    _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
  
                }
                //For Sprite Renderer
                else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
                {
                    _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
                }

                //Set sprite
                Debug.Log("Step fail" + Step + ObjectsSteps[Step - 1].Pointer);
                // Assign the Arrow or Hand sprite to whichever of Image or SpriteRenderer the
                // pointer has.
                switch (ObjectsSteps[Step - 1].Pointer)
                {
                    case PointerType.Arrow: if (_InstantiatedPointer.GetComponent<Image>() != null)
                                            {
                                                _InstantiatedPointer.GetComponent<Image>().sprite = Arrow;
                                            }
                                            else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                                            {
                                                _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Arrow;
                                            }
                                            break;

                    case PointerType.Hand: if (_InstantiatedPointer.GetComponent<Image>() != null)
                                           {
                                               _InstantiatedPointer.GetComponent<Image>().sprite = Hand;
                                           }
                                           else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                                           {
                                               _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Hand;
                                           }
                                           break;
                }

                //Rect transform
                RectTransform ObjectRectTransform = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();

                //Transform (for world objects)
                Transform ObjectTransform = ObjectsSteps[Step - 1].PointerObject.transform;               

                //Sprite Renderer (for world objects)
                SpriteRenderer ObjectSpriteRenderer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();
                
                //Check Side
                switch (ObjectsSteps[Step - 1].Side)
                {
                    // Each side places StartPoint just outside the target's edge, adding half the
                    // target's size, half the pointer's size and Offset, then sets EndPoint a
                    // further Amplitude away. Example for Up: target y 100, heights 80 and 40,
                    // Offset 10 and Amplitude 20 give StartPoint y 170 and EndPoint y 190.
                    case Sides.Up: if (ObjectRectTransform != null) //UI ToScreenFrame
                                   {
                                       StartPoint = new Vector2(ObjectRectTransform.anchoredPosition.x, ObjectRectTransform.anchoredPosition.y + (ObjectRectTransform.sizeDelta.y / 2) + (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2) + ObjectsSteps[Step - 1].Offset);
                                       EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                                       
                                       //If pointer type is arrow, rotate
                                       if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                       {
                                           // Arrow rotations per side are Up -270°, Down -90°,
                                           // Left 180° and Right 0° about z. Hand pointers keep
                                           // their prefab rotation.
                                           _InstantiatedPointer.GetComponent<RectTransform>().transform.rotation = Quaternion.Euler(0f, 0f, -270f);
                                       }
                                        
                                       //Pointer position
                                       _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                                   }
                                   else if (ObjectTransform != null) //World objects
                                   {
                                       // World targets use localPosition plus the SpriteRenderer
                                       // bounds sizes, so this path needs a SpriteRenderer on both
                                       // the target and the pointer.
                                       StartPoint = new Vector2(ObjectTransform.localPosition.x, ObjectTransform.localPosition.y + (ObjectSpriteRenderer.bounds.size.y / 2) + (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2) + ObjectsSteps[Step - 1].Offset);
                                       EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

                                       //If pointer type is arrow, rotate
                                       if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                       {                          
                                           _InstantiatedPointer.transform.transform.rotation = Quaternion.Euler(0f, 0f, -270f);
                                       }

                                       //Pointer position
                                       _InstantiatedPointer.transform.localPosition = StartPoint;
                                   }
                                    // Start each new pointer's bounce from StartPoint.
                                    lerp = 0f;
                                    break;

                    case Sides.Down: if (ObjectRectTransform != null) //UI ToScreenFrame
                                     {
                                        // Down mirrors Up: the pointer is below the target's
                                        // bottom edge and bounces further down.
                                        StartPoint = new Vector2(ObjectRectTransform.anchoredPosition.x, ObjectRectTransform.anchoredPosition.y - (ObjectRectTransform.sizeDelta.y / 2) - (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2) - ObjectsSteps[Step - 1].Offset);
                                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                                        
                                        //If pointer type is arrow, rotate
                                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                        {
                                            _InstantiatedPointer.GetComponent<RectTransform>().transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                                        }
                                        
                                        //Pointer position
                                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                                     }
                                     else if (ObjectTransform != null) //World objects
                                     {
                                        StartPoint = new Vector2(ObjectTransform.localPosition.x, ObjectTransform.localPosition.y - (ObjectSpriteRenderer.bounds.size.y / 2) - (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2) - ObjectsSteps[Step - 1].Offset);
                                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);

                                         //If pointer type is arrow, rotate
                                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                        {                            
                                            _InstantiatedPointer.transform.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                                        }

                                        //Pointer position
                                        _InstantiatedPointer.transform.localPosition = StartPoint;
                                     }

                                     lerp = 0f;
                                     break;

                    case Sides.Left: if (ObjectRectTransform != null) //UI ToScreenFrame
                                     {
                                        // Left uses widths instead of heights, with the pointer
                                        // left of the target and bouncing further left.
                                        StartPoint = new Vector2(ObjectRectTransform.anchoredPosition.x - (ObjectRectTransform.sizeDelta.x / 2) - (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2) - ObjectsSteps[Step - 1].Offset, ObjectRectTransform.anchoredPosition.y);
                                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                                        
                                        //If pointer type is arrow, rotate
                                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                        {
                                            _InstantiatedPointer.GetComponent<RectTransform>().transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                                        }
                                        
                                        //Pointer position
                                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                                     }
                                     else if (ObjectTransform != null) //World objects
                                     {
                                        StartPoint = new Vector2(ObjectTransform.localPosition.x - (ObjectSpriteRenderer.bounds.size.x / 2) - (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2) - ObjectsSteps[Step - 1].Offset, ObjectTransform.localPosition.y);
                                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                                        //If pointer type is arrow, rotate
                                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                        {
                                            _InstantiatedPointer.transform.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                                        }

                                        //Pointer position
                                        _InstantiatedPointer.transform.localPosition = StartPoint;
                                     }

                                     lerp = 0f;
                                     break;

                    case Sides.Right: if (ObjectRectTransform!= null) //UI ToScreenFrame
                                      {
                                        // Right mirrors Left, with the pointer right of the target
                                        // and bouncing further right.
                                        StartPoint = new Vector2(ObjectRectTransform.anchoredPosition.x + (ObjectRectTransform.sizeDelta.x / 2) + (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2) + ObjectsSteps[Step - 1].Offset, ObjectRectTransform.anchoredPosition.y);
                                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                                        //If pointer type is arrow, rotate
                                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                        {
                                            _InstantiatedPointer.GetComponent<RectTransform>().transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                                        }

                                        //Pointer position
                                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                                      }
                                      else if (ObjectTransform != null) //World objects
                                      {
                                        StartPoint = new Vector2(ObjectTransform.localPosition.x + (ObjectSpriteRenderer.bounds.size.x / 2) + (_InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2) + ObjectsSteps[Step - 1].Offset, ObjectTransform.localPosition.y);
                                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                                        //If pointer type is arrow, rotate
                                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                                        {
                                            _InstantiatedPointer.transform.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                                        }

                                        //Pointer position
                                        _InstantiatedPointer.transform.localPosition = StartPoint;
                                      }

                                      lerp = 0f;
                                      break;
                }

                //Set no interactable object for drag
                SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true);
            }
        }
    }

    //Lerp move object
    private void AnimateMove()
    {
        // Ping-pongs lerp between 0 and 1. The value can pass a bound by one frame's step before
        // the next call clamps it and reverses the direction. Vector2.Lerp clamps t, so the
        // pointer never leaves the StartPoint–EndPoint segment.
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
            // Speed 2 covers one sweep in 0.5 s, so a full out-and-back cycle takes 1 s.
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
                // UI pointers move by anchoredPosition, and others by localPosition, matching how
                // StartPoint was computed.
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
            else if (_InstantiatedPointer.transform != null)
            {
                _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
        }
    }

    //Scale
    private void AnimateObjectScale()
    {
        // Same ping-pong as AnimateMove, kept on a separate factor so the pulse and the bounce run
        // independently.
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

        // The scale is uniform in x and y. Assigning the Vector2 result to localScale sets the z
        // scale to 0.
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

    //Destroy tutorial frame
    private void DestroyTutorialFrame()
    {
        //If object scale - activate animator
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            // Re-enable the animator that InstantiateTutorialFrame disabled for scaled steps.
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = true;
                }
            }
        }

        //Return sibling index
        if (ObjectsSteps[Step - 1].PointerObject != null && _InstantiatedPanel != null)
        {
            // Restore the target only when a panel existed, because the original sibling index and
            // sort order are recorded only when a panel is built.
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(OriginalObjectSibling);

                //If Pointer Object contains canvas component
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

        //Destroy pointer, panel with text, text (если есть)
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);
        
        // Clearing the references lets the next InstantiateTutorialFrame create a new panel and
        // pointer.
        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    //Method to init all tutorial buildings
    private void InitTutorialObjects()
    {
        // Registers every Button under Canvas, including inactive ones, as active and
        // interactable. These entries are the objects the Set* methods can lock or unlock.
        Button[] Buttons = Canvas.GetComponentsInChildren<Button>(true);

        //Loop button init
        foreach (Button button in Buttons)
        {
            ObjectStruct TempObjectStruct = new ObjectStruct();
            TempObjectStruct.TutorialObject = button.gameObject;
            TempObjectStruct.Active = true; 
            TempObjectStruct.Interactable = true;

            Objects.Add(TempObjectStruct);
        }

        // Every SearchWindow under Canvas is hidden at startup.
        SearchWindow[] Panels = Canvas.GetComponentsInChildren<SearchWindow>(true);
        
        foreach (SearchWindow panel in Panels)
        {
            panel.gameObject.SetActive(false);
        }
    }

    //Method to set active status
    private void SetActiveState(GameObject Object, bool active, bool exceptive = false)
    {
        // Sets the matching entry to active and, when exceptive is true, sets every other entry to
        // the opposite state. Each struct is copied out, changed and written back, because the
        // list holds value types.
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].TutorialObject.Equals(Object))
            {
                ObjectStruct TempObjectStruct = Objects[i];
                TempObjectStruct.TutorialObject.SetActive(active);
                TempObjectStruct.Active = active;

                Objects[i] = TempObjectStruct;
            }
            else if (exceptive)
            {
                ObjectStruct TempObjectStruct = Objects[i];
                TempObjectStruct.TutorialObject.SetActive(!active);
                TempObjectStruct.Active = !active;

                Objects[i] = TempObjectStruct;
            }
        }
    }

    //Method to set interactable status
    private void SetInteractableState(GameObject Object, bool interactable, bool exceptive = true)
    {
        // exceptive defaults to true, so by default the matched object gets interactable and every
        // other registered object gets the opposite. The frame builder relies on this to leave
        // only the target clickable.
        for (int i = 0; i < Objects.Count; i++)
        {
            if (Objects[i].TutorialObject.Equals(Object))
            {
                ObjectStruct TempObjectStruct = Objects[i];

                //If button than set interactable state
                if (TempObjectStruct.TutorialObject.GetComponent<Button>() != null)
                {
                    // The Button flag is changed only on objects that have a Button, but the
                    // stored Interactable flag is updated on every entry.
                    TempObjectStruct.TutorialObject.GetComponent<Button>().interactable = interactable;
                }

                TempObjectStruct.Interactable = interactable;
                
                Objects[i] = TempObjectStruct;
            }
            else if (exceptive)
            {
                ObjectStruct TempObjectStruct = Objects[i];

                //If button than set interactable state
                if (TempObjectStruct.TutorialObject.GetComponent<Button>() != null)
                {
                    TempObjectStruct.TutorialObject.GetComponent<Button>().interactable = !interactable;
                }

                TempObjectStruct.Interactable = !interactable;
                
                Objects[i] = TempObjectStruct;
            }
        }
    }

    //Method to set active for all objects 
    private void SetActiveForAllObjects(bool active)
    {
        // Applies one active state to every registered object, copying each struct out and writing
        // it back.
        for (int i = 0; i < Objects.Count; i++)
        {
            ObjectStruct TempObjectStruct = Objects[i];
            TempObjectStruct.TutorialObject.SetActive(active);
            TempObjectStruct.Active = active;

            Objects[i] = TempObjectStruct;
        }
    }

    //Method to set interactable for all objects 
    private void SetInteractableForAllObjects(bool interactable)
    {
        // Applies one interactable state to every registered button and to every stored flag.
        for (int i = 0; i < Objects.Count; i++)
        {
            ObjectStruct TempObjectStruct = Objects[i];

            //If button than set interactable state
            if (TempObjectStruct.TutorialObject.GetComponent<Button>() != null)
            {
                TempObjectStruct.TutorialObject.GetComponent<Button>().interactable = interactable;
            }

            TempObjectStruct.Interactable = interactable;

            Objects[i] = TempObjectStruct;
        }
    }

    //On enable
    private void OnEnable()
    {
        //Subscribe to scene
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    //On disable
    private void OnDisable()
    {
        //Unsubscribe from scene
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    //On level finished loading
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
       // Re-activates the tutorial object after a scene load. OnDisable removes this handler, so
       // it runs only while the component is enabled.
       this.gameObject.SetActive(true);
    }

    //Save step
    public static void SaveStep()
    {
        // Persists both Step and Screen. ActionComplited saves only Step.
        PlayerPrefs.SetInt("TutorialConstructorBleeding.Step", Step);
        PlayerPrefs.SetString("TutorialConstructorBleeding.Screen", Screen);

    }

    //Load step
    public static void LoadStep()
    {
        // Without saved data the tutorial starts at step 1 in "Camp".
        Step = PlayerPrefs.GetInt("TutorialConstructorBleeding.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructorBleeding.Screen", "Camp");
    }

    //OnApplicationQuit
    private void OnApplicationQuit()
    {
        // Progress is also saved on quit, on pause and on destroy, so a scene change or app
        // suspension keeps the current step.
        SaveStep();
    }

    private void OnApplicationPause(bool pause)
    {
        // Save only when the app is being paused, not when it resumes.
        if (pause == true)
        {
            SaveStep();
        }
    }

    //OnDestroy
    private void OnDestroy()
    {
        SaveStep();
    }
 
}
