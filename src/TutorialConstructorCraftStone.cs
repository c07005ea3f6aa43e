/*
 * Runs a configurable, step-by-step tutorial overlay. It shows only while the current mission name
 * is "Tasks.Name.7" and the player holds at least 5 each of metal pieces, branches and rope.
 * Progress is a 1-based static Step index into ObjectsSteps, restored from PlayerPrefs in Start.
 * Each step gets a frame from InstantiateTutorialFrame: an optional text panel, an optional
 * animated pointer, and the highlighted target raised above the panel. External code calls
 * ActionComplited with the finished step number; it tears the frame down with
 * DestroyTutorialFrame, advances Step, saves it and builds the next frame. Quit, pause and destroy
 * set a PlayerPrefs flag, and once it is set the next Awake destroys the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Firebase.Analytics;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Step data is 1-based: step n is read from ObjectsSteps[n - 1] everywhere, so Step must stay
/// between 1 and ObjectsSteps.Count whenever a step is read.
/// </summary>
public class TutorialConstructorCraftStone : MonoBehaviour
{
	/// <summary>
	/// Root searched in InitTutorialObjects for buttons and search windows, including inactive
	/// children.
	/// </summary>
	[SerializeField] GameObject Canvas;
	public List<ObjectStruct> Objects = new List<ObjectStruct>();
	/// <summary>
	/// After Start, holds the highest step number below ObjectsSteps.Count whose EnableStep is set;
	/// the second loop in Start overwrites what the first loop stored.
	/// </summary>
	public static int LastEnabled;
	/// <summary>
	/// Instantiated per step when HavePanel is set; the prefab must have a child named "Text"
	/// carrying a Text or TextMesh, or the lookups in InstantiateTutorialFrame throw.
	/// </summary>
	[SerializeField] GameObject TutorialPanelPrefab;
	[SerializeField] GameObject TutorialPointerPrefab;
	/// <summary>
	/// Sprites swapped onto the pointer's Image or SpriteRenderer according to each step's
	/// PointerType.
	/// </summary>
	[SerializeField] Sprite Arrow;
	[SerializeField] Sprite Hand;

	[System.Serializable]
	public struct StepStruct
	{
		/// <summary>
		/// The object the step highlights: its ancestors are activated, it is raised above the
		/// panel, the pointer is placed beside it, and with HaveScale it is pulsed.
		/// </summary>
		public GameObject PointerObject;

		/// <summary>
		/// Localization key passed to Localizator.GetTextValue for the panel text.
		/// </summary>
		public string TextMark;

		[Header("Screen Name")]
		public string Screen;

		[Header("Panel with text")]
		public GameObject ParentForPanel;
		/// <summary>
		/// Used as anchoredPosition for a UI panel and as localPosition for a sprite panel.
		/// </summary>
		public Vector3 PanelPlacement;
		/// <summary>
		/// Applied as localScale, not as a pixel size.
		/// </summary>
		public Vector3 PanelSize;
		public Vector2 PanelPivot;
		public Vector2 PanelAnchorMin;
		public Vector2 PanelAnchorMax;
		/// <summary>
		/// Hierarchy index for the panel; the target is put at SiblingIndex + 1 so it follows the
		/// panel and draws over it.
		/// </summary>
		public int SiblingIndex;
		/// <summary>
		/// Canvas or renderer sort order for the panel; the target gets LayerSorting + 1.
		/// </summary>
		public int LayerSorting;
		public bool HavePanel;
		public bool OverrideTextPosition;
		/// <summary>
		/// For a UI panel this is the text's anchoredPosition; for a sprite panel it is assigned as
		/// a world position.
		/// </summary>
		public Vector2 TextPlacement;

		[Header("Pointer")]
		public GameObject ParentForPointer;
		public PointerType Pointer;
		public Sides Side;
		/// <summary>
		/// When false, the pointer copies the target's anchors so both use the same reference
		/// frame.
		/// </summary>
		public bool OverrideAnchored;
		public Vector2 PointerAnchorMin;
		public Vector2 PointerAnchorMax;
		/// <summary>
		/// Gap between the target's edge and the pointer's near edge, in the target's coordinate
		/// units.
		/// </summary>
		public float Offset;
		/// <summary>
		/// Distance the pointer travels from StartPoint to EndPoint along the chosen side.
		/// </summary>
		public float Amplitude;
		/// <summary>
		/// Shared by both AnimateMove and AnimateObjectScale: the animation parameter changes by
		/// Speed per second, so Speed 2 gives a 0.5 s sweep and a 1 s round trip.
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
        /// Reaching a step with this flag logs the completion event, and no frame is built for it.
        /// </summary>
        public bool LastStep;
	}

	[System.Serializable]
	public struct ObjectStruct
	{
		/// <summary>
		/// Filled by InitTutorialObjects with Active and Interactable both set to true.
		/// </summary>
		public GameObject TutorialObject;
		public bool Active;
		public bool Interactable;
		public int Sibling;
	}

	public List<StepStruct> ObjectsSteps = new List<StepStruct>();

	public enum PointerType
	{
		Arrow,  // Стрелочка.
		Hand,   // Рука.
		None    // Без картинки.
	}

	/// <summary>
	/// InstantiateTutorialFrame puts an Up pointer above the target moving further up, Down below
	/// moving down, Left on the left moving left, and Right on the right moving right.
	/// </summary>
	public enum Sides
	{
		Up,     // Стрелка снизу и двигается вверх.
		Down,   // Стрелка сверху и двигается вниз.
		Left,   // Стрелка справа и двигается влево.
		Right   // Стрелка слева и двигается вправо.
	}

	/// <summary>
	/// Static, so the current step is shared by every instance and survives scene loads within a
	/// session; it is persisted under "TutorialConstructorCraftStone.Step".
	/// </summary>
	public static int Step = 1;
	/// <summary>
	/// Overwritten with ObjectsSteps.Count in Start.
	/// </summary>
	public static int LastStep = 17;
	/// <summary>
	/// Static and read by SaveStep; set from the current step in InstantiateTutorialFrame.
	/// </summary>
	public static string Screen = "Camp"; // Текущий экран.

	public static int StartStep = 1;
	public static int EndStep = 1;

	public static TutorialConstructor instance;

	/// <summary>
	/// Destroy is deferred to the end of the frame, so InitTutorialObjects still runs on this call
	/// even when the completion flag is already set.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.GetInt("FirstPointInstantiated.Stone", 0) == 1)
		{
			Destroy(gameObject);
		}

		InitTutorialObjects();
	}

	/// <summary>
	/// Deactivates the tutorial if any condition fails: the mission name must match exactly, and
	/// each of the three resources must be at least 5, so a value of 4 in any one hides it.
	/// </summary>
	private void Check()
    {
		if (!Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.7") || PersonResources.GetResource(PersonResources.AvailibleResources.PieceOfMetal) < 5 || PersonResources.GetResource(PersonResources.AvailibleResources.Branches) < 5 || PersonResources.GetResource(PersonResources.AvailibleResources.Rope) < 5)
		{
			gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Check must run before the activeSelf test, because it is what can deactivate the object.
    /// </summary>
    void Start()
    {
		Check();
		LoadStep();

        // With 17 steps, a saved Step of 16 or more ends here, so the final configured step is
        // never shown on resume.
        if (gameObject.activeSelf)
        {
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

			// Resumes at the first enabled step at or after the saved one; for example, with a
			// saved Step 3 where steps 3 and 4 are disabled and step 5 is enabled, Step becomes 5.
			// If none is enabled, Step keeps its saved value.
			for (int i = Step; i <= ObjectsSteps.Count; i++)
			{
				if (ObjectsSteps[i - 1].EnableStep == true)
				{
					Step = i;
					LastEnabled = i;
					break;
				}
			}

			// Runs i only up to Count - 1, so the last entry's EnableStep never counts toward
			// LastEnabled.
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

			// Throws if the scene has no InteractiveButtonsControl.
			FindObjectOfType<InteractiveButtonsControl>().DisableAll();
		}
	}

	void Update()
    {
		if (Step < ObjectsSteps.Count)
		{
			if (ObjectsSteps[Step - 1].HavePointer)
				AnimateMove();
			if (ObjectsSteps[Step - 1].HaveScale)
				AnimateObjectScale();
		}
	}

	/// <summary>
	/// Only a call whose StepIndex equals the current Step has any effect, so duplicate or
	/// out-of-order reports are ignored.
	/// </summary>
	public void ActionComplited(int StepIndex)
	{
		if (gameObject.activeSelf)
        {
			if (StepIndex == Step)
			{
				// Must run before Step++, because DestroyTutorialFrame restores the target of
				// ObjectsSteps[Step - 1], the step being finished.
				DestroyTutorialFrame();

				FirebaseAnalytics.LogEvent("Туториал", "Крафт на камне", "Шаг " + Step + " Пройден");
				Step++;

				// Step has already advanced, so this tests the flag on the step just reached; a
				// step marked LastStep is where the tutorial counts as finished.
				if (ObjectsSteps[Step - 1].LastStep)
					FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на крафт на камне");

				if (ObjectsSteps[Step - 1].LastStep)
				{
					// Если больше нет обучающего процесса, то переводим все в активное состояние.
					// Чтобы кнопки и прочее не сломались.

					SetInteractableForAllObjects(true);
				}

				// Если сменили шаг цепочки, то подсвечиваем нужный объект, найдя его по активной вкладке цепочки шагов.
				if (Step < ObjectsSteps.Count)
					if (!ObjectsSteps[Step - 1].LastStep)
						InstantiateTutorialFrame(Step);

				// Saves only Step; Screen is written by SaveStep in the lifecycle handlers.
				PlayerPrefs.SetInt("TutorialConstructorCraftStone.Step", Step);
				Debug.Log("To " + Step);
			}
        }
	}

	/// <summary>
	/// Activates every ancestor of childObject up to the root, but not childObject itself; a null
	/// argument does nothing.
	/// </summary>
	public void FindParent(GameObject childObject)
    {
		if (childObject != null)
		{
			for (Transform currentObj = childObject.transform; currentObj.parent != null; currentObj = currentObj.parent.transform)
			{
				currentObj.parent.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The parameter shadows the static Step, though every caller passes Step itself. Builds the
	/// frame for step Step: scene switch, target activation, raised target, panel, then pointer
	/// with its animation endpoints.
	/// </summary>
	void InstantiateTutorialFrame(int Step)
	{
		// Assigned before any scene check, so SaveStep persists the step's screen even when no
		// load happens.
		Screen = ObjectsSteps[Step - 1].Screen;

        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
			// Compares by scene name; LoadScene is not immediate, so the rest of this method runs
			// against the currently loaded objects.
			if (!SceneManager.GetActiveScene().name.Equals(Screen))
				SceneManager.LoadScene(Screen);
		}
			

		FindParent(ObjectsSteps[Step - 1].PointerObject);

        if (ObjectsSteps[Step - 1].ParentForPointer != null)
        {
			if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf)
				ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);
		}

		if (ObjectsSteps[Step - 1].HaveScale)
        {
			if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
					// The Animator stays off while AnimateObjectScale drives the target's scale;
					// DestroyTutorialFrame turns it back on.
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
			// A nested Canvas with overrideSorting lets the target draw above the panel, and a
			// GraphicRaycaster lets it receive clicks on that canvas. These are added only when
			// both are missing, and ComponentsAdded records that for removal.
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


		if (ObjectsSteps[Step - 1].HavePanel)
		{
			// The panel is built only once per frame; DestroyTutorialFrame nulls the reference so
			// the next step creates a new one.
			if (_InstantiatedPanel == null)
			{
				_InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);

				// Если объект "UI", тогда работаем с "RectTransform".
				if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
				{
					// Настройка расположения панели.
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

					// Настройка текста в панели.
					_InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);

					// Поднятие объекта, на который нужно обратить внимание.
					if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
					{
						// The original index and sort order are kept in single fields, so only one
						// raised target can be restored; DestroyTutorialFrame restores them only
						// when HavePanel is set, matching this branch.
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

					// Переопределяем положение текста в случае надобности.
					if (ObjectsSteps[Step - 1].OverrideTextPosition)
					{
						_InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
					}
				}
				// Если объект "Sprite", тогда работаем с "Renderer".
				else if (_InstantiatedPanel.GetComponent<Renderer>() != null)
				{
					// Настройка расположения панели.
					_InstantiatedPanel.GetComponent<Renderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;

					_InstantiatedPanel.transform.localPosition = ObjectsSteps[Step - 1].PanelPlacement;
					_InstantiatedPanel.transform.localScale = ObjectsSteps[Step - 1].PanelSize;

					// Настройка текста в панели.
					if (_InstantiatedPanel.transform.Find("Text").GetComponent<Text>() != null)
					{
						_InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
					}
					else if (_InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>() != null)
					{
						_InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);
					}

					// Переопределяем положение текста в случае надобности.
					if (ObjectsSteps[Step - 1].OverrideTextPosition)
					{
						_InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
					}
				}
			}
		}

		// Assumes ParentForPointer and PointerObject are set whenever HavePointer is true; both
		// are dereferenced unconditionally below.
		if (ObjectsSteps[Step - 1].HavePointer && _InstantiatedPointer == null)
		{
			// Инстанцируем обучающий элемент.
			Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");
			_InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform);

			// Если объект "UI", тогда работаем с "RectTransform".
			if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
			{
				// The pointer takes the target's anchoredPosition unchanged, so it lines up only
				// when ParentForPointer shares the target's coordinate space.
				_InstantiatedPointer.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMin : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMin;
				_InstantiatedPointer.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].OverrideAnchored ? ObjectsSteps[Step - 1].PointerAnchorMax : ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchorMax;

				_InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().anchoredPosition;
			}
			// Если объект "Sprite", тогда работаем с "Renderer".
			else if (_InstantiatedPointer.GetComponent<Renderer>() != null)
			{
				_InstantiatedPointer.transform.localPosition = ObjectsSteps[Step - 1].PointerObject.transform.localPosition;
			}

			Debug.Log("Step fail" + Step + ObjectsSteps[Step - 1].Pointer);
			// Регулировка картинки указателя.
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
						// A fully transparent color hides the Image, which would otherwise draw as
						// a plain rectangle with no sprite.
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

			// Расчет координат для указателя.
			RectTransform PointerObjectRecTransform = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();
			Transform PointerObjectTransform = ObjectsSteps[Step - 1].PointerObject.transform;
			// The non-UI branches below read bounds from this SpriteRenderer and from the
			// pointer's, so both objects need one.
			SpriteRenderer PointerObjectSprite = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>();

			switch (ObjectsSteps[Step - 1].Side)
			{
				case Sides.Up:
					if (PointerObjectRecTransform != null)
					{
						// StartPoint sits just outside the target's top edge. For a target at y
						// 100 with height 80, a pointer height of 40 and Offset 10: 100 + 40 + 20
						// + 10 = 170; with Amplitude 30, EndPoint y is 200.
						StartPoint = new Vector2(PointerObjectRecTransform.anchoredPosition.x, PointerObjectRecTransform.anchoredPosition.y + PointerObjectRecTransform.sizeDelta.y / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 + ObjectsSteps[Step - 1].Offset);
						EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

						// Only Arrow pointers are rotated per side (Up -270, Down -90, Left 180,
						// Right 0); Hand and None keep the prefab's rotation.
						if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
						{
							_InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);
						}

						_InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
					}
					else if (PointerObjectTransform != null)
					{
						StartPoint = new Vector2(PointerObjectTransform.localPosition.x, PointerObjectTransform.localPosition.y + PointerObjectSprite.bounds.size.y / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 + ObjectsSteps[Step - 1].Offset);
						EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);

						if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
						{
							_InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);
						}

						_InstantiatedPointer.transform.localPosition = StartPoint;
					}

					// Resets the ping-pong so the pointer starts at StartPoint.
					lerp = 0;
					break;

				case Sides.Down:
					if (PointerObjectRecTransform != null)
					{
						StartPoint = new Vector2(PointerObjectRecTransform.anchoredPosition.x, PointerObjectRecTransform.anchoredPosition.y - PointerObjectRecTransform.sizeDelta.y / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2 - ObjectsSteps[Step - 1].Offset);
						EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);

						if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
						{
							_InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
						}

						_InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
					}
					else if (PointerObjectTransform != null)
					{
						StartPoint = new Vector2(PointerObjectTransform.localPosition.x, PointerObjectTransform.localPosition.y - PointerObjectSprite.bounds.size.y / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2 - ObjectsSteps[Step - 1].Offset);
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
					if (PointerObjectRecTransform != null)
					{
						StartPoint = new Vector2(PointerObjectRecTransform.anchoredPosition.x - PointerObjectRecTransform.sizeDelta.x / 2 - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 - ObjectsSteps[Step - 1].Offset, PointerObjectRecTransform.anchoredPosition.y);
						EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

						if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
						{
							_InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
						}

						_InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
					}
					else if (PointerObjectTransform != null)
					{
						StartPoint = new Vector2(PointerObjectTransform.localPosition.x - PointerObjectSprite.bounds.size.x / 2 - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 - ObjectsSteps[Step - 1].Offset, PointerObjectTransform.localPosition.y);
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
					if (PointerObjectRecTransform != null)
					{
						StartPoint = new Vector2(PointerObjectRecTransform.anchoredPosition.x + PointerObjectRecTransform.sizeDelta.x / 2 + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2 + ObjectsSteps[Step - 1].Offset, PointerObjectRecTransform.anchoredPosition.y);
						EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);

						if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)
						{
							_InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
						}

						_InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;
					}
					else if (PointerObjectTransform != null)
					{
						StartPoint = new Vector2(PointerObjectTransform.localPosition.x + PointerObjectSprite.bounds.size.x / 2 + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2 + ObjectsSteps[Step - 1].Offset, PointerObjectTransform.localPosition.y);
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

	// Переменные анимации передвижения.
	Vector2 StartPoint;
	/// <summary>
	/// StartPoint and EndPoint are written by InstantiateTutorialFrame and read every frame by
	/// AnimateMove; lerp and scale are the 0–1 parameters of the two ping-pong animations.
	/// </summary>
	Vector2 EndPoint;
	float lerp;
	float scale;
	int OriginalObjectSibling;
	int OriginalObjectSortLayer;
	bool lerpDirection;
	bool scaleDirection;
	bool notInstantNext;
	int PointerObjectSibling;

	/// <summary>
	/// Ping-pongs lerp between 0 and 1: it flips direction at either bound and steps by deltaTime *
	/// Speed. The value may overshoot for one frame before it is clamped on the next call, and
	/// Vector2.Lerp clamps t to the range anyway.
	/// </summary>
	void AnimateMove()
	{
		// Управление: Если достигли края, то меняем направление.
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

		// Движение.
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
			// Если объект "UI", тогда работаем с "RectTransform".
			if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
			{
				// A UI pointer moves via anchoredPosition; any other pointer moves via
				// localPosition.
				_InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
			}

			// Если объект "Sprite", тогда работаем с "Transform".
			else if (_InstantiatedPointer.transform != null)
			{
				_InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
			}
		}
	}

	/// <summary>
	/// Same ping-pong as AnimateMove but on its own scale parameter, applied as a uniform
	/// localScale between ScaleStart and ScaleEnd on the step's target.
	/// </summary>
	void AnimateObjectScale()
	{
		// Управление: Если достигли края, то меняем направление.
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

		// Движение.
		if (scaleDirection)
		{
			scale += Time.deltaTime * ObjectsSteps[Step - 1].Speed;
		}
		else
		{
			scale -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;
		}

		// Единичная реализация.
		Vector2 StartPoint = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart);
		Vector2 EndPoint = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd);

		if (ObjectsSteps[Step - 1].PointerObject != null)
		{
			// Если объект "UI", тогда работаем с "RectTransform".
			if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
			{
				ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.Lerp(StartPoint, EndPoint, scale);
			}

			// Если объект "Sprite", тогда работаем с "Transform".
			else if (ObjectsSteps[Step - 1].PointerObject.transform != null)
			{
				ObjectsSteps[Step - 1].PointerObject.transform.localScale = Vector2.Lerp(StartPoint, EndPoint, scale);
			}
		}
	}

	GameObject _InstantiatedPanel;
	GameObject _InstantiatedPointer;
	/// <summary>
	/// Static, so the flag is shared across instances; it covers only the components added for the
	/// most recent frame.
	/// </summary>
	static bool ComponentsAdded = false;
	/// <summary>
	/// Undoes InstantiateTutorialFrame for the step still in Step, so it must be called before Step
	/// changes.
	/// </summary>
	void DestroyTutorialFrame()
	{
		if (ComponentsAdded)
		{
			// The GraphicRaycaster is removed first because it requires a Canvas, so the Canvas
			// cannot be removed while the raycaster is still attached.
			if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>())
				DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>());
			if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>())
				DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>());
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


		if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].HavePanel)
		{
			// Если объект "UI", тогда работаем с "RectTransform".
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

		// The immediate destroy plus the nulling lets the == null guards in
		// InstantiateTutorialFrame create fresh objects for the next step.
		DestroyImmediate(_InstantiatedPointer);
		DestroyImmediate(_InstantiatedPanel);

		_InstantiatedPointer = null;
		_InstantiatedPanel = null;
	}

	/// <summary>
	/// Appends a record for every Button under Canvas, including inactive ones, to Objects, and
	/// hides every SearchWindow there.
	/// </summary>
	private void InitTutorialObjects()
	{
		// Собираем ВСЕ кнопки на холсте и запоминаем их состояние (выключено или включено).
		Button[] ButtonArray = Canvas.GetComponentsInChildren<Button>(true);
		foreach (var Obj in ButtonArray)
		{
			ObjectStruct PreObj = new ObjectStruct();
			PreObj.TutorialObject = Obj.gameObject;
			PreObj.Active = true;
			PreObj.Interactable = true;
			Objects.Add(PreObj);
		}

		SearchWindow[] SearchWindowArray = Canvas.GetComponentsInChildren<SearchWindow>(true);
		foreach (var Object in SearchWindowArray)
		{
			Object.gameObject.SetActive(false);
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

    public static void SaveStep()
    {
        PlayerPrefs.SetInt("TutorialConstructorCraftStone.Step", Step);
        PlayerPrefs.SetString("TutorialConstructorCraftStone.Screen", Screen);
    }

    /// <summary>
    /// Defaults to step 1 and "Camp" when nothing has been saved.
    /// </summary>
    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialConstructorCraftStone.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructorCraftStone.Screen", "Camp");
    }

    /// <summary>
    /// Setting the flag while the tutorial is active makes the next Awake destroy it, so an
    /// interrupted tutorial does not come back; the step is saved either way.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (gameObject.activeSelf)
        {
			if (PlayerPrefs.GetInt("FirstPointInstantiated.Stone", 0) == 0)
            {
				PlayerPrefs.SetInt("FirstPointInstantiated.Stone", 1);
				Debug.Log("Setted");
			}
        }

        SaveStep();
    }

    /// <summary>
    /// Unlike quit and destroy, a pause sets the flag without checking whether the tutorial is
    /// active.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
		if (pause)
        {
			if (PlayerPrefs.GetInt("FirstPointInstantiated.Stone", 0) == 0)
			{
				PlayerPrefs.SetInt("FirstPointInstantiated.Stone", 1);
				Debug.Log("Setted");
			}

			SaveStep();
        }
    }

    /// <summary>
    /// Also runs when the object's scene unloads, so leaving the scene while the tutorial is active
    /// sets the flag too; a tutorial hidden by Check only saves its step.
    /// </summary>
    private void OnDestroy()
    {
		if (gameObject.activeSelf)
		{
			if (PlayerPrefs.GetInt("FirstPointInstantiated.Stone", 0) == 0)
			{
				PlayerPrefs.SetInt("FirstPointInstantiated.Stone", 1);
				Debug.Log("Setted");
			}
		}

		SaveStep();
	}
}
