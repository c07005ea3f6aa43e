/*
 * On start, silences the game's MusicObject by disabling its MusicObject component and zeroing all
 * its audio sources. It then plays this object's own audio at 0.15 volume unless the saved music
 * setting is off.
 */
using UnityEngine;

public class SoundScriptForCredits : MonoBehaviour {

    // Use this for initialization
    void Start () {
        GameObject _mo = GameObject.Find("MusicObject");

        _mo.GetComponent<MusicObject>().enabled = false;

        AudioSource[] mo_audio = _mo.GetComponents<AudioSource>();

        foreach (var item in mo_audio)
        {
            item.volume = 0;
        }

        // Music defaults to on when no setting is saved.
        if (PlayerPrefs.GetInt("SoundButton.Music", 1) == 1)
        {
            AudioSource _as = gameObject.GetComponent<AudioSource>();
            _as.volume = 0.15f;
            _as.mute = false;
        }
        else
        {
            AudioSource _as = gameObject.GetComponent<AudioSource>();
            _as.mute = true;
        }
    }
	
	}
