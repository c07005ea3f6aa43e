/*
 * Builds the level's goal and limit widgets and keeps their text current. Start collects the clear
 * and over condition types from the components on the two condition objects. It then instantiates
 * one widget per condition into BarPanel, stacking them downward from BarPoint, and records the
 * starting targets of the remove-blocks goal. Update rewrites each widget's text every frame from
 * the same condition components, using the objects Start created. The end panel later reads those
 * starting targets through GetResource and credits them with ExtractAllResources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIConditions : MonoBehaviour
{

    [Header("Clear Condition")]
    public GameObject GameClearConditionObject;

    [Header("Over Condition")]
    

    public GameObject GameOverConditionObject;

    /// <summary>
    /// Start appends to this list, so entries already in it are kept alongside the discovered ones.
    /// </summary>
    public List<GameClearCondition.ClearType> ClearTypeCondition;

    public List<GameOverCondition.OverType> OverTypeCondition;
    [Header("UI Elements")]
    [SerializeField] private GameObject TurnsPrefab;
    [SerializeField] private GameObject BarPrefab;
    [SerializeField] private GameObject BarPanel;
    [SerializeField] private GameObject BackPackPanel;
    [Header("UI Sprites Resources")]
    
	 
    private GameObject[] Bars;
    [SerializeField] private Sprite TurnSprite;
    /// <summary>
    /// Stacking cursor in BarPanel, starting at (0, 0) and only ever moved down.
    /// </summary>
    private Vector2 BarPoint;
    private float BarY;
    private string Scene;
    /// <summary>
    /// Vertical gap between stacked widgets: each moves BarPoint down by its own height plus this,
    /// so a 100-high widget puts the next one 130 lower.
    /// </summary>
    private float BarOffset = 30;
    private GameObject score;
    private GameObject[] RemoveBlocksCount;

    private GameObject[] CollectedTypes;
    /// <summary>
    /// Block type to target count, read at Start; ExtractAllResources credits these values.
    /// </summary>
    public Dictionary<int, int> FirstValues = new Dictionary<int, int>();
    /// <summary>
    /// Block type to starting count and icon, read by the end panel through GetResource.
    /// </summary>
    public Dictionary<int, Resource> ResourceBlocks = new Dictionary<int, Resource>();
    private GameObject turnObject;
    private GameObject timeObject;
    private GameObject[] typesCountObject;
    /// <summary>
    /// Target counts copied at Start, so the progress text can show removed/target as the
    /// condition's own counts change.
    /// </summary>
    public int[] max;
    /// <summary>
    /// A value type, so GetResource hands back a copy that callers can't use to change the stored
    /// entry.
    /// </summary>
    public struct Resource
    {
        public int count;
        public Sprite sprite;
    }

    void Start()
    {
        foreach (GameClearCondition component in GameClearConditionObject.GetComponents<GameClearCondition>())
        {
            ClearTypeCondition.Add(component.clearType());
        }
        foreach (GameOverCondition component in GameOverConditionObject.GetComponents<GameOverCondition>())
        {
            OverTypeCondition.Add(component.overType());
        }


        // Over-condition widgets are created first, so they sit at the top of the stack.
        foreach (GameOverCondition.OverType Type in OverTypeCondition)
            switch (Type)
            {
                case GameOverCondition.OverType.MOVE:
                    // The move widget shows the move count with TurnSprite; BarPoint still drops
                    // by its height so later widgets start beneath it.
                    int targetMove = GameOverConditionObject.GetComponent<GameOverCondition_Move>()._move;
                    turnObject = Instantiate(TurnsPrefab, BarPanel.transform);
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - turnObject.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    turnObject.GetComponent<UIReward>().SetImage(TurnSprite);
                    turnObject.GetComponent<UIReward>().SetText(targetMove.ToString());
                    break;
                case GameOverCondition.OverType.TIME:
                    float targetTime = GameOverConditionObject.GetComponent<GameOverCondition_Time>()._time;
                    timeObject = Instantiate(TurnsPrefab, BarPanel.transform);
                    timeObject.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - timeObject.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    // Null clears the icon, so the time widget shows only the seconds.
                    timeObject.GetComponent<UIReward>().SetImage(null);
                    timeObject.GetComponent<UIReward>().SetText(targetTime.ToString());

                    break;
                default:
                    break;
            }

        foreach (GameClearCondition.ClearType Type in ClearTypeCondition)
        {
            switch (Type)
            {
                case GameClearCondition.ClearType.SCORE:

                    string targetScore = GameClearConditionObject.GetComponent<GameClearCondition_Score>()._targetScore.ToString();
                    score = Instantiate(BarPrefab, BarPanel.transform);
                    score.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - score.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    // The score widget hides its icon and shows only the target score.
                    score.GetComponent<UIReward>().Image.SetActive(false);
                    score.GetComponent<UIReward>().SetText(targetScore);

                    break;

                case GameClearCondition.ClearType.REMOVEBLOCKS:
                    // types, count and _blocks are read in parallel by index, so count and _blocks
                    // need at least as many entries as types.
                    GameObject[] types = GameClearConditionObject.GetComponent<GameClearCondition_Blocks>()._types;
                    int[] count = GameClearConditionObject.GetComponent<GameClearCondition_Blocks>()._count;
                    max = new int[count.Length];
                    for (int i = 0; i < count.Length; i++)
                    {
                        max[i] =count[i];
                    }
                    RemoveBlocksCount = new GameObject[types.Length];

                    for (int i = 0; i < types.Length; i++)
                    {
                        // Dictionary.Add throws if two block types report the same type value,
                        // both here and in ResourceBlocks.
                        FirstValues.Add(types[i].GetComponent<Blocks>().type(), count[i]);
                        RemoveBlocksCount[i] = Instantiate(BarPrefab, BarPanel.transform);
                        RemoveBlocksCount[i].GetComponent<RectTransform>().anchoredPosition = BarPoint;

                        BarPoint = new Vector2(BarPoint.x, BarPoint.y - RemoveBlocksCount[i].GetComponent<RectTransform>().sizeDelta.y - BarOffset);

                        
                        RemoveBlocksCount[i].GetComponent<UIReward>().SetImage(types[i].GetComponent<SpriteRenderer>().sprite);
                        // The progress text is removed/target: with a target of 10 and 4 left it
                        // reads 6/10, and at Start it reads 0/10.
                        RemoveBlocksCount[i].GetComponent<UIReward>().SetText((max[i] - count[i]).ToString() + "/" + max[i].ToString());

                        Resource resource = new Resource();
                        resource.count = count[i];
                        resource.sprite = types[i].GetComponent<SpriteRenderer>().sprite;
                        ResourceBlocks.Add(GameClearConditionObject.GetComponent<GameClearCondition_Blocks>()._blocks[i].type(), resource);
                    }


                    break;

                case GameClearCondition.ClearType.COLLECT9ITEMS:
                    // The nine-item collection goal hides the bar panel and shows the backpack
                    // panel in its place.
                    BarPanel.SetActive(false);
                    BackPackPanel.SetActive(true);
                    
                    break;
                default:
                    break;
            }
        }
        

    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameClearCondition.ClearType Type in ClearTypeCondition)
        {
            switch (Type)
            {
                case GameClearCondition.ClearType.SCORE:
                   
                    // Rewritten every frame from the condition, so a target changed at runtime
                    // shows up on the next frame.
                    string targetScore = GameClearConditionObject.GetComponent<GameClearCondition_Score>()._targetScore.ToString();
                    score.GetComponent<UIReward>().SetText(targetScore);



                    break;

                case GameClearCondition.ClearType.REMOVEBLOCKS:
                    
                    
                    int[] count = GameClearConditionObject.GetComponent<GameClearCondition_Blocks>()._count;

                    // Loops over count while indexing RemoveBlocksCount, which was sized by types
                    // at Start, so both must keep matching lengths.
                    for (int i = 0; i < count.Length; i++)
                    {
                        RemoveBlocksCount[i].GetComponent<UIReward>().SetText((max[i] - count[i]).ToString() + "/" + max[i].ToString());
                    }

                    break;

                case GameClearCondition.ClearType.COLLECT9ITEMS:
                    break;
                default:
                    break;
            }
        }


        foreach (GameOverCondition.OverType Type in OverTypeCondition)
            switch (Type)
            {
                // Remaining moves and time are redrawn every frame from the over conditions.
                case GameOverCondition.OverType.MOVE:
                    int targetMove = GameOverConditionObject.GetComponent<GameOverCondition_Move>()._move;
                    turnObject.GetComponent<UIReward>().SetText(targetMove.ToString());
                    break;
                case GameOverCondition.OverType.TIME:
                    float targetTime = GameOverConditionObject.GetComponent<GameOverCondition_Time>()._time;
                    timeObject.GetComponent<UIReward>().SetText(targetTime.ToString());
                    break;
                default:
                    break;
            }

    }




	public void ExtractAllResources()
    {
        // Credits each recorded type's starting count to the player, mapping block type to person
        // resource through ResourceAdapter.
        foreach (int key in FirstValues.Keys)
        {
            Debug.Log(ResourceAdapter.FieldTypeToPersonResource(key) + ":" + FirstValues[key]);
            PersonResources.AddResource(ResourceAdapter.FieldTypeToPersonResource(key), FirstValues[key]);

        }
        
    }
	public Resource GetResource(int type)
    {
        // Unknown types get the default Resource: count 0 and no sprite.
        Resource res = new Resource();
        if (ResourceBlocks.ContainsKey(type))
        {
            res.sprite = ResourceBlocks[type].sprite;
            res.count = ResourceBlocks[type].count;
        }
        return res;
    }



}
