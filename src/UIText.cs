/*
 * Subclasses Unity UI Text without adding or changing any behavior.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIText : Text
{
}
