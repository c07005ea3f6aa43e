/*
 * Runs a step-by-step tutorial overlay in which each entry of ObjectsSteps describes a target
 * object, an optional text panel and an optional moving pointer, and the 1-based static Step
 * selects the live entry. Awake reads the saved step from PlayerPrefs. Start then checks the
 * current mission and the player's resources, moves Step to an enabled entry and builds that
 * step's frame, while Update moves the pointer back and forth every frame. Other code reports
 * progress through ActionComplited, which tears the frame down, advances and persists Step, and
 * builds the next frame. The quit, pause and destroy handlers save the step and set a PlayerPrefs
 * flag that makes later Awake calls destroy this object.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System;
using Firebase.Analytics;


public class TutorialConstructorCraftBonfire : MonoBehaviour {

    /// <summary>
    /// Root UI object that InitTutorialObjects searches: its child Buttons are recorded in Objects
    /// and its SearchWindow children are hidden.
    /// </summary>
    [SerializeField] GameObject Canvas;

    /// <summary>
    /// Static 1-based number of the highest step found in Start whose entry has EnableStep set;
    /// being static, it is shared by every instance of this component.
    /// </summary>
    public static int LastEnabled = 0;

    /// <summary>
    /// Cloned under the step's ParentForPanel; the clone must contain a child named "Text", because
    /// InstantiateTutorialFrame looks it up by that name to set the localized text.
    /// </summary>
    [SerializeField] GameObject TutorialPanelPrefab;
    [SerializeField] GameObject TutorialPointerPrefab;

    [SerializeField] Sprite Arrow;
    [SerializeField] Sprite Hand;


    /// <summary>
    /// Clones of the panel and pointer for the current step. Null means no frame is shown, which
    /// lets InstantiateTutorialFrame create new ones; DestroyTutorialFrame clears them again.
    /// </summary>
    GameObject _InstantiatedPanel = null, _InstantiatedPointer = null;
    /// <summary>
    /// Two ends of the pointer's back-and-forth path, in the pointer parent's space
    /// (anchoredPosition for UI, localPosition for sprites), set per step by the Side switch.
    /// </summary>
    Vector2 StartPoint, EndPoint;

    /// <summary>
    /// Interpolation factor between StartPoint and EndPoint, kept within 0..1 by AnimateMove and
    /// reset to 0 whenever a pointer is placed.
    /// </summary>
    float lerp = 0;

    float scale = 0;

    /// <summary>
    /// Target's localScale captured before a scaled step so DestroyTutorialFrame can put it back
    /// exactly.
    /// </summary>
    float originalXScale, originalYScale, originalZScale;

    public bool scaleEnabled = false;

    /// <summary>
    /// Target's sibling index and sorting order from before it was raised above the panel;
    /// DestroyTutorialFrame restores them under the same conditions in which they were saved.
    /// </summary>
    int OriginalObjectSibling;
    int OriginalObjectSortLayer;

    /// <summary>
    /// True while lerp is rising toward EndPoint, false while it falls back toward StartPoint.
    /// </summary>
    bool lerpDirection = false;
    bool scaleDirection = false;
    bool notInstantNext = false;

    int PointerObjectSibling;

    public static TutorialConstructor instance;


    /// <summary>
    /// Inspector configuration for one step; entry i describes step i + 1, so step n is always read
    /// as ObjectsSteps[n - 1].
    /// </summary>
    [System.Serializable]
    public struct StepStruct
    {

        /// <summary>
        /// The object the step highlights: it is raised above the panel, the pointer is placed
        /// beside it, and it may be rescaled.
        /// </summary>
        public GameObject PointerObject;

        public string TextMark;

        [Header("Screen Name")]
        public string Screen;

        [Header("Panel with text")]
        public GameObject ParentForPanel;

        /// <summary>
        /// For a UI panel, PanelPlacement becomes anchoredPosition; for a renderer panel, it
        /// becomes localPosition. PanelSize is applied as localScale in both cases.
        /// </summary>
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;

        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;

        /// <summary>
        /// Sibling index and sorting order for the panel; the target is placed one above both
        /// (SiblingIndex + 1, LayerSorting + 1) so it draws over the panel.
        /// </summary>
        public int SiblingIndex;
        public int LayerSorting;

        public bool HavePanel;

        /// <summary>
        /// When set, the panel's "Text" child is moved to TextPlacement: as anchoredPosition for UI
        /// panels, as world position for renderer panels.
        /// </summary>
        public bool OverrideTextPosition;
        public Vector2 TextPlacement;

        [Header("Pointer")]
        public GameObject ParentForPointer;

        public PointerType Pointer;
        public Sides Side;

        /// <summary>
        /// When true, the pointer uses PointerAnchorMin/Max; otherwise it copies the target's own
        /// anchors, so its anchoredPosition is measured in the same frame as the target's.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;

        /// <summary>
        /// Extra gap beyond the target's edge, in the same units as the position being set.
        /// </summary>
        public float Offset;
        /// <summary>
        /// Distance the pointer travels from StartPoint, away from the target.
        /// </summary>
        public float Amplitude;
        /// <summary>
        /// Rate, per second, at which lerp changes in AnimateMove; for example, 2 takes the pointer
        /// from one end to the other in half a second.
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
        /// Marks the entry at which the tutorial ends: reaching it restores interactivity, saves
        /// the step and builds no frame.
        /// </summary>
        public bool LastStep;
    }

    /// <summary>
    /// Record for one Button found under Canvas; InitTutorialObjects creates each with Active and
    /// Interactable set to true.
    /// </summary>
    [System.Serializable]
    public struct ObjectStruct
    {
        public GameObject TutorialObject;
        public bool Active;
        public bool Interactable;
        public int Sibling;
    }

    public enum PointerType
    {
        Arrow, Hand, None
    }

    public enum Sides
    {
        Up, Down, Left, Right
    }

    /// <summary>
    /// Filled in Awake with every Button under Canvas, inactive ones included; entries are only
    /// appended, never removed.
    /// </summary>
    public List<ObjectStruct> Objects = new List<ObjectStruct>();

    public List<StepStruct> ObjectsSteps = new List<StepStruct>();

    /// <summary>
    /// Current 1-based step, static and persisted under the "TutorialConstructorCraftBonfire.Step"
    /// key; ObjectsSteps[Step - 1] is the live entry.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// Replaced with ObjectsSteps.Count each time Start gets past the early exit.
    /// </summary>
    public static int LastStep = 17;
    public static string Screen = "Camp";
    public static int StartStep = 1;
    public static int EndStep = 1;

    /// <summary>
    /// Set when InstantiateTutorialFrame gave the target its own Canvas and GraphicRaycaster, so
    /// DestroyTutorialFrame knows to remove them; it is static, so it is shared across instances.
    /// </summary>
    private static bool ComponentsAdded;

    public void AppearPoint()
    {

        // Reactivates this object when the current mission's name equals a fixed key. Unlike
        // Check, it does not test resources. On the object's first activation, Unity then runs
        // Awake and Start, which build the frame.
        if (Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.13"))
        {
            if (this.gameObject != null)
            {
                this.gameObject.SetActive(true);
            }
            
        }
   
    }

    void Check()
    {
        // Hides the object unless the current mission matches the key and the player holds at
        // least 3 water, 2 branches and 1 fruit; for example, 3 water, 1 branch and 1 fruit fails
        // the branch test and hides it.
        if(!Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.13") || PersonResources.GetResource(PersonResources.AvailibleResources.Water) < 3 || PersonResources.GetResource(PersonResources.AvailibleResources.Branches) < 2 || PersonResources.GetResource(PersonResources.AvailibleResources.Fruits) < 1)
        {
            this.gameObject.SetActive(false);

        }
    }


    void Awake ()
    {
        // Once the flag is 1, the tutorial has already been shown. Destroy only takes effect after
        // the current frame, so InitTutorialObjects and LoadStep below still run.
        if(PlayerPrefs.GetInt("FirstPointInstantiated.Bonfire", 0) == 1)
        {
            Destroy(this.gameObject);
        }
        InitTutorialObjects();
        LoadStep();
        
    }

    
    void Start()
    {
       
       
        // Runs first so the activeSelf test below reflects both the mission and the resource
        // requirements.
        Check();


        if (this.gameObject.activeSelf)
        {
            // Reloads from PlayerPrefs so Step is the saved value, even if the static was changed
            // after Awake.
            LoadStep();

            // With 10 entries, any saved Step of 9 or more hides the object and stops here, so no
            // frame is built for the last two entries from a saved state.
            if(Step >= ObjectsSteps.Count - 1)
            {
                this.gameObject.SetActive(false);
                return;
            }

            // Everything after this line runs only when Step is at most Count - 2.
            LastStep = ObjectsSteps.Count;

            if (Step >= ObjectsSteps.Count)
            {
                this.gameObject.SetActive(false);
            }

            Debug.Log("StepOnStart " + Step);

            // Searches forward for an enabled entry. The test reads index EnableStepIndex - 1, and
            // EnableStepIndex grows by one each pass. For example, with Step 3 and entries 2 and 3
            // disabled but entry 4 enabled, Step becomes 5. If the loop ends without a match, Step
            // keeps its value.
            int EnableStepIndex = Step;

            for (int i = EnableStepIndex; i < ObjectsSteps.Count; i++)
            {
                if (ObjectsSteps[EnableStepIndex - 1].EnableStep)
                {
                    Step = EnableStepIndex;
                    LastEnabled = EnableStepIndex;
                    break;
                }
                EnableStepIndex++;
            }

            // Leaves LastEnabled at the highest i from 1 to Count - 1 whose entry i - 1 is
            // enabled; entry Count - 1 is not examined by this loop.
            for(int i = 1; i < ObjectsSteps.Count; i++)
            {
                if (ObjectsSteps[i - 1].EnableStep)
                {
                    LastEnabled = i;
                }
            }

            
        
            if (Step < ObjectsSteps.Count)
            {
                // Builds the panel and pointer for the chosen step.
                InstantiateTutorialFrame(Step);
            }

            // Needs an InteractiveButtonsControl somewhere in the loaded scenes; DisableAll is
            // called on it once the first frame is up.
            FindObjectOfType<InteractiveButtonsControl>().DisableAll();

        }
        
    }

    void Update()
    {
        // The Step < Count guard keeps ObjectsSteps[Step - 1] inside the list. Each frame, the
        // pointer moves if the live entry has HavePointer, and the scale routine runs if it has
        // HaveScale.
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
    /// Проверка завершения этапа
    /// </summary>
    public void ActionComplited(int StepIndex)
    {

        // Only the live step can be completed: a call with any other StepIndex, or while this
        // object is inactive, does nothing, so repeated or stale reports are ignored. The frame is
        // destroyed before Step++ because DestroyTutorialFrame reads the entry of the step being
        // left.
        if (this.gameObject.activeSelf &&   StepIndex == Step)
        {
            DestroyTutorialFrame();
            // Sends one analytics event per completed step, with the step number in the message.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Туториал", "Готовка на костре", "Шаг " + Step + " Пройден");
            // From here on, ObjectsSteps[Step - 1] is the entry just entered; for example,
            // finishing step 4 makes Step 5 and reads entry 4.
            Step++;

            // Sends a second analytics event when the newly entered entry is flagged as the last
            // step.
            if (ObjectsSteps[Step - 1].LastStep)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на крафт на костре");
            }



            // At the end of the tutorial, all objects are made interactable again and both Step
            // and Screen are persisted.
            if (ObjectsSteps[Step - 1].LastStep )
            {

                SetInteractableForAllObjects(true);
                SaveStep();
            }
           

 

            // Builds the next frame only when another entry exists and it isn't the final one.
            if (Step < ObjectsSteps.Count)
            {
                if (!ObjectsSteps[Step - 1].LastStep)
                {
                    InstantiateTutorialFrame(Step);
                }
            }
            // Step is written on every advance, while Screen is only written through SaveStep.
            PlayerPrefs.SetInt("TutorialConstructorCraftBonfire.Step", Step);
            Debug.Log("To " + Step);
        }

    }


    public void FindParent(GameObject childObject)
    {
        if(childObject != null)
        {
            // Walks from the object up to the root and activates any inactive ancestor so the
            // target can become visible; the object's own active state is left unchanged, and a
            // null argument does nothing.
            for(Transform scanObject = childObject.transform; scanObject.parent != null; scanObject = scanObject.parent.transform)
            {
                if(scanObject.parent.gameObject.activeSelf == false)
                {
                    scanObject.parent.gameObject.SetActive(true);
                }
            }

        }
        
    }

    /// <summary>
    /// The parameter hides the static Step; both callers pass Step itself, so they hold the same
    /// value. The order matters: the original scale is captured first, then the scene is loaded,
    /// ancestors are activated, and only then are the panel and pointer built.
    /// </summary>
    void InstantiateTutorialFrame(int Step)
    {

        // Stores the target's scale before any scaling so DestroyTutorialFrame can restore it;
        // scaleEnabled is only set when the target is a UI element.
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    originalXScale = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale.x;
                    originalYScale = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale.y;
                    originalZScale = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale.z;
                    scaleEnabled = true;
                }
            }
        }

        // Screen is updated even when scene loading is skipped, so SaveStep stores the scene of
        // the current step.
        Screen = ObjectsSteps[Step - 1].Screen;
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
            {
                // LoadScene takes effect on the next frame, so the rest of this method still works
                // on the objects of the current scene.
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

        // Turns the target's Animator off so it can't drive the target's transform during the
        // step; DestroyTutorialFrame turns it back on.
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

        // A step without a target has nothing to point at, so interactivity is restored for all
        // objects.
        if (ObjectsSteps[Step - 1].PointerObject == null)
        {
            Debug.Log("Set to interact");

            SetInteractableForAllObjects(true);
        }

        // When the target has neither a Canvas nor a GraphicRaycaster, it gets its own sorting
        // Canvas (order 1) plus a raycaster, so it can draw on its own layer and still receive
        // clicks. ComponentsAdded records this so the components are removed later.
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
   


        // The panel is built at most once per frame; ParentForPanel must be set on any entry with
        // HavePanel.
        if (ObjectsSteps[Step - 1].HavePanel && _InstantiatedPanel == null)
        {
            _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);

            //On UI element
            if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
            { 
 

                // UI branch: the panel is placed by sibling index, sorting order, anchors, pivot
                // and scale, all taken from the entry.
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

                // Fills the panel's "Text" child with the localized string for TextMark.
                _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);

                // Saves the target's current sibling index and sorting order before raising it.
                // For example, LayerSorting 5 puts the panel at 5 and the target at 6. If the
                // Canvas was added above, the saved order is its value of 1.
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
            //If sprite renderer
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
                    // Unlike the UI branch, this sets the text's world position, not an anchored
                    // one.
                    _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                }

            }
          

        }
   

        // The pointer is built at most once per frame. ParentForPointer and PointerObject must
        // both be set on any entry with HavePointer, because both are dereferenced below without
        // checks.
        if (ObjectsSteps[Step - 1].HavePointer && _InstantiatedPointer == null)
        {
            Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");
            _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);

            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                // Anchors are copied from the target unless overridden, and the target's
                // anchoredPosition is copied too, so the pointer starts at the target's centre
                // before the Side switch moves it.
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;

                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
            }
            else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
            {
                _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
            }
            Debug.Log("Step fail" + Step + ObjectsSteps[Step - 1].Pointer);
            // Picks the sprite. For None, an Image pointer loses its sprite and becomes fully
            // transparent, and a SpriteRenderer pointer loses its sprite; in both cases the
            // pointer object still exists and still moves.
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
                        _InstantiatedPointer.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                    }
                    else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                    {
                        _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = null;
                        
                    }

                    break;
            }

            RectTransform _PointedObjectRectTransform = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
            Transform _PointedObjectTransform = ObjectsSteps[Step - 1].PointerObject.transform;
            SpriteRenderer _PointedObjectSpriteRenderer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();

            // Places the pointer just past one edge of the target. For Up, with the target at
            // (100, 50) and 80 high, a pointer 40 high, Offset 10 and Amplitude 20: StartPoint is
            // (100, 50 + 40 + 20 + 10) = (100, 120) and EndPoint is (100, 140). Arrow pointers are
            // then rotated: Up -270°, Down -90°, Left 180°, Right 0°.
            switch (ObjectsSteps[Step - 1].Side)
            {
                case Sides.Up:
                    {
                        if (_PointedObjectRectTransform != null)
                        {
                            StartPoint = new Vector2(_PointedObjectRectTransform.anchoredPosition.x, _PointedObjectRectTransform.anchoredPosition.y + (_PointedObjectRectTransform.sizeDelta.y / 2) + (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2) + ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_PointedObjectTransform != null)
                        {
                            // Sprite path: edge distances come from world-space bounds, so the
                            // target must have a SpriteRenderer and the pointer clone must have
                            // one as well.
                            StartPoint = new Vector2(_PointedObjectTransform.localPosition.x, _PointedObjectTransform.localPosition.y + _PointedObjectSpriteRenderer.bounds.size.y / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 + ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }

                        // Resetting lerp starts the motion at StartPoint, matching the position
                        // just set.
                        lerp = 0;

                        break;
                    }
                case Sides.Down:
                    {
                        if (_PointedObjectRectTransform != null)
                        {
                            // Down mirrors Up: the half heights and the offset are subtracted, and
                            // EndPoint lies a further Amplitude lower.
                            StartPoint = new Vector2(_PointedObjectRectTransform.anchoredPosition.x, _PointedObjectRectTransform.anchoredPosition.y - (_PointedObjectRectTransform.sizeDelta.y / 2) - (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2) - ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_PointedObjectTransform != null)
                        {
      
                            StartPoint = new Vector2(_PointedObjectTransform.localPosition.x, _PointedObjectTransform.localPosition.y - _PointedObjectSpriteRenderer.bounds.size.y / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 - ObjectsSteps[Step - 1].Offset);
                            EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -90);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }

     

                        lerp = 0;

                        break;
                    }
                case Sides.Left:
                    {
                        if (_PointedObjectRectTransform != null)
                        {
                            // Left works on x: the half widths and the offset are subtracted, and
                            // EndPoint lies a further Amplitude to the left.
                            StartPoint = new Vector2(_PointedObjectRectTransform.anchoredPosition.x - (_PointedObjectRectTransform.sizeDelta.x / 2) - (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2) - ObjectsSteps[Step - 1].Offset, _PointedObjectRectTransform.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_PointedObjectTransform != null)
                        {
                            StartPoint = new Vector2(_PointedObjectTransform.localPosition.x - _PointedObjectSpriteRenderer.bounds.size.x / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 - ObjectsSteps[Step - 1].Offset, _PointedObjectTransform.localPosition.y);
                            EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 180);
                            }

                            _InstantiatedPointer.transform.localPosition = StartPoint;
                        }

                        lerp = 0;

                        break;
                    }
                case Sides.Right:
                    {

                        if (_PointedObjectRectTransform != null)
                        {
                            // Right adds the half widths and the offset on x, and EndPoint lies a
                            // further Amplitude to the right.
                            StartPoint = new Vector2(_PointedObjectRectTransform.anchoredPosition.x + (_PointedObjectRectTransform.sizeDelta.x / 2) + (_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2) + ObjectsSteps[Step - 1].Offset, _PointedObjectRectTransform.anchoredPosition.y);
                            EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

                            if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            {
                                _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                            }

                            _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                        }
                        else if (_PointedObjectTransform != null)
                        {
                            StartPoint = new Vector2(_PointedObjectTransform.localPosition.x + _PointedObjectSpriteRenderer.bounds.size.x / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 + ObjectsSteps[Step - 1].Offset, _PointedObjectTransform.localPosition.y);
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
            }

            SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true, true);
        }
   
    }

    void AnimateMove()
    {
        // Ping-pong motion: at either end, lerp is clamped and its direction flips, then it moves
        // by deltaTime * Speed. With Speed 2, a full cycle out and back takes about one second.
        // Any overshoot past 0 or 1 is clamped on the next frame, and Vector2.Lerp clamps it as
        // well.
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

        if (lerpDirection == true)
        {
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
                // Converting a Vector2 to a localPosition sets z to 0.
                _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
        }
    }

    void AnimateObjectScale()
    {
        Vector2 desiredScale = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart);
        Vector2 desiredScaleEnd = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);
        if (scaleEnabled)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    float scalechah = ObjectsSteps[Step - 1].Speed * Time.time / 7;
                    float dadsad = ObjectsSteps[Step - 1].ScaleEnd - ObjectsSteps[Step - 1].ScaleStart;

                }
                else if (ObjectsSteps[Step - 1].PointerObject != null)
                {
                    if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                    {
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.one;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes InstantiateTutorialFrame for the step in Step, so it must run before Step changes.
    /// </summary>
    void DestroyTutorialFrame()
    {
        if (ComponentsAdded)
        {
            // The raycaster is removed before the Canvas because it depends on the Canvas
            // component.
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

        // Puts back the scale saved when the frame was built and re-enables the Animator that was
        // turned off.
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    scaleEnabled = false;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = new Vector3(originalXScale, originalYScale, originalZScale);
                }
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = true;
                }
            }

        }

        // Sibling index and sorting order are restored only when a UI panel exists, which mirrors
        // the condition under which they were saved.
        if (ObjectsSteps[Step - 1].PointerObject != null && _InstantiatedPanel != null && _InstantiatedPanel.GetComponent<RectTransform>() != null)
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

        // DestroyImmediate removes both objects at once, so a frame built later in the same
        // ActionComplited call doesn't overlap them. Nulling the fields lets the null checks in
        // InstantiateTutorialFrame create new ones.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);

        _InstantiatedPointer = null;
        _InstantiatedPanel = null;

    }

    void InitTutorialObjects()
    {
        // Passing true includes inactive Buttons.
        Button[] ObjectsButton = Canvas.GetComponentsInChildren<Button>(true);

        foreach (Button ScanObject in ObjectsButton)
        {
            ObjectStruct newObjectStruct = new ObjectStruct();
            newObjectStruct.TutorialObject = ScanObject.gameObject;
            newObjectStruct.Active = true;
            newObjectStruct.Interactable = true;

            Objects.Add(newObjectStruct);
        }

        // Hides every SearchWindow under Canvas, inactive ones included, at startup.
        SearchWindow[] Searches = Canvas.GetComponentsInChildren<SearchWindow>(true);

        foreach (SearchWindow ScanObject in Searches)
        {
            ScanObject.gameObject.SetActive(false);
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

    public static void SaveStep()
    {
        // Persists Step and Screen; LoadStep reads them back, defaulting to step 1 and "Camp" when
        // nothing has been saved.
        PlayerPrefs.SetInt("TutorialConstructorCraftBonfire.Step", Step);
        PlayerPrefs.SetString("TutorialConstructorCraftBonfire.Screen", Screen);
    }

    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialConstructorCraftBonfire.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructorCraftBonfire.Screen", "Camp");
    }

    private void OnApplicationQuit()
    {
        // If this object is active when the application quits, the flag is set to 1 so the next
        // Awake destroys the object. The step is saved either way.
        if (this.gameObject.activeSelf)
        {
            if(PlayerPrefs.GetInt("FirstPointInstantiated.Bonfire", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstPointInstantiated.Bonfire", 1);
                Debug.Log("Setted");
            }
        }
        SaveStep();
    }

    private void OnApplicationPause(bool pause)
    {
        // On pause, the flag is set without checking activeSelf, unlike in the quit and destroy
        // handlers.
        if (pause)
        {
            if (PlayerPrefs.GetInt("FirstPointInstantiated.Bonfire", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstPointInstantiated.Bonfire", 1);
                Debug.Log("Setted");
            }
            SaveStep();
        }
    }

    private void OnDestroy()
    {
        // OnDestroy also runs when the scene unloads, so leaving the scene while this object is
        // active sets the flag as well.
        if (this.gameObject.activeSelf)
        {
            if (PlayerPrefs.GetInt("FirstPointInstantiated.Bonfire", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstPointInstantiated.Bonfire", 1);
                Debug.Log("Setted");
            }
        }
        SaveStep();
    }
}
