using UnityEngine;
using UnityEngine.UI;
public class MathSoundLauncher : MonoBehaviour
{
    [SerializeField]
    private GameObject MathSoundPrefab;
    [SerializeField]
    private AudioClip Sound;

    private void OnDestroy()
    {
    }
}
