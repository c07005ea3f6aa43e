/*
 * Plays the board's sounds on the grid object: PlaySound picks one of the clips by index and plays it
 * at the given pitch, looping or once, through the object's AudioSource, muted when the sound setting
 * is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	[SerializeField]
	private AudioClip[] clips;

	private AudioSource source;

	public void PlaySound(int clip, float pitch, bool loop)
	{
		if (clip < 0 || clip >= clips.Length)
			return;
		if (source == null)
			source = GetComponent<AudioSource>() != null ? GetComponent<AudioSource>() : gameObject.AddComponent<AudioSource>();
		source.mute = PlayerPrefs.GetInt("SoundButton.Sounds", 1) == 0;
		source.clip = clips[clip];
		source.pitch = pitch;
		source.loop = loop;
		source.Play();
	}
}
