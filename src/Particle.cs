using UnityEngine;

public class Particle : MonoBehaviour
{		
	// Use this for initialization
    void Start()
	{
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 2;   
    }
}
