/*
 * The background music on the "MusicObject" object (tagged "MusicObject"): while it is enabled its audio
 * sources play at musicVolume. The credits disable it and zero those sources; Final enables it again.
 */
using UnityEngine;

public class MusicObject : MonoBehaviour
{
    [SerializeField]
    private float musicVolume = 1f;

    private void OnEnable()
    {
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            source.volume = musicVolume;
            if (!source.isPlaying)
                source.Play();
        }
    }
}
