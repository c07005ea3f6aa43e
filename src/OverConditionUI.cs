/*
 * Shows the game-over limit as a title and a counter: Awake labels it Move or Time, leaving the
 * title empty for other types, and Update copies the remaining moves or time into the counter
 * until the condition first reports over.
 */
using UnityEngine;

public class OverConditionUI : ConditionUI {
	private GameOverCondition _overCondition;
	private GameOverCondition.OverType type;
	private TextMesh _text;
	private bool fin = false;
	// Use this for initialization
	void Awake()
	{
		_overCondition = (GameOverCondition)FindObjectOfType (typeof(GameOverCondition));
		type = _overCondition.overType();

		string str = string.Empty;
		if (type == GameOverCondition.OverType.MOVE) {
			str = "Move";
		} else if (type == GameOverCondition.OverType.TIME) {
			str = "Time";
		}
		MakeText (str, new Vector2 (0, 0.2f), 40, Color.black);	
		_text = MakeText ("0", new Vector2 (0, -0.2f), 30, Color.black);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (fin) {
			return;
		}
		if (_overCondition.isOver ()) {
			Finish ();
			fin = true;
		}
		
		if (type == GameOverCondition.OverType.MOVE) {
			var c = (GameOverCondition_Move)_overCondition;
			_text.text = c._move.ToString ();
		} else if (type == GameOverCondition.OverType.TIME) {
			var c = (GameOverCondition_Time)_overCondition;
			// Time is truncated, so 12.7 shows as 12.
			_text.text = ((int)c._time).ToString ();
		}
	}
}
