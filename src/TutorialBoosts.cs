/*
 * Runs a step-by-step tutorial overlay whose steps are configured in the inspector as a list of
 * StepStruct entries, each naming a target object, a localized text panel, an animated pointer and
 * an optional pulsing scale. Awake deactivates the component unless the current mission and the
 * player's resources meet fixed conditions, then restores the saved step from PlayerPrefs. Start
 * moves forward to the first enabled step and builds its frame, and Update animates the pointer
 * and the target's scale every frame. Gameplay code calls ActionComplited with the index of the
 * step it just performed, which tears down the current frame, advances the shared static Step,
 * builds the next frame and saves progress. Step and Screen are static, are written to PlayerPrefs
 * on quit, pause and destroy, and every scene load reactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

using Firebase.Analytics;

public class TutorialBoosts : MonoBehaviour
{
    /// <summary>
    /// Root searched by InitTutorialObjects for buttons and SearchWindow components, including
    /// inactive children.
    /// </summary>
    [SerializeField] GameObject Canvas;

    /// <summary>
    /// One-based step number, so ObjectsSteps[Step - 1] is the current entry; being static, it is
    /// shared by all instances and survives scene loads, and Awake replaces it with the saved
    /// value.
    /// </summary>
    public static int Step = 1;
    /// <summary>
    /// `new()` on an int gives 0. Start sets this to the highest index ui below Count whose entry
    /// ui - 1 has EnableStep; with Count 5 and EnableStep set on entries 0 and 2, it ends as 3.
    /// </summary>
    public static int LastEnabled = new();
    /// <summary>
    /// Start overwrites this with ObjectsSteps.Count.
    /// </summary>
    public static int LastStep = 17;
    /// <summary>
    /// Scene name of the step now shown; SaveStep persists it, and "Camp" matches LoadStep's
    /// fallback.
    /// </summary>
    public static string Screen = "Camp";
    public static int StartStep = 1;
    public static int EndStep = 1;

    /// <summary>
    /// Each is instantiated at most once per step, tracked by _InstantiatedPanel and
    /// _InstantiatedPointer.
    /// </summary>
    [SerializeField] GameObject TutorialPanelPrefab;
    [SerializeField] GameObject TutorialPointerPrefab;

    /// <summary>
    /// Assigned to the pointer's Image or SpriteRenderer according to the step's PointerType.
    /// </summary>
    [SerializeField] Sprite Arrow;
    [SerializeField] Sprite Hand;

    /// <summary>
    /// Live panel and pointer of the current frame, or null when none is shown; the null checks in
    /// InstantiateTutorialFrame keep a step from creating a second copy.
    /// </summary>
    GameObject _InstantiatedPanel;
    GameObject _InstantiatedPointer;

    /// <summary>
    /// Ends of the pointer's bounce, computed once per frame build and read every Update by
    /// AnimateMove.
    /// </summary>
    Vector2 StartPoint, EndPoint;
    /// <summary>
    /// Interpolation parameters kept in the range 0 to 1 and moved back and forth by AnimateMove
    /// and AnimateObjectScale.
    /// </summary>
    float lerp, scale;
    /// <summary>
    /// The target's sibling index and sorting order from before it was raised above the panel,
    /// restored by DestroyTutorialFrame.
    /// </summary>
    int OriginalObjectSibling, OriginalObjectSortLayer;

    /// <summary>
    /// True while the matching parameter is rising toward 1, false while it falls toward 0.
    /// </summary>
    bool lerpDirection, scaleDirection;

    /// <summary>
    /// One entry per Button found under Canvas, filled by InitTutorialObjects.
    /// </summary>
    public List<ObjectStruct> Objects = new();

    bool notInstantNext = new();

    int PointerObjectSibling;

    /// <summary>
    /// Inspector-configured steps; entry i belongs to step number i + 1.
    /// </summary>
    public List<StepStruct> ObjectsSteps = new();

    /// <summary>
    /// Chooses the pointer sprite, and only Arrow pointers are rotated toward their side.
    /// </summary>
    public enum PointerType
    {
        Arrow,
        Hand
    }

    /// <summary>
    /// The side of the target where the pointer is placed, which is also the direction it bounces
    /// away from the target.
    /// </summary>
    public enum Sides
    {
        Up,
        Down,
        Left,
        Right
    }

    public static TutorialConstructor instance;

    /// <summary>
    /// Each failed check deactivates the object but does not return, so InitTutorialObjects and
    /// LoadStep still run afterwards.
    /// </summary>
    void Awake()
    {
        // The tutorial applies only while the current mission's name equals this key.
        if (!Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.7"))
        {
            gameObject.SetActive(false);
        }
        // Requires at least 2 PieceOfMetal, 1 Branches and 2 Rope.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.PieceOfMetal) < 2)
        {
            gameObject.SetActive(false);
        }
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Branches) < 1)
        {
            gameObject.SetActive(false);
        }
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Rope) < 2)
        {
            gameObject.SetActive(false);
        }

        // Buttons are collected before the saved step is read, so Objects is filled even when the
        // object ends up inactive.
        InitTutorialObjects();
        LoadStep();
        // With 10 entries, a saved Step of 9 or more deactivates the object here.
        if (Step >= ObjectsSteps.Count - 1)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Later code compares Step against this count.
        LastStep = ObjectsSteps.Count;

        if (Step >= ObjectsSteps.Count)
        {
            gameObject.SetActive(false);
        }

        // Scans forward from the saved step for the first entry with EnableStep. The loop stops
        // below Count, and if nothing matches Step keeps its value; for example, with Step 2,
        // entries 1 and 2 false and entry 3 true, Step becomes 4.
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

        // Recomputes LastEnabled over every entry, overwriting any value set by the scan above.
        for (int ui = 1; ui < ObjectsSteps.Count; ui++)
        {
            if (ObjectsSteps[ui - 1].EnableStep)
            {
                LastEnabled = ui;
            }
        }

        // Because Step must be below Count, the final entry is never shown as a frame.
        if(Step < ObjectsSteps.Count)
        InstantiateTutorialFrame(Step);
    }

    /// <summary>
    /// Runs the pointer and scale animations only for steps that request them.
    /// </summary>
    void Update()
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
    /// Gameplay code reports a finished step here. Calls made while the object is inactive, or with
    /// an index other than the current Step, are ignored so they cannot advance the tutorial. The
    /// frame is destroyed before Step is incremented, because DestroyTutorialFrame reads
    /// ObjectsSteps[Step - 1] to restore the target.
    /// </summary>
    public void ActionComplited(int StepIndex)
    {
        if (gameObject.activeSelf == true)
        {
            if (StepIndex == Step)
            {
                DestroyTutorialFrame();

                // Logs an analytics event whose value contains the finished step number.
                FirebaseAnalytics.LogEvent("Туториал", "Крафт на камне", "Шаг " + Step + " Пройден");

                // From here on, ObjectsSteps[Step - 1] is the next entry.
                Step++;
                // A next entry flagged LastStep restores interaction on every object, and the
                // check below builds no frame for it.
                if (ObjectsSteps[Step - 1].LastStep)
                {

                    SetInteractableForAllObjects(true);
                }

                if (Step < ObjectsSteps.Count)
                {
                    if (!ObjectsSteps[Step - 1].LastStep)
                    {
                        InstantiateTutorialFrame(Step);
                    }
                }
                // Only the step is saved here; Screen is persisted by SaveStep on quit, pause and
                // destroy.
                PlayerPrefs.SetInt("TutorialBoosts.Step", Step);
                Debug.Log("To " + Step);
            }
        }
    }

    /// <summary>
    /// Activates every ancestor of the given object so the target can be seen; the object's own
    /// active state is left as it is, and a null argument does nothing.
    /// </summary>
    public void FindParent(GameObject childObject)
    {
        if (childObject != null)
        {
            Transform t = childObject.transform;

            while (t.parent != null)
            {
                t.parent.gameObject.SetActive(true);
                t = t.parent.transform;
            }
        }
    }

    /// <summary>
    /// The parameter hides the static Step, but callers pass Step, so both index the same entry.
    /// </summary>
    private void InstantiateTutorialFrame(int Step)
    {

        // Recorded so SaveStep stores the scene belonging to the step on screen.
        Screen = ObjectsSteps[Step - 1].Screen;

        // Switches to the step's scene unless the step opts out; a scene load raises sceneLoaded,
        // which OnLevelFinishedLoading handles by reactivating this object.
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting) {
            if (!SceneManager.GetActiveScene().name.Equals(Screen)) {
                SceneManager.LoadScene(Screen);
            }
        }

        // The pointer target must be visible before its position and size are read.
        FindParent(ObjectsSteps[Step - 1].PointerObject);

        if (ObjectsSteps[Step - 1].ParentForPointer != null)
            if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf) ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);

        // The target's Animator is turned off while the scale pulse runs so the animation does not
        // overwrite the scale set by AnimateObjectScale; DestroyTutorialFrame turns it back on.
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

        // A step without a target restores interaction on every object.
        if (ObjectsSteps[Step - 1].PointerObject == null)
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }

        // When the target has neither a Canvas nor a GraphicRaycaster, one of each is added with
        // override sorting at order 1, so the target draws and takes clicks on its own.
        // ComponentsAdded records this so DestroyTutorialFrame removes them afterwards.
        if (ObjectsSteps[Step - 1].PointerObject != null)
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() == null)
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>() == null)
                {
                    ObjectsSteps[Step - 1].PointerObject.AddComponent<Canvas>();
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().overrideSorting = true;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = 1;
                    ObjectsSteps[Step - 1].PointerObject.AddComponent<GraphicRaycaster>();
                    ComponentsAdded = true;
                }

        // The panel is created only when the step requests one and none exists yet.
        if (ObjectsSteps[Step - 1].HavePanel && _InstantiatedPanel == null)
        {
            _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);

            // A RectTransform marks a UI panel; otherwise the renderer branch below handles a
            // world-space panel.
            if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
            {
                // The panel goes to SiblingIndex and sort order LayerSorting, and the target
                // further down goes to SiblingIndex + 1 and LayerSorting + 1 so it draws above the
                // panel; with 3 and 10 the panel sits at sibling 3 with order 10 and the target at
                // sibling 4 with order 11.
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
                // The panel text comes from Localizator using the step's TextMark key and goes
                // into the panel's child named "Text".
                _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);


                if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    // Saved before the target is moved so DestroyTutorialFrame can put it back.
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
                    // Sprite targets have no sibling order in the UI, so only their sorting order
                    // is raised above the panel.
                    OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1;
                }

                // Optional manual placement of the text inside a UI panel.
                if (ObjectsSteps[Step - 1].OverrideTextPosition)
                    _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
            }
            else
            {

                // World-space panel: order, local position and scale come from the same step
                // fields the UI branch uses.
                if (_InstantiatedPanel.GetComponent<Renderer>() != null)
                {
                    _InstantiatedPanel.GetComponent<Renderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;
                    _InstantiatedPanel.transform.localPosition = ObjectsSteps[Step - 1].PanelPlacement;
                    _InstantiatedPanel.transform.localScale = ObjectsSteps[Step - 1].PanelSize;

                    if (_InstantiatedPanel.transform.Find("Text").GetComponent<Text>() != null)
                    {
                        // Either a UI Text or a TextMesh child receives the localized string,
                        // whichever is present.
                        _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
                    }
                    else if (_InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>() != null)
                    {
                        _InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
                    }

                    if (ObjectsSteps[Step - 1].OverrideTextPosition)
                    {
                        // In this branch the override sets the text's world position, unlike the
                        // anchoredPosition used for UI panels.
                        _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                    }
                }
            }
        }

        // The pointer is created only when the step requests one and none exists yet.
        if (ObjectsSteps[Step - 1].HavePointer && _InstantiatedPointer == null)
        {
            Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");
            // The pointer becomes a child of ParentForPointer, the same object activated earlier
            // in this method.
            _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);

            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                // Anchors are either taken from the step or copied from the target, so the
                // target's anchoredPosition is measured in the same frame of reference as the
                // pointer's.
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMin = ((ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin);
                _InstantiatedPointer.GetComponent<RectTransform>().anchorMax = ((ObjectsSteps[Step - 1].OverrideAnchored) ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax);
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
            }
            else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
            {
                // A world-space pointer starts on the target's local position.
                _InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
            }
            Debug.Log("Step fail" + Step + "" + ObjectsSteps[Step - 1].Pointer);
            // UI pointers get the sprite through Image and world pointers through SpriteRenderer.
            switch (ObjectsSteps[Step - 1].Pointer)
            {
                case PointerType.Arrow: if (_InstantiatedPointer.GetComponent<Image>() != null)
                    {
                        _InstantiatedPointer.GetComponent<Image>().sprite = Arrow;
                    }
                    else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                    {
                        _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Arrow;
                    } break;

                case PointerType.Hand: if (_InstantiatedPointer.GetComponent<Image>() != null)
                    {
                       _InstantiatedPointer.GetComponent<Image>().sprite = Hand;
                     }
                    else if (_InstantiatedPointer.GetComponent<SpriteRenderer>() != null)
                    {
                        _InstantiatedPointer.GetComponent<SpriteRenderer>().sprite = Hand;
                    } break;
            }

            // t is set only for UI targets, while t2 and t3 serve sprite targets; each case below
            // picks the branch to use with t first.
            RectTransform t = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
            Transform t2 = ObjectsSteps[Step - 1].PointerObject.transform;
            SpriteRenderer t3 = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();

            // StartPoint is the target's centre moved toward the chosen side by half the target's
            // size, half the pointer's size and Offset, so the two edges sit Offset apart;
            // EndPoint is Amplitude further out. For Up with the target at (0, 100), target height
            // 80, pointer height 40, Offset 10 and Amplitude 20, StartPoint is (0, 170) and
            // EndPoint (0, 190).
            switch (ObjectsSteps[Step - 1].Side)
            {
                case Sides.Up: if (t != null)
                    {
                        StartPoint = new Vector2(t.anchoredPosition.x, t.anchoredPosition.y + t.sizeDelta.y / 2f + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2f + ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                        // Arrow rotations are -270 degrees for Up, -90 for Down, 180 for Left and
                        // 0 for Right.
                        if(ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                         _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -(270));
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (t2 != null)
                    {
                        StartPoint = new Vector2(t2.localPosition.x, t2.localPosition.y + t3.bounds.size.y / 2f + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2f + ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -(270));
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    // Restarting at 0 makes the bounce begin at StartPoint.
                    lerp = 0; break;

                case Sides.Down: if (t != null)
                    {
                        StartPoint = new Vector2(t.anchoredPosition.x, t.anchoredPosition.y - t.sizeDelta.y / 2f - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2f - ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -(90));
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (t2 != null)
                    {
                        StartPoint = new Vector2(t2.localPosition.x, t2.localPosition.y - t3.bounds.size.y / 2f - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2f - ObjectsSteps[Step - 1].Offset);
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -(90));
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    lerp = 0; break;

                case Sides.Left: if (t != null)
                    {
                        StartPoint = new Vector2(t.anchoredPosition.x - t.sizeDelta.x / 2f - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2f - ObjectsSteps[Step - 1].Offset, t.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (t2 != null)
                    {
                        StartPoint = new Vector2(t2.localPosition.x - t3.bounds.size.x / 2f - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2f - ObjectsSteps[Step - 1].Offset, t2.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 180);
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    lerp = 0; break;

                case Sides.Right: if (t != null)
                    {
                        StartPoint = new Vector2(t.anchoredPosition.x + t.sizeDelta.x / 2f + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2f + ObjectsSteps[Step - 1].Offset, t.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if ((ObjectsSteps[Step - 1].Pointer == PointerType.Arrow))
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
                    }
                    else if (t2 != null)
                    {
                        StartPoint = new Vector2(t2.localPosition.x + t3.bounds.size.x / 2f + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2f + ObjectsSteps[Step - 1].Offset, t2.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 0);
                        _InstantiatedPointer.transform.localPosition = StartPoint;
                    }
                    lerp = 0; break;
            }
            SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true);
        }
    }

    /// <summary>
    /// Moves the pointer back and forth between StartPoint and EndPoint. The parameter is clamped
    /// and its direction flipped at either end, then moved by deltaTime times Speed; at Speed 2 one
    /// way takes half a second and a full cycle one second.
    /// </summary>
    void AnimateMove()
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

        // The pointer may already be destroyed between steps, so a missing pointer is skipped.
        if (_InstantiatedPointer != null)
        {
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
            else if (_InstantiatedPointer.transform != null)
            {
                // The Vector2 result becomes a local position with z set to 0.
                _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
        }
    }

    /// <summary>
    /// Pulses the target's scale between ScaleStart and ScaleEnd with the same clamp-and-flip
    /// scheme as AnimateMove, using the step's Speed.
    /// </summary>
    void AnimateObjectScale()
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

        // Both axes get the same factor, so the pulse keeps the target's proportions in x and y.
        Vector2 ScaleStart = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart), ScaleEnd = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);


        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.Lerp(ScaleStart, ScaleEnd, scale);
            }
            else if (ObjectsSteps[Step - 1].PointerObject.transform != null)
            {
                ObjectsSteps[Step - 1].PointerObject.transform.localScale = Vector2.Lerp(ScaleStart, ScaleEnd, scale);
            }
        }
    }

    /// <summary>
    /// Set when InstantiateTutorialFrame adds a Canvas and GraphicRaycaster to the target, cleared
    /// when they are removed.
    /// </summary>
    static bool ComponentsAdded = false;

    /// <summary>
    /// Undoes what InstantiateTutorialFrame changed for the current step, so it must run while Step
    /// still indexes the shown step.
    /// </summary>
    void DestroyTutorialFrame()
    {
        if(ComponentsAdded)
        {
            // The raycaster goes first because GraphicRaycaster requires a Canvas on the same
            // object, which blocks removing the Canvas while the raycaster is still there.
            if(ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>())
            DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>());

            if(ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>())
            DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>());

          ComponentsAdded = false;
        }

        // Gives the Animator back the control it lost while the scale pulse ran.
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

        // Puts the target back at the sibling index and sorting order saved when the panel was
        // built.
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

        // Clearing the fields lets the next step's null checks create a fresh panel and pointer.
        DestroyImmediate(_InstantiatedPointer);
        DestroyImmediate(_InstantiatedPanel);
        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }

    /// <summary>
    /// Record for one button under Canvas, built by InitTutorialObjects with Active and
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

    /// <summary>
    /// Inspector settings for one tutorial step; the nested structures are drawn by Unity under
    /// their Header groups.
    /// </summary>
    [System.Serializable]
    public struct StepStruct
    {
        /// <summary>
        /// The object the step points at, raises above the panel and optionally pulses.
        /// </summary>
        public GameObject PointerObject;
        public string TextMark;

        /// <summary>
        /// Scene this step belongs to; InstantiateTutorialFrame loads it unless
        /// NotLoadSaveSceneSetting is set.
        /// </summary>
        [Header("Screen Name")] 
        public string Screen;

        /// <summary>
        /// Transform the panel prefab is created under.
        /// </summary>
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        public Vector3 PanelPlacement, PanelSize;        
        public Vector2 PanelPivot; 
        public Vector2 PanelAnchorMin, PanelAnchorMax;
        /// <summary>
        /// The panel uses these values and the target gets each plus one.
        /// </summary>
        public int SiblingIndex, LayerSorting;
        public bool HavePanel;


        public bool OverrideTextPosition;
        public Vector2 TextPlacement;

        [Header("Pointer")]
        public GameObject ParentForPointer;
        public PointerType Pointer;

        public Sides Side;
        /// <summary>
        /// When true, PointerAnchorMin and PointerAnchorMax replace the anchors copied from the
        /// target.
        /// </summary>
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin, PointerAnchorMax;
        /// <summary>
        /// Offset is the gap between target and pointer, Amplitude the bounce distance, and Speed
        /// the change of the 0 to 1 parameter per second for both animations.
        /// </summary>
        public float Offset, Amplitude, Speed;
        public bool HavePointer;

        /// <summary>
        /// Uniform scale factors the target pulses between when HaveScale is set.
        /// </summary>
        [Header("Scale")]
        public float ScaleStart, ScaleEnd;
        public bool HaveScale;

        /// <summary>
        /// When true, the step is shown in whatever scene is active.
        /// </summary>
        [Header("Load Save Scene")]
        public bool NotLoadSaveSceneSetting;

        /// <summary>
        /// Start picks the first entry with EnableStep as the step to resume; LastStep marks the
        /// entry at which the tutorial stops building frames.
        /// </summary>
        [Header("Step Enabled")]
        public bool EnableStep;
        public bool LastStep;
    }

    /// <summary>
    /// Collects every Button under Canvas, inactive ones included, into Objects, and hides every
    /// SearchWindow under Canvas.
    /// </summary>
    void InitTutorialObjects()
    {
        Button[] Buttons = Canvas.GetComponentsInChildren<Button>(true);

        foreach (Button Button in Buttons)
        {
            ObjectStruct Temp = new ObjectStruct();
            Temp.TutorialObject = Button.gameObject;
            Temp.Active = true;
            Temp.Interactable = true;
            Objects.Add(Temp);
        }
        SearchWindow[] Searches =  Canvas.GetComponentsInChildren<SearchWindow> (true);
        foreach(SearchWindow Search in Searches)
        {
            Search.gameObject.SetActive(false);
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
    /// The subscription is paired with the removal in OnDisable, so the handler runs only while the
    /// object is enabled.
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
    /// Reactivates this object after every scene load, including the loads started by
    /// InstantiateTutorialFrame.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Uses the same "TutorialBoosts.Step" key that ActionComplited writes and LoadStep reads.
    /// </summary>
    public static void SaveStep()
    {
        PlayerPrefs.SetInt("TutorialBoosts.Step", Step);
        PlayerPrefs.SetString("TutorialBoosts.Screen", TutorialBoosts.Screen);
    }
    /// <summary>
    /// A fresh install starts at step 1 in the "Camp" scene.
    /// </summary>
    public static void LoadStep()
    {
        TutorialBoosts.Step = PlayerPrefs.GetInt("TutorialBoosts.Step", 1);
        TutorialBoosts.Screen = PlayerPrefs.GetString("TutorialBoosts.Screen", "Camp");
    }

    /// <summary>
    /// Progress is saved on quit, on pause and on destroy, so it is kept however the session ends.
    /// </summary>
    private void OnApplicationQuit()
    {
    SaveStep();
    }
    void OnApplicationPause(bool pause)
    {
    if(pause) SaveStep();   
    }
    void OnDestroy()
    {
    SaveStep();
    }

}
