/*
 * Flies a missile toward one block and destroys that block on arrival.
 */
using UnityEngine;

public class BlockDestroyerMissile : MonoBehaviour {
	public GameSystem _system;
	Blocks _target;
	
	public void Init(GameSystem sys, Blocks block)
	{
		_system = sys;
		_target = block;
	}

	void Update () {
		Vector3 targetPos = new Vector3();
		try {

			int x = (int)_target._posInBoard.x;
			int y = (int)_target._posInBoard.y;
			// Gives up if the target no longer sits in its recorded board cell; any exception
			// while reading the target does the same.
			if(_system._boards[y,x] != _target){
				Destroy(this.gameObject);
				return;
			}
			targetPos = _target.transform.localPosition;

		} catch (System.Exception){
			Destroy(this.gameObject);
			return;
		}

		// Moves a tenth of the remaining distance each frame, so arrival means less than 0.05 left
		// on both axes.
		float dx = (transform.localPosition.x - targetPos.x) * 0.1f;
		float dy = (transform.localPosition.y - targetPos.y) * 0.1f;
		transform.localPosition = new Vector3 (transform.localPosition.x - dx, transform.localPosition.y-dy);

		if (System.Math.Abs(dx) < 0.005 && System.Math.Abs(dy) < 0.005) {
			_system.DestroyBlock(_target);
			Destroy (this.gameObject);
		}
	}
}
