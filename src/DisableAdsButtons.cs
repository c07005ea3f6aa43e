/*
 * Marks a rewarded-ad button: once no more ads can be shown, UnityAds makes every marked Button
 * non-interactable.
 */
using UnityEngine;

public class DisableAdsButtons : MonoBehaviour
{
}
