/*
 * Plays UI and action sounds through the GameObject's single AudioSource. The saved sound setting
 * is applied once at start: 1, the default, unmutes at volume 0.15, and anything else mutes.
 */
using UnityEngine;

public class Sounds : MonoBehaviour 
{
	public AudioClip click;
	public AudioClip eat;
	public AudioClip drink;
	public AudioClip build;
	
	void Start () 
	{
		if(PlayerPrefs.GetInt("SoundButton.Sounds", 1) == 1) 
		{
		AudioSource sound = GetComponent<AudioSource>();
		sound.volume = 0.15f;
		sound.mute = false;
		}
		else 
			{	
			AudioSource sound = GetComponent<AudioSource>();
			sound.mute = true;
			}
	}

	/// <summary>
	/// Each method swaps the clip and plays it, so a new sound cuts off one still playing.
	/// </summary>
	public void soundClick()
	{
		GetComponent<AudioSource>().clip = click;
		GetComponent<AudioSource>().Play();
	}
	
	public void soundEat()
	{
		// Eat and drink sounds are skipped when that resource is already at zero.
		if(PersonResources.GetResource(PersonResources.AvailibleResources.Food) > 0) 
		{
			GetComponent<AudioSource>().clip = eat;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void soundDrink()
	{
		if (PersonResources.GetResource(PersonResources.AvailibleResources.Water) > 0 && PlayerPrefs.GetInt("tutorialCamp", 0) != 13)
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
