/*
 * On wake, makes the assigned object's TutorialConstructorBasics component run its AppearPoint
 * check.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialLauncher1 : MonoBehaviour {

    [Header("TutorialBasics")]
    [SerializeField]
    private GameObject TutorialBasics;

    private void Awake()
    {
        TutorialBasics.GetComponent<TutorialConstructorBasics>().AppearPoint();
    }
}
