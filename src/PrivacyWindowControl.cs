/*
 * Switches the referenced privacy window on as soon as this component awakes.
 */
using UnityEngine;

public class PrivacyWindowControl : MonoBehaviour
{
    [SerializeField] private GameObject PrivacyWindow;

    private void Awake() =>PrivacyWindow.SetActive(true);
}
