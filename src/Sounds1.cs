/*
 * Plays click, eat, drink and build clips through one AudioSource on this object, muted or quieted
 * at start according to a stored sound setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sounds1 : MonoBehaviour
{
	public AudioClip click;
	public AudioClip eat;
	public AudioClip drink;
	public AudioClip build;
	
	void Start()
	{
		// The default of 1 means sound is on when the key has never been saved.
		if(PlayerPrefs.GetInt("SoundButton.Sounds",1)==1)
		{
			AudioSource vol = GetComponent<AudioSource>();
            vol.volume = 0.15f;
            vol.mute = false;
		}
		else
		{
			AudioSource vol = GetComponent<AudioSource>();
			vol.mute = true;
		}
	}
	public void soundClick()
	{
		// Every method swaps the single source's clip, so a new sound cuts off whichever one is
		// playing.
		GetComponent<AudioSource>().clip = click;
		GetComponent<AudioSource>().Play();
	}
	
	public void soundEat()
	{
		
		// No eating sound plays when no food is left.
		if(PersonResources.GetResource(PersonResources.AvailibleResources.Food) > 0)
		{
			GetComponent<AudioSource>().clip = eat;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void soundDrink()
	{
		// The drink sound is also skipped while "tutorialCamp" equals 13.
		if(PersonResources.GetResource(PersonResources.AvailibleResources.Water) > 0 && PlayerPrefs.GetInt("tutorialCamp",0) != 13)
		{
			GetComponent<AudioSource>().clip = drink;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void soundBuild()
	{
		GetComponent<AudioSource>().clip = build;
		GetComponent<AudioSource>().Play();
	}
}
