/*
 * Removes its object once its particle system stops; without a particle system, only a call to
 * destroySelf removes it.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour {

	ParticleSystem ps;

	private void Awake()
	{
		ps = GetComponent<ParticleSystem>();
	}

	void destroySelf() {
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if (ps == null) {
			return;
		}
		
		if (!ps.IsAlive ()) {
			Destroy (gameObject);
		}
	}
}
