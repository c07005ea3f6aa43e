/*
 * Receives game system notifications but acts only on the score, writing it into the GUIText on
 * the same object; the other notifications are ignored.
 */
using UnityEngine;

public class ScoreUI : GameSystemMessage {
	GUIText _text;
	// Use this for initialization
	void Awake () {
		_text = this.gameObject.GetComponent<GUIText> ();
	}

	public override void MoveBlock() {
	}

	public override void RemoveBlock(int type) {
	}
	
	public override void RemoveThreeOrMore(int type) {
	}

	public override void UpdateScore(int score) {
		_text.text = score.ToString ();
	}


}
