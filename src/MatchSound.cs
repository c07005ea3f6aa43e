/*
 * Keeps one live sound object. A second copy destroys itself in Awake, and the kept one clears
 * instance and destroys itself once its AudioSource stops playing.
 */
using UnityEngine;

public class MatchSound : MonoBehaviour {
    public static MatchSound instance;
    [SerializeField]
    private AudioSource aud;
    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
        if (!aud.isPlaying)
        {
            instance = null;
            DestroyImmediate(gameObject);
            
        }
		
	}
}
