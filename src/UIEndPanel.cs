/*
 * Builds the end-of-level reward panel and handles the player's choice. Start lays out tiles
 * through InstantiateBlocks2 and then starts AcceptHandle. With a collect goal, backpack resources
 * are credited and shown as plain tiles. With a remove-blocks goal, the remaining moves appear on
 * Counter, the starting targets are credited, and one clickable tile per block type is placed.
 * Picking a tile sets type, which AcceptHandle uses to enable the accept button; Accept then
 * grants the remaining moves as that resource. Each placed tile gets a ContextWindowCaller that a
 * button click opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using STORES_STORE;

public class UIEndPanel : MonoBehaviour
{
    [SerializeField] private GameObject UiConditions;
    [SerializeField] private GameObject UiBackPack;
    [SerializeField] private GameObject ClearCondition;
    [SerializeField] private GameObject OverCondition;

    [Header("UI Elements")]



    [SerializeField] private GameObject Counter;


    [SerializeField] private GameObject AcceptButton;
    [SerializeField] private GameObject BlockPrefab;
    [SerializeField] private GameObject ClickableBlockPrefab;

    [SerializeField] private GameObject BlockPanel;
    private GameObject[] Rewards;
    /// <summary>
    /// Placement cursor shared by the tile builders; its y stays at the prefab's anchored y while x
    /// changes per tile.
    /// </summary>
    private Vector2 BlockPoint;
    private float BlocdX;
    /// <summary>
    /// Gap between tiles in the left-to-right layout of InstantiateBlocks.
    /// </summary>
    private float BlockOffset = 15;
    /// <summary>
    /// Chosen block type, -1 while none is picked; UIClickableBlock.Down sets it and Accept reads
    /// it.
    /// </summary>
    public int type = -1;


    // Use this for initialization
    void Start()
    {
        InstantiateBlocks2();

        StartCoroutine(AcceptHandle());
    }
    //Methods for Instantiating Blocks in End Panel;
    private void InstantiateBlocks() //Deprecated
    {
        // Lays tiles left to right from the prefab's own position, each advancing by its width
        // plus BlockOffset, so 100-wide tiles land at x, x+115, x+230.
        BlockPoint = BlockPrefab.GetComponent<RectTransform>().anchoredPosition;



        // Collect goal: backpack contents are credited first, then one tile is placed for each of
        // the goal's blocks that has a non-zero count.
        if (ClearCondition.GetComponent<GameClearCondition_Collect>() != null)
        {
            UiBackPack.GetComponent<UIBackPack>().ExtractAllResources();
            //Instantiating blocks of resources for collect type end panel;
            for (int i = 0; i < ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks.Length; i++)
            {
                // Resources with a zero count get no tile and don't advance the cursor.
                if (UiBackPack.GetComponent<UIBackPack>().
                    GetResource(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[i].type()).count != 0)
                {

                    GameObject go = Instantiate(BlockPrefab, BlockPanel.transform);
                    go.GetComponent<RectTransform>().anchoredPosition = BlockPoint;
                    BlockPoint = new Vector2(BlockPoint.x + go.GetComponent<RectTransform>().sizeDelta.x + BlockOffset, BlockPoint.y);
                    go.GetComponent<UIBlock>().SetImage(UiBackPack.GetComponent<UIBackPack>().
                        GetResource(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[i].type()).sprite);
                    go.GetComponent<UIBlock>().SetText(UiBackPack.GetComponent<UIBackPack>().
                        GetResource(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[i].type()).count.ToString());

                }

            }
        }
        // Remove-blocks goal: starting targets are credited through UIConditions and one clickable
        // tile is placed per block type.
        if (ClearCondition.GetComponent<GameClearCondition_Blocks>() != null)
        {


            // Expects OverCondition to carry a move condition; its remaining moves go on Counter.
            Counter.GetComponent<Text>().text = OverCondition.GetComponent<GameOverCondition_Move>()._move.ToString();
            UiConditions.GetComponent<UIConditions>().ExtractAllResources();
            Debug.Log(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length);
            //Instantiating blocks of clear blocks for removeblock's type end panel;
            for (int i = 0; i < ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length; i++)
            {
                GameObject go = Instantiate(ClickableBlockPrefab, BlockPanel.transform);
                go.GetComponent<RectTransform>().anchoredPosition = BlockPoint;
                BlockPoint = new Vector2(BlockPoint.x + go.GetComponent<RectTransform>().sizeDelta.x + BlockOffset, BlockPoint.y);
                go.GetComponent<UIClickableBlock>().SetImage(UiConditions.GetComponent<UIConditions>().
                    GetResource(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type()).sprite);
                go.GetComponent<UIClickableBlock>().SetText(UiConditions.GetComponent<UIConditions>().
                    GetResource(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type()).count.ToString());

                // Type lets the tile report its block type to this panel when clicked.
                go.GetComponent<UIClickableBlock>().Type = ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type();


                // At zero or fewer moves the tile's button is disabled and accept is enabled
                // directly, without a pick.
                if (OverCondition.GetComponent<GameOverCondition_Move>()._move <= 0)
                {
                    if (AcceptButton != null)
                        AcceptButton.GetComponent<Button>().interactable = true;
                    if (go.GetComponent<Button>() != null)
                        go.GetComponent<Button>().interactable = false;
                }
            }
        }
    }
    private void InstantiateBlocks2()
    {
        // BlockY holds the next tile's horizontal offset from the panel centre; Offset counts the
        // tiles placed in the current left-right pair.
        float xOffset = 0;
        float BlockY = 0;
        int Offset = 0;
        BlockPoint = BlockPrefab.GetComponent<RectTransform>().anchoredPosition;
        if (ClearCondition.GetComponent<GameClearCondition_Collect>() != null)
        {
            UiBackPack.GetComponent<UIBackPack>().ExtractAllResources();
            //Instantiating blocks of resources for collect type end panel;
            if (UiBackPack.GetComponent<UIBackPack>().GetBackPackResourcesTypes() % 2 == 0)
            {
                xOffset = 62.5f;


                for (int i = 0; i < UiBackPack.GetComponent<UIBackPack>().GetBackPackResourcesTypes(); i++)
                {
                    // Only the very first tile takes this branch, since BlockY never returns to 0
                    // afterwards.
                    if (BlockY == 0)
                    {
                        BlockY += xOffset;
                        Debug.Log(BlockY);
                        InstantiateSimpleBlock(BlockY, i);

                        BlockY *= -1;
                        Offset++;
                    }
                    else
                    {
                        Debug.Log(BlockY);
                        InstantiateSimpleBlock(BlockY, i);
                        BlockY *= -1;
                        Offset++;

                        if (Offset == 2)
                        {
                            if (BlockY < 0)
                            {
                                BlockY -= 2 * xOffset;
                            }
                            else
                            {
                                BlockY += 2 * xOffset;
                            }

                            Offset = 0;
                        }

                    }
                }
            }
            // Odd count: the first tile sits at the centre, then pairs follow at ±125, ±250 and so
            // on; the centre tile doesn't count toward Offset.
            if (UiBackPack.GetComponent<UIBackPack>().GetBackPackResourcesTypes() % 2 == 1)
            {
                xOffset = 125f;
                for (int i = 0; i < UiBackPack.GetComponent<UIBackPack>().GetBackPackResourcesTypes(); i++)
                {
                    if (BlockY == 0)
                    {
                        Debug.Log(BlockY);
                        InstantiateSimpleBlock(BlockY, i);
                        BlockY += xOffset;

                    }
                    else
                    {
                        Debug.Log(BlockY);
                        InstantiateSimpleBlock(BlockY, i);
                        BlockY *= -1;
                        Offset++;

                        if (Offset == 2)
                        {
                            if (BlockY < 0)
                            {
                                BlockY -= xOffset;
                            }
                            else
                            {
                                BlockY += xOffset;
                            }
                            Offset = 0;
                        }

                    }

                }
            }
        }

        // Remaining moves go on Counter and UIConditions' starting targets are credited before the
        // clickable tiles are laid out.
        if (ClearCondition.GetComponent<GameClearCondition_Blocks>() != null)
        {


            Counter.GetComponent<Text>().text = OverCondition.GetComponent<GameOverCondition_Move>()._move.ToString();
            UiConditions.GetComponent<UIConditions>().ExtractAllResources();
            Debug.Log(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length);

            // Same centred layout as the collect tiles, but with clickable tiles for the
            // remove-blocks goal.
            if (ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length % 2 == 0)
            {
                xOffset = 62.5f;
                for (int i = 0; i < ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length; i++)
                {
                    if (BlockY == 0)
                    {
                        BlockY += xOffset;
                        Debug.Log(BlockY);
                        InstantiateClickable(BlockY, i);
                        BlockY *= -1;
                        Offset++;
                    }
                    else
                    {
                        Debug.Log(BlockY);
                        InstantiateClickable(BlockY, i);
                        BlockY *= -1;
                        Offset++;

                        if (Offset == 2)
                        {
                            if (BlockY < 0)
                            {
                                BlockY -= 2 * xOffset;
                            }
                            else
                            {
                                BlockY += 2 * xOffset;
                            }
                            Offset = 0;
                        }

                    }
                }
            }
            if (ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length % 2 == 1)
            {
                xOffset = 125f;
                for (int i = 0; i < ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks.Length; i++)
                {
                    if (BlockY == 0)
                    {
                        Debug.Log(BlockY);
                        InstantiateClickable(BlockY, i);
                        BlockY += xOffset;

                    }
                    else
                    {
                        Debug.Log(BlockY);
                        InstantiateClickable(BlockY, i);
                        BlockY *= -1;
                        Offset++;

                        if (Offset == 2)
                        {
                            if (BlockY < 0)
                            {
                                BlockY -= xOffset;
                            }
                            else
                            {
                                BlockY += xOffset;
                            }
                            Offset = 0;
                        }

                    }
                }
            }
        }

    }

    void InstantiateSimpleBlock(float x, int i)
    {
        // Debug logging only, guarded because i counts backpack types and can exceed the collect
        // goal's block list.
        if (i < ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks.Length)
        {
            Debug.Log(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[i].type());
            Debug.Log(UiBackPack.GetComponent<UIBackPack>().GetResource(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[i].type()).sprite);
            Debug.Log(UiBackPack.GetComponent<UIBackPack>().GetResource(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[i].type()).count);
        }

        // The i-th backpack tile comes from the i-th key in the dictionary's enumeration; keys are
        // block types as strings, parsed back with int.Parse.
        Dictionary<string, UIBackPack.BacpackCell> dict = UiBackPack.GetComponent<UIBackPack>().GetBackPackResources();
        List<string> keys = new List<string>();

        foreach (string key in dict.Keys)
        {
            keys.Add(key);
            Debug.Log(key);
        }


        // A zero-count resource gets no tile, but the caller has already advanced its position, so
        // its slot stays empty.
        if (dict[keys[i]].count != 0)
        {

            GameObject go = Instantiate(BlockPrefab, BlockPanel.transform);
            Debug.Log("instant");
            // Centre anchors make the x offset relative to the middle of BlockPanel.
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            // y keeps the prefab's anchored y set in InstantiateBlocks2; only x varies.
            BlockPoint = new Vector2(x, BlockPoint.y);
            go.GetComponent<RectTransform>().anchoredPosition = BlockPoint;

            go.GetComponent<UIBlock>().SetImage(UiBackPack.GetComponent<UIBackPack>().
                GetResource(int.Parse(keys[i])).sprite);
            go.GetComponent<UIBlock>().SetText(dict[keys[i]].count.ToString());


            // Added at runtime: the caller gets the panel as parent and this tile's person
            // resource, and the new button opens its window.
            var caller = go.AddComponent<ContextWindowCaller>();
            caller.SetParent(caller.gameObject.transform.parent.transform);
            caller.SetResourceItem(ResourceAdapter.FieldTypeToPersonResource(int.Parse(keys[i])));
            
            go.AddComponent<Button>().onClick.AddListener(delegate () {
                caller.CallWindow();
            });
        }
    }

    void InstantiateClickable(float x, int i)
    {

        // Icon and count come from UIConditions' starting targets for the i-th block type.
        GameObject go = Instantiate(ClickableBlockPrefab, BlockPanel.transform);
        go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        BlockPoint = new Vector2(x, BlockPoint.y);
        go.GetComponent<RectTransform>().anchoredPosition = BlockPoint;
        go.GetComponent<UIClickableBlock>().SetImage(UiConditions.GetComponent<UIConditions>().
            GetResource(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type()).sprite);
        go.GetComponent<UIClickableBlock>().SetText(UiConditions.GetComponent<UIConditions>().
            GetResource(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type()).count.ToString());

        go.GetComponent<UIClickableBlock>().Type = ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type();


        // As in the layout above, with no moves left accept opens without a pick and the tile
        // can't be clicked.
        if (OverCondition.GetComponent<GameOverCondition_Move>()._move <= 0)
        {
            if (AcceptButton != null)
                AcceptButton.GetComponent<Button>().interactable = true;
            if (go.GetComponent<Button>() != null)
                go.GetComponent<Button>().interactable = false;
        }



        var caller = go.AddComponent<ContextWindowCaller>();
        caller.SetParent(caller.gameObject.transform.parent.transform);
        caller.SetResourceItem(ResourceAdapter.FieldTypeToPersonResource(ClearCondition.GetComponent<GameClearCondition_Blocks>()._blocks[i].type()));
        // A button already on the prefab keeps its own listeners; only a tile without one gets a
        // button that opens the context window.
        if (go.GetComponent<Button>() == null)
        {
            go.AddComponent<Button>().onClick.AddListener(delegate () {
                caller.CallWindow();
            });
        }
    }
    IEnumerator AcceptHandle()
    {
        // Polls every 0.1 s; once a tile is picked, or in the Airplane scene, accept is enabled.
        // Nothing here disables it again.
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);

            if (type != -1)
            {
                if (AcceptButton != null)
                    AcceptButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                if (SceneManager.GetActiveScene().name.Equals("Airplane") && AcceptButton != null)
                {
                    AcceptButton.GetComponent<Button>().interactable = true;

                }
            }
        }
    }

    public void Accept()
    {
        // Grants nothing without a move condition, in the Airplane scene, or with no pick;
        // otherwise the remaining moves become that resource, so 5 moves left gives 5.
        if (OverCondition.GetComponent<GameOverCondition_Move>() != null)
            if (!SceneManager.GetActiveScene().name.Equals("Airplane") && type != -1)
                PersonResources.AddResource(ResourceAdapter.FieldTypeToPersonResource(type), OverCondition.GetComponent<GameOverCondition_Move>()._move);
    }
}
