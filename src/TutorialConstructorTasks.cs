using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialConstructorTasks : MonoBehaviour
{
    [SerializeField] private GameObject FreeText;
    [SerializeField] private GameObject Canvas;
    public static int LastEnabled;
    [SerializeField] private GameObject TutorialPanelPrefab;
    [SerializeField] private GameObject TutorialPointerPrefab;
    [SerializeField] private Sprite Arrow;
    [SerializeField] private Sprite Hand;

    private GameObject _InstantiatedPanel;
    private GameObject _InstantiatedPointer;

    private Vector2 StartPoint;
    private Vector2 EndPoint;
    private float lerp;
    private float scale;
    private float originalXScale;
    private float originalYScale;
    private float originalZScale;  //размер последней цели
    public bool scaleEnabled;    //размер?
    private int OriginalObjectSibling;
    private int OriginalObjectSortLayer;
    public static int Step = 1;
    public static int LastStep = 17;
    public static string Screen = "Camp";
    public static int StartStep = 1;
    public static int EndStep = 1;
    private bool lerpDirection;
    private bool scaleDirection;
    private bool notInstantNext;


    private int PointerObjectSibling;

    public static TutorialConstructor instance;
    private static bool ComponentsAdded = false;  //показывает о том, что был добавлен класс на объект

    [System.Serializable]
    public struct StepStruct
    {
        public GameObject PointerObject;  //GameObject для анимационного указателя и для анимированного объекта
        public string TextMark;
        [Header("Screen Name")]
        public string Screen;
        [Header("Panel with text")]
        public GameObject ParentForPanel;
        public Vector3 PanelPlacement;
        public Vector3 PanelSize;
        public Vector2 PanelPivot;
        public Vector2 PanelAnchorMin;
        public Vector2 PanelAnchorMax;
        public int SiblingIndex;
        public int LayerSorting;
        public bool HavePanel;

        public bool OverrideTextPosition;   //позволяет перестать брать текст с префаба и перенести его куда-то еще (в панель) 
        public Vector2 TextPlacement;   //задает позицию текста куда его перенести в панели 

        [Header("Pointer")]
        public GameObject ParentForPointer;
        public PointerType Pointer;
        public Sides Side;
        public bool OverrideAnchored;
        public Vector2 PointerAnchorMin;
        public Vector2 PointerAnchorMax;
        public float Offset;
        public float Amplitude;
        public float Speed;
        public bool HavePointer;

        [Header("Scale")]
        public float ScaleStart;
        public float ScaleEnd;
        public bool HaveScale;


        [Header("Load Save Scene")]
        public bool NotLoadSaveSceneSetting; //не реагировать на переход. например в случае обучения между двумя пещерами

        [Header("Step Enabled")]
        public bool EnableStep; //отключен ли данный шаг или нет
        public bool LastStep;   //показывает, что это самый конечный шаг всей цепи шагов
    }

    public enum PointerType
    {
        Arrow,
        Hand
    }
    public enum Sides
    {
        Up,
        Down,
        Left,
        Right
    }

    public List<ObjectStruct> Objects = new List<ObjectStruct>();
    public List<StepStruct> ObjectsSteps = new List<StepStruct>();
    [System.Serializable]
    public struct ObjectStruct
    {
        public GameObject TutorialObject;
        public bool Active;
        public bool Interactable;
        public int Sibling;
    }
    public void AppearPoint()
    {
        if (Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.1"))
        {
            gameObject.SetActive(true);
        }
    }
    void Awake()
    {
        InitTutorialObjects();  
        LoadStep();
    }

    // Use this for initialization)
    void Start()
    {
        if (PlayerPrefs.GetInt("Bush.FirstTimeReward", 0) == 0 || PersonResources.GetResource(PersonResources.AvailibleResources.Branches) < 10)
        {
            gameObject.SetActive(false);
        }
        if (gameObject.activeSelf)
        {
            LoadStep();
            if (Step >= ObjectsSteps.Count - 1)   //где-то смысл проверки на то. что шаг дошел до разрешенного числа- НЕ ПОНЯТНО!!!!!!!!!!!!!
            {
                gameObject.SetActive(false);
                return;
            }
            if (FreeText != null)
            {
                if (FreeText.GetComponent<Text>() != null)
                {
                    FreeText.SetActive(true);
                }
            }
            LastStep = ObjectsSteps.Count;
            if (Step >= ObjectsSteps.Count)
            {
                gameObject.SetActive(false);
            }
            Debug.Log("StepOnStart " + Step);
            for (int i = Step; i < ObjectsSteps.Count; i++)
            {
                if (ObjectsSteps[i - 1].EnableStep)
                {
                    Step = i;
                    LastEnabled = i;  //запоминает последний доступный шаг
                    break;
                }
            }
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
    }
    // Update is called once per frame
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
   public void ActionComplited(int StepIndex)
    {
        if (gameObject.activeSelf)
        {
            if (StepIndex == Step)
            {
                DestroyTutorialFrame();            
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Туториал", "Задания и стройка", "Шаг " + Step + " Пройден");  //аналитика
                Step++;
                if (ObjectsSteps[Step - 1].LastStep)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков завершили:", "Тутор на квесты+стройка");
                    SetInteractableForAllObjects(true);
                }
                if (Step < ObjectsSteps.Count)
                {
                    if (!ObjectsSteps[Step - 1].LastStep)
                    {
                        InstantiateTutorialFrame(Step);
                    }
                }
                PlayerPrefs.SetInt("TutorialConstructorTasks.Step", Step);
                Debug.Log("To " + Step);
            }
        }
    }
   public void FindParent(GameObject childObject)  //про переборе объекта вглубь из-за неактивности родительского объекта
   {
        if (childObject != null)
        {
            for (Transform t = childObject.transform; t.parent != null; t = t.parent.transform)//условие
            {
                if (Step != 6)
                {
                    t.parent.gameObject.SetActive(true); //включаешь объект и идешь перебирать дальше
                }
            }
        }
   }
    void InstantiateTutorialFrame(int Step)    //метод наполнения и создания нашей подсказки
    {
        if (ObjectsSteps[Step - 1].HaveScale) //анимированный объект  
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    originalXScale = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale.x;  //фиксируем начальные координаты
                    originalYScale = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale.y;
                    originalZScale = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale.z;
                    scaleEnabled = true;                     //влючаем анимашку
                }
            }
        }
        Screen = ObjectsSteps[Step - 1].Screen;
        if (!ObjectsSteps[Step - 1].NotLoadSaveSceneSetting)
        {
            if (!SceneManager.GetActiveScene().name.Equals(Screen))
            {
                SceneManager.LoadScene(Screen);
            }
        }
        FindParent(ObjectsSteps[Step - 1].PointerObject);   //прверка на  активность объектов сверху-донизу
        if (ObjectsSteps[Step - 1].ParentForPointer != null)
        {
            if (!ObjectsSteps[Step - 1].ParentForPointer.activeSelf)
            {
                ObjectsSteps[Step - 1].ParentForPointer.SetActive(true);
            }
        }
        if (ObjectsSteps[Step - 1].HaveScale)
        {
            if (ObjectsSteps[Step - 1].ParentForPointer != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject != null)
                {
                    if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                    {
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = false;
                    }
                }
            }
        }
        if (ObjectsSteps[Step - 1].PointerObject == null)   //сокращена проверка смотрим так ли это, сетим на разрешение взаимодествия со всем
        {
            Debug.Log("Set to interact");
            SetInteractableForAllObjects(true);
        }
        if (ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() == null)  //ставим слой для отображения указателя поверх иных элементов если у PointerObject нет el Canvas!!!!
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>() == null)
                {
                    ObjectsSteps[Step - 1].PointerObject.AddComponent<Canvas>();
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().overrideSorting = true;  //среагериует на изменение слоя
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = 1;
                    ObjectsSteps[Step - 1].PointerObject.AddComponent<GraphicRaycaster>();  //это для взаимодействия с элементами
                    ComponentsAdded = true;
                }
            }
        }
        if (ObjectsSteps[Step - 1].HavePanel && _InstantiatedPanel == null)   //если для шага Step задана панель И _InstantiatedPanel равен NULL
        {
            _InstantiatedPanel = Instantiate(TutorialPanelPrefab, ObjectsSteps[Step - 1].ParentForPanel.transform);   //создаем панель
            if (_InstantiatedPanel.GetComponent<RectTransform>() != null)
            {
                _InstantiatedPanel.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex);    //задаем индекс Панели
                if (_InstantiatedPanel.GetComponent<Canvas>() != null)   //т.к. изначально на prefabе не задано условие override Sorting в canvas(получается что из приоритетов Сorrs выбирает Cerrs объекта)
                {
                    _InstantiatedPanel.GetComponent<Canvas>().overrideSorting = true;
                    _InstantiatedPanel.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;  //задаем порядок слоя Панели
                }
                _InstantiatedPanel.GetComponent<RectTransform>().anchorMin = ObjectsSteps[Step - 1].PanelAnchorMin;   //задаем crossing в трансофрме панели
                _InstantiatedPanel.GetComponent<RectTransform>().anchorMax = ObjectsSteps[Step - 1].PanelAnchorMax;
                _InstantiatedPanel.GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].PanelPlacement; //задаем отступы
                _InstantiatedPanel.GetComponent<RectTransform>().pivot = ObjectsSteps[Step - 1].PanelPivot;   //задаем pivot трансформа панели
                _InstantiatedPanel.GetComponent<RectTransform>().localScale = ObjectsSteps[Step - 1].PanelSize;   //задаем размер/рост объекта панели
                _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark); //синхронизируем метку текста со словарем


                if (ObjectsSteps[Step - 1].PointerObject != null && ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)  //если element RectTransform был указан для шага StepIndex
                {
                    OriginalObjectSibling = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().GetSiblingIndex();  //запоминаем относительный индекс оригинального объекта пointer для внутреннего пользования
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().SetSiblingIndex(ObjectsSteps[Step - 1].SiblingIndex + 1);// задаем TutorPanel под-индекс
                    if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() != null)//переназначаем слой оригинального объекта если у него был прикреплен "Canvas"
                    {
                        OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder;   //запоминаем индекс оригинального объекта pointerObject
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1; 
                    }
                }
                else if (ObjectsSteps[Step - 1].PointerObject != null)
                {
                    if (ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>() != null)
                    {
                        OriginalObjectSortLayer = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder;
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting + 1;
                    }
                }
                if (ObjectsSteps[Step - 1].OverrideTextPosition)
                {
                    _InstantiatedPanel.transform.Find("Text").GetComponent<RectTransform>().anchoredPosition = ObjectsSteps[Step - 1].TextPlacement;
                }
            }
            else
            {
                if (_InstantiatedPanel.GetComponent<Renderer>() != null)  
                {
                    _InstantiatedPanel.GetComponent<Renderer>().sortingOrder = ObjectsSteps[Step - 1].LayerSorting;  //задаем порядок слоя Панели
                    _InstantiatedPanel.transform.localPosition = ObjectsSteps[Step - 1].PanelPlacement;  //задаем отступы
                    _InstantiatedPanel.transform.localScale = ObjectsSteps[Step - 1].PanelSize;   //задаем размер/рост объекта панели
                    if (_InstantiatedPanel.transform.Find("Text").GetComponent<Text>() != null)
                    {
                        _InstantiatedPanel.transform.Find("Text").GetComponent<Text>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);  //синхронизируем метку текста со словарем
                    }
                    else if (_InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>() != null)
                    {
                        _InstantiatedPanel.transform.Find("Text").GetComponent<TextMesh>().text = Localizator.GetTextValue(ObjectsSteps[Step - 1].TextMark);  //синхронизируем метку текста со словарем
                    }
                    if (ObjectsSteps[Step - 1].OverrideTextPosition)
                    {
                        _InstantiatedPanel.transform.Find("Text").gameObject.transform.position = ObjectsSteps[Step - 1].TextPlacement;
                    }
                }
            }
        }
        if (ObjectsSteps[Step - 1].HavePointer && _InstantiatedPointer == null)
        {
            Debug.Log("Step fail" + Step + " " + ObjectsSteps[Step - 1].ParentForPointer + " ");
            _InstantiatedPointer = Instantiate(TutorialPointerPrefab, ObjectsSteps[Step - 1].ParentForPointer.transform); //создаем указатель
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
            switch (ObjectsSteps[Step - 1].Pointer)    //указываем тип указателя
            {
                case PointerType.Arrow:  //задаем sprite для pointerObject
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
            RectTransform rt = ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>();   //делаем проверку на компонент!!!!
            Transform t = ObjectsSteps[Step - 1].PointerObject.transform;   //делаем проверку на компонент!!!!
            SpriteRenderer r = ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>(); //делаем проверку на компонент!!!!

            switch (ObjectsSteps[Step - 1].Side)
            {
                case Sides.Up:
                    if (rt != null)
                    {
                        StartPoint = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + rt.sizeDelta.y / 2f + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2f + ObjectsSteps[Step - 1].Offset);  //задаем start point указателя. в Y координатах делаем смещения (sizeDelte- размер на основе параметров компонента rectTransform)
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);  //задаем end point, только по Y координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя  
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -270);  //координата Z равна -270 градусов
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    else if (t != null)
                    {
                        StartPoint = new Vector2(t.localPosition.x, t.localPosition.y + r.bounds.size.y / 2f + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2f + ObjectsSteps[Step - 1].Offset);  //задаем start point указателя. в Y координатах делаем смещения (Bounds- компонент размера объекта изображения в worded space)
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y + ObjectsSteps[Step - 1].Amplitude);  //задаем end point, только по Y координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя  
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -270);  //координата Z равна -270 градусов
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    lerp = 0f;
                    break;
                case Sides.Down:
                    if (rt != null)
                    {
                        StartPoint = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - rt.sizeDelta.y / 2f -_InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.y / 2f - ObjectsSteps[Step - 1].Offset);  //задаем start point указателя. в Y координатах делаем смещения (sizeDelte- размер на основе параметров компонента rectTransform)
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);  //задаем end point, только по Y координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя  
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);  //координата Z равна -90 градусов
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    else if (t != null)
                    {
                        StartPoint = new Vector2(t.localPosition.x, t.localPosition.y - r.bounds.size.y / 2f - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.y / 2f - ObjectsSteps[Step - 1].Offset);  //задаем start point указателя. в Y координатах делаем смещения (Bounds- компонент размера объекта изображения в worded space)
                        EndPoint = new Vector2(StartPoint.x, StartPoint.y - ObjectsSteps[Step - 1].Amplitude);  //задаем end point, только по Y координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя 
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, -90);  //координата Z равна -90 градусов
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    lerp = 0f;
                    break;
                case Sides.Left:     //аналогично для осей X
                    if (rt != null)
                    {
                        StartPoint =  new Vector2(rt.anchoredPosition.x - rt.sizeDelta.x / 2f - _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2f - ObjectsSteps[Step - 1].Offset, rt.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);  //задаем end point, только по X координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя  
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);  //координата Z равна 180 градусов
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    else if (t != null)
                    {
                        StartPoint = new Vector2(t.localPosition.x - r.bounds.size.x / 2f - _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2f - ObjectsSteps[Step - 1].Offset, t.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x - ObjectsSteps[Step - 1].Amplitude, StartPoint.y);  //задаем end point, только по X координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя 
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 180);  //координата Z равна 180 градусов
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    lerp = 0f;
                    break;
                case Sides.Right:   //аналогично для осей X
                    if (rt != null)
                    {
                        StartPoint = new Vector2(rt.anchoredPosition.x + rt.sizeDelta.x / 2f + _InstantiatedPointer.GetComponent<RectTransform>().sizeDelta.x / 2f + ObjectsSteps[Step - 1].Offset, rt.anchoredPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);  //задаем end point, только по X координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя  
                        {
                            _InstantiatedPointer.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);  //координата Z равна 0 градусов
                        }
                        _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }else if (t != null)
                    {
                        StartPoint = new Vector2(t.localPosition.x + r.bounds.size.x / 2f + _InstantiatedPointer.GetComponent<SpriteRenderer>().bounds.size.x / 2f + ObjectsSteps[Step - 1].Offset, t.localPosition.y);
                        EndPoint = new Vector2(StartPoint.x + ObjectsSteps[Step - 1].Amplitude, StartPoint.y);  //задаем end point, только по X координатам
                        if (ObjectsSteps[Step - 1].Pointer == PointerType.Arrow)   //задаем поворот стрелки в зависимости от стороны указателя  
                        {
                            _InstantiatedPointer.transform.rotation = Quaternion.Euler(0, 0, 0);  //координата Z равна 0 градусов
                        }
                        _InstantiatedPointer.transform.localPosition = StartPoint;  //записываем вычисленный start point для pointer
                    }
                    lerp = 0f;
                    break;
            }
            SetInteractableState(ObjectsSteps[Step - 1].PointerObject, true);
        }
    }

    void AnimateMove()
    {
        if (lerp >= 1f)    
        {
            lerp = 1f;
            lerpDirection = false;
        }                         //анимация бегунка по анклику (ОпределениЯ направления движения)
        if (lerp <= 0)
            {
            lerp = 0f;
            lerpDirection = true;
             }
        if (lerpDirection)
        {
            lerp += Time.deltaTime * ObjectsSteps[Step - 1].Speed;  //прибавляем анимации амплитуду изменения бегунка
        }
        else
        {
            lerp -= Time.deltaTime * ObjectsSteps[Step - 1].Speed;   //убавляем анимации амплитуду изменения бегунка
        }
        if (_InstantiatedPointer != null)
        {
            if (_InstantiatedPointer.GetComponent<RectTransform>() != null)
            {
                _InstantiatedPointer.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(StartPoint, EndPoint, lerp); //задаем изменение положения в зависимости от начальной и конечной точек
            }
            else if (_InstantiatedPointer.transform != null)
            {
                _InstantiatedPointer.transform.localPosition = Vector2.Lerp(StartPoint, EndPoint, lerp);
            }
        }
    }

    void AnimateObjectScale()
    {
        Vector2 scaleStart = new Vector2(ObjectsSteps[Step - 1].ScaleStart, ObjectsSteps[Step - 1].ScaleStart); //размер в изначальном положении(изначальный размер во время обучения), присваиваем одинаковое значения по X и по Y
        Vector2 scaleEnd = new Vector2(ObjectsSteps[Step - 1].ScaleEnd, ObjectsSteps[Step - 1].ScaleEnd); //размер в конечном положении(размер в виде анимации), присваиваем одинаковое значения по X и по Y
        if (scaleEnabled)
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    float speed = ObjectsSteps[Step - 1].Speed * Time.time / 7f;
                    float waveAmplitude = ObjectsSteps[Step - 1].ScaleEnd - ObjectsSteps[Step - 1].ScaleStart;
                }
                else if(ObjectsSteps[Step - 1].PointerObject != null)
                {
                    if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                    {
                        ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = Vector2.one;
                    }
                }
            }
        }
    }


    void DestroyTutorialFrame() //дестроим поверхность для туториала. что бы появилось взаимодествие со всеми объектами прототипа
    {
        if (ComponentsAdded)    //если мы добавляли Canvas и GraphicRaycaster. то мы их уничтожаем 
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>())    //если на объекте задан GraphicRaycaster 
            {
                DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<GraphicRaycaster>());  //уничтожаем
            }
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>())  //то же самое только с Canvas
            {
                DestroyImmediate(ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>());
            }
            ComponentsAdded = false;  //дестроим условие. чтобы при другом использовании не уничтожить невычисленные компоненты
        }
        if (ObjectsSteps[Step - 1].HaveScale)//если задан анимированный объект
        {
            if (ObjectsSteps[Step - 1].PointerObject != null)
            {
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
                {
                    scaleEnabled = false;    //удаляем флаг анимации
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>().localScale = new Vector3(originalXScale, originalYScale, originalZScale); //задаем исходные координаты масштабирования
                }
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Animator>().enabled = true;  //задаем включение аниматора после туториала
                }
            }
        }
        if (ObjectsSteps[Step - 1].HavePanel && ObjectsSteps[Step - 1].PointerObject != null)
        {
            if (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>() != null)
            {
                (ObjectsSteps[Step - 1].PointerObject.GetComponent<RectTransform>()).SetSiblingIndex(OriginalObjectSibling); //задаем тому-же индекс, что и до туториала
                if (ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>() != null)
                {
                    ObjectsSteps[Step - 1].PointerObject.GetComponent<Canvas>().sortingOrder = OriginalObjectSortLayer; //задаем изначальный порядок объекта!!! (switch from instantiatedPanel to originalObjectSortLayer)
                }
            }
            else if (ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>() != null)
            {
                ObjectsSteps[Step - 1].PointerObject.GetComponent<SpriteRenderer>().sortingOrder = OriginalObjectSortLayer; //задаем изначальный порядок объекта!!! (switch from instantiatedPanel to originalObjectSortLayer)
            }
        }
        DestroyImmediate(_InstantiatedPointer);  //уничтожаем instantiatedPointer
        DestroyImmediate(_InstantiatedPanel);   //уничтожаем instantiatedPanel
        _InstantiatedPointer = null;
        _InstantiatedPanel = null;
    }
    void InitTutorialObjects()    //инициализируем для starts запуска скрипта, чтобы поместит дев объекты в List Objects(т.е. помещение новых объектов и их обработка в начале запуска приложения)
    {
        Button[] botonesList = Canvas.GetComponentsInChildren<Button>(true);   //получаем список кнопок (используем Canvas объект в которой все наши кнопки)
        foreach (Button Boton in botonesList)  //присваиваем кнопкам родительских контейнеров active state=true
        {
            ObjectStruct T = new ObjectStruct();
            T.TutorialObject = Boton.gameObject;
            T.Active = true;
            T.Interactable = true;
            Objects.Add(T);
        }
        SearchWindow[] searchwindow = Canvas.GetComponentsInChildren<SearchWindow>(true);
        foreach (SearchWindow search in searchwindow)
        {
            search.gameObject.SetActive(false);  //false active state for collections screen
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
        PlayerPrefs.SetInt("TutorialConstructorTasks.Step", Step);
        PlayerPrefs.SetString("TutorialConstructorTasks.Screen", Screen);
    }

    public static void LoadStep()
    {
        Step = PlayerPrefs.GetInt("TutorialConstructorTasks.Step", 1);
        Screen = PlayerPrefs.GetString("TutorialConstructorTasks.Screen", "Camp");
    }
    void OnApplicationQuit()
    {
        SaveStep();
    }
    void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            SaveStep();
        }
    }
    void OnDestroy()
    {
        SaveStep();
    }
}
