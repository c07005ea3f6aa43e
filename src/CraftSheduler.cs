/*
 * Declares a MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftSheduler : MonoBehaviour
{
}
