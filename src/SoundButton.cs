/*
 * Applies the saved sound and music mute settings on start and sets each button's on or off
 * sprite. The Sound and Music click handlers then toggle those settings. PlayerPrefs holds the
 * true state, with 1 as on and on as the default for a missing key. Music is the first two
 * AudioSources on the object tagged MusicObject, and any further sources on it are left alone.
 * Start also grants 10 crystals once, guarded by its own PlayerPrefs key.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    [SerializeField]
    private GameObject SoundBtn;

    [SerializeField]
    private Sprite BtnSoundOn;

    [SerializeField]
    private Sprite BtnSoundOff;

    [SerializeField]
    private GameObject MusicBtn;

    [SerializeField]
    private Sprite BtnMusicOn;

    [SerializeField]
    private Sprite BtnMusicOff;

    [SerializeField]
    private GameObject Sounds;

    void Start()
    {
        if (PlayerPrefs.GetInt("SoundButton.Sounds", 1) == 1)
        {
            SoundBtn.GetComponent<Image>().sprite = BtnSoundOn;

            //Включить звук
            AudioSource Source1 = Sounds.GetComponent<AudioSource>();
            Source1.mute = false;
        }
        else
        {
            SoundBtn.GetComponent<Image>().sprite = BtnSoundOff;
            // Any stored value other than 1 is treated as off and rewritten as 0 here. The music
            // branch below does not normalize its value this way.
            PlayerPrefs.SetInt("SoundButton.Sounds", 0);
            SoundBtn.GetComponent<Image>().sprite = BtnSoundOff;
            AudioSource Music = Sounds.GetComponent<AudioSource>();
            Music.mute = true;
        }
        if (PlayerPrefs.GetInt("SoundButton.Music", 1) == 1)
        {
            MusicBtn.GetComponent<Image>().sprite = BtnMusicOn;

            //Включить звук
            AudioSource[] MusicSounds = GameObject.FindGameObjectWithTag("MusicObject").GetComponents<AudioSource>();
            // The tagged object must carry at least two AudioSource components, because indexes 0
            // and 1 are used directly.
            MusicSounds[0].mute = false;
            MusicSounds[1].mute = false;
        }
        else
        {
            MusicBtn.GetComponent<Image>().sprite = BtnMusicOff;

            //Выключить звук
            AudioSource[] MusicSounds = GameObject.FindGameObjectWithTag("MusicObject").GetComponents<AudioSource>();
            MusicSounds[0].mute = true;
            MusicSounds[1].mute = true;
        }
        // The key is set to 1 right after the grant, so the crystals are added on the first start
        // only. They are not added again on later scenes or launches.
        if (PlayerPrefs.GetInt("Crystals.AddOnStart", 0) == 0)
        {
            PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 10);
            PlayerPrefs.SetInt("Crystals.AddOnStart", 1);
        }
    }

    public void Sound()
    {
        // Each click on either toggle increments this shared counter before anything else happens.
        ADS.countADS++;
        // The new state comes from the stored setting, not from AudioSource.mute. So a stored 0,
        // or any value other than 1, switches the sound back on and stores 1.
        if (PlayerPrefs.GetInt("SoundButton.Sounds", 1) == 1)
        {
            PlayerPrefs.SetInt("SoundButton.Sounds", 0);
            SoundBtn.GetComponent<Image>().sprite = BtnSoundOff;

            //Выключить звук
            AudioSource Source1 = Sounds.GetComponent<AudioSource>();
            Source1.mute = true;
            // Each toggle logs one analytics event whose last argument records which way it
            // switched.
            FirebaseAnalytics.LogEvent("Звук", "Клик", "Выключить");
        }
        else
        {
            PlayerPrefs.SetInt("SoundButton.Sounds", 1);
            SoundBtn.GetComponent<Image>().sprite = BtnSoundOn;

            //Включить звук
            AudioSource Source1 = Sounds.GetComponent<AudioSource>();
            Source1.mute = false;
            FirebaseAnalytics.LogEvent("Звук", "Клик", "Включить");
        }
    }

    public void Music()
    {
        ADS.countADS++;
        // The stored setting decides the direction here too. Both music sources are then muted or
        // unmuted together, so they never get out of step.
        if (PlayerPrefs.GetInt("SoundButton.Music", 1) == 1)
        {
            PlayerPrefs.SetInt("SoundButton.Music", 0);
            MusicBtn.GetComponent<Image>().sprite = BtnMusicOff;

            //Выключить звук
            AudioSource[] MusicSounds = GameObject.FindGameObjectWithTag("MusicObject").GetComponents<AudioSource>();
            MusicSounds[0].mute = true;
            MusicSounds[1].mute = true;
            FirebaseAnalytics.LogEvent("Музыка", "Клик", "Выключить");
        }
        else
        {
            PlayerPrefs.SetInt("SoundButton.Music", 1);
            MusicBtn.GetComponent<Image>().sprite = BtnMusicOn;

            //Включить звук
            AudioSource[] MusicSounds = GameObject.FindGameObjectWithTag("MusicObject").GetComponents<AudioSource>();
            MusicSounds[0].mute = false; 
            MusicSounds[1].mute = false;
            FirebaseAnalytics.LogEvent("Музыка", "Клик", "Включить");
        }
    }
}
