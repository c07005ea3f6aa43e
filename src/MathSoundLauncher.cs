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
        // MatchSound on the prefab keeps a single copy alive and removes itself once the clip ends.
        GameObject sound = Instantiate(MathSoundPrefab);
        if (sound != null)
        {
            AudioSource source = sound.GetComponent<AudioSource>();
            source.clip = Sound;
            source.Play();
        }
    }
}
