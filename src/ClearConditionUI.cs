/*
 * Shows the scene's clear condition as a panel: Awake builds labels and block icons for its type,
 * and Update polls it each frame, refreshing counters and stars until the first frame it reports
 * clear, which calls Finish and freezes the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClearConditionUI : ConditionUI {
	GameClearCondition _clearCondition;
	GameClearCondition.ClearType type;
	public GameObject[] star;
	List<TextMesh> _text = new List<TextMesh>();
	bool fin = false;
	// Use this for initialization
	void Awake()
	{
		_clearCondition = (GameClearCondition)FindObjectOfType (typeof(GameClearCondition));
		type = _clearCondition.clearType ();
		
		if (type == GameClearCondition.ClearType.SCORE) {
			MakeText ("Score", new Vector2 (0, 0.2f), 40, Color.black);
			_text.Add (MakeText (string.Empty, new Vector2 (0, -0.2f), 30, Color.black));
		} else if (type == GameClearCondition.ClearType.REMOVEBLOCKS) {
			var c = (GameClearCondition_Blocks)_clearCondition;
			for (int i = 0; i < c._types.Length; i++) {
				var go = c._types [i];
				var spr = go.GetComponent<SpriteRenderer> ().sprite;
				int count = c._count [i];
				// Two columns, with rows 0.4 apart: i = 3 gives text at (0.36, -0.2) and its icon
				// at (0.13, -0.2); this text is overwritten on the first Update.
				_text.Add (MakeText ("30", new Vector2 (-0.17f + 0.53f * (i % 2), 0.2f - 0.4f * (i / 2)), 30, Color.black));
				MakeSprite (spr, new Vector2 (-0.4f + 0.53f*(i%2), 0.2f - 0.4f * (i /2)));
			}

		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (fin) {
			return;
		}
		if (_clearCondition.isClear ()) {
			Finish ();
			fin = true;
		}

		if (type == GameClearCondition.ClearType.SCORE) {
			var c = (GameClearCondition_Score)_clearCondition;
			int v1 = c._system.nowScore ();
			int v2 = c._targetScore;
			// Enlarges star i while i < score/target*3 - 1: target 300 and score 200 give 1, so
			// only star 0; score 400 gives 3, so stars 0 to 2, as far as there are stars.
			for (int i = 0; i < v1 / (float)v2*3-1 && i < star.Length; i++) {
					star [i].transform.localScale = (Vector3)new Vector2 (0.82f, 0.9f);
			}
			_text [0].text = v1 + "/" + v2;
		} else if (type == GameClearCondition.ClearType.REMOVEBLOCKS) {
			var c = (GameClearCondition_Blocks)_clearCondition;
			for (int i = 0; i < _text.Count; i++) {
				_text [i].text = c._count [i].ToString (); 

			}
		}
	}
}
