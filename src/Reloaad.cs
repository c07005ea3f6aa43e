/*
 * Restarts the current scene by loading it again by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Reloaad : MonoBehaviour
{
	public void Reload()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
