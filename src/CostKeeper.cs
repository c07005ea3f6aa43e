/*
 * Stores one integer cost on a GameObject and has no logic.
 */
using UnityEngine;

public class CostKeeper : MonoBehaviour
{
    public int cost;
}
