/*
 * Tracks what the player collects in a puzzle level and shows it in a fixed row of backpack slots.
 * PushResourceToBackPack is registered as the Collect condition's ResourceEventAdd callback, so
 * collected blocks arrive as numeric type strings with counts. Each push fills the next free slot,
 * and PullResourceFromBackPack frees a slot and shifts the later cells down. A turns counter
 * mirrors the condition's _backpack value and is refreshed once a second. On the Bush scene the
 * back button starts disabled, and a push turns it on again once the slots fill or a saved flag
 * allows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIBackPack : MonoBehaviour
{

    /// <summary>
    /// cellIndex is the slot in BackpackCells that holds Cell; count is the amount shown on it.
    /// </summary>
    public struct BacpackCell
    {
        public int cellIndex;
        public GameObject Cell;
        public int count;
    };

    public struct Resource
    {
        public int count;
        public Sprite sprite;
    };

    /// <summary>
    /// Keyed by the block type written as a decimal string, which int.Parse turns back into the
    /// type id.
    /// </summary>
    private Dictionary<string, BacpackCell> BackpackStack = new Dictionary<string, BacpackCell>();

    /// <summary>
    /// Number of usable slots; pushes stop once CurrentCellIndex, the next free slot, reaches it.
    /// </summary>
    private int MaxCellIndex = 9;
    private int CurrentCellIndex = 0;
    [SerializeField] private GameObject[] BackpackCells;
    [SerializeField] private GameObject CellPrefab;
    [SerializeField] private GameObject PuzzleSystem;

    [SerializeField] private GameObject ClearCondition;

    [Header("Turns")]
    [SerializeField] private GameObject TurnsPrefab;
    [SerializeField] private GameObject ParentPanel;
    private GameObject Turns;
    private Vector2 BarPoint;
    private float BarOffset = 15f;


    [Space(10)]
    [SerializeField] private Button BackButton;
    private string DisableBackButton_Key = "DisableBackButton_Key";


    void Start()
    {
        ClearCondition.GetComponent<GameClearCondition_Collect>().ResourceEventAdd = new GameClearCondition_Collect.ResourceChange(PushResourceToBackPack);

        int i = ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack;

        Turns = Instantiate(TurnsPrefab, ParentPanel.transform);

        Turns.GetComponent<UIReward>().SetText(ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack.ToString());

        // Keeps refreshing while _backpack is 0 or more; once it drops below 0 the coroutine ends.
        StartCoroutine(ListenTurns());

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Bush"))
        {
            // On Bush, the back button stays disabled while the tutorial step 3 key is still 0.
            if (PlayerPrefs.GetInt("Bush.Tutorial.Step.3." + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name,0) == 0)
            {
                if (BackButton != null)
                {
                    BackButton.interactable = false;
                }

            }
        }

    }

    private IEnumerator ListenTurns()
    {
        while (ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack >= 0)
        {
            yield return new WaitForSeconds(1f);

            Turns.GetComponent<UIReward>().SetText(ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack.ToString());
        }
    }

    public int GetBackPackResourcesTypes()
    {
        return BackpackStack.Count;
    }

    public Dictionary<string, BacpackCell> GetBackPackResources()
    {
        return BackpackStack;
    }

    public void PushResourceToBackPack(string type, int count)
    {


        // With every slot used, the push is ignored, though the back-button check below still
        // runs.
        if (CurrentCellIndex < MaxCellIndex)
        {
            if (!BackpackStack.ContainsKey(type))
            {
                BacpackCell cell = new BacpackCell();
                cell.Cell = Instantiate(CellPrefab, BackpackCells[CurrentCellIndex].transform);
                // The count is capped at the condition's current _backpack value. Example: pushing
                // 5 while _backpack is 3 adds 3.
                if (count >= ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack)
                {
                    count = ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack;
                }
                cell.count += count;
                cell.cellIndex = CurrentCellIndex;
                CurrentCellIndex++;
                BackpackStack.Add(type, cell);

            }
            else
            {
                // A type already held also takes a new cell in the next slot. The record's Cell
                // and cellIndex move to that cell, and its count grows by the pushed amount.
                BacpackCell cell = BackpackStack[type];
                cell.Cell = Instantiate(CellPrefab, BackpackCells[CurrentCellIndex].transform);
                if (count >= ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack)
                {
                    count = ClearCondition.GetComponent<GameClearCondition_Collect>()._backpack;
                }
                cell.count += count;

                cell.cellIndex = CurrentCellIndex;
                CurrentCellIndex++;
                BackpackStack[type] = cell;
            }

            // The pivot is copied from the slot and the position zeroed, so the cell sits exactly
            // on its slot.
            BackpackStack[type].Cell.GetComponent<RectTransform>().pivot = BackpackCells[BackpackStack[type].cellIndex].GetComponent<RectTransform>().pivot;
            BackpackStack[type].Cell.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

            for (int j = 0; j < ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks.Length; j++)
            {
                // int.Parse throws on a key that is not a number. When several blocks match, the
                // last one's sprite wins.
                if (ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[j].type() == int.Parse(type))
                {
                    BackpackStack[type].Cell.GetComponent<UIReward>().SetImage(ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[j].GetComponent<SpriteRenderer>().sprite);
                }
            }

            BackpackStack[type].Cell.GetComponent<UIReward>().SetText(BackpackStack[type].count.ToString());

        }


        if (BackButton != null)
        {
            // The first time the slots fill, a PlayerPrefs flag is set and the button enabled.
            // From then on every push enables it again, in later sessions too.
            if(CurrentCellIndex >= MaxCellIndex && PlayerPrefs.GetInt(DisableBackButton_Key, 0).Equals(0))
            {
                PlayerPrefs.SetInt(DisableBackButton_Key, 1);
                BackButton.interactable = true;
            }
            else
            {
                if(PlayerPrefs.GetInt(DisableBackButton_Key, 0).Equals(1))
                    BackButton.interactable = true;
            }
        }

    }

    public void PullResourceFromBackPack(string type, int count)
    {
        if (BackpackStack.ContainsKey(type))
        {
            // Pulling more than is stored does nothing.
            if (count <= BackpackStack[type].count)
            {
                BacpackCell cell = BackpackStack[type];
                cell.count -= count;
                BackpackStack[type] = cell;

                if (BackpackStack[type].count <= 0)
                {
                    DestroyImmediate(BackpackStack[type].Cell);
                    // The keys are copied because values are reassigned inside the loop, which
                    // would invalidate a live dictionary enumerator. Each later cell moves one
                    // slot left and is reparented without keeping its world position. Example:
                    // with A, B and C in slots 0, 1 and 2, emptying A moves B to 0 and C to 1, and
                    // CurrentCellIndex drops from 3 to 2.
                    foreach (string key in new List<string>(BackpackStack.Keys))
                    {
                        if (BackpackStack[key].cellIndex > cell.cellIndex)
                        {
                            BacpackCell cch = BackpackStack[key];
                            cch.cellIndex--;
                            BackpackStack[key] = cch;
                            BackpackStack[key].Cell.transform.SetParent(BackpackCells[BackpackStack[key].cellIndex].transform, false);

                        }
                    }
                    CurrentCellIndex--;
                    BackpackStack.Remove(type);

                }
            }
        }
    }

    /// <summary>
    /// Adds each stored count to PersonResources under its converted type. The backpack itself is
    /// not emptied.
    /// </summary>
    public void ExtractAllResources()
    {
        foreach (string key in BackpackStack.Keys)
        {
            PersonResources.AddResource(ResourceAdapter.FieldTypeToPersonResource(int.Parse(key)), BackpackStack[key].count);
        }
    }

    /// <summary>
    /// The count is 0 for a type not held. The sprite comes from the last block of that type and
    /// stays null if none matches.
    /// </summary>
    public Resource GetResource(int type)
    {
        Resource resource = new Resource();
        if (BackpackStack.ContainsKey(type.ToString()))
        {
            resource.count = BackpackStack[type.ToString()].count;
        }
        for (int j = 0; j < ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks.Length; j++)
        {
            if (ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[j].type() == type)
            {
                resource.sprite = ClearCondition.GetComponent<GameClearCondition_Collect>()._blocks[j].GetComponent<SpriteRenderer>().sprite;
            }
        }

        return resource;

    }
}
