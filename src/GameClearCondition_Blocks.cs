/*
 * Goal of clearing set counts of given block types, with _types, _count and _blocks as parallel
 * arrays indexed together.
 */
using UnityEngine;

public class GameClearCondition_Blocks : GameClearCondition {
	
	
	public GameObject[] _types;
	public int[] _count;
	public Blocks[] _blocks;
	
	public void Awake() {
		_blocks = new Blocks[_types.Length];
		for (int i = 0; i < _types.Length; i++) {
			_blocks[i] = _types[i].GetComponent<Blocks>();
		}
	}
	
	// 終了条件
	override public bool isClear () {
		// Clear once every count is zero, and at once if _types is empty.
		for (int i = 0; i < _types.Length; i++) {
			if (_count[i] > 0) {
				Debug.Log("return false");
				return false;
			}
		}
		Debug.Log("return true");

		return true;
	}
	
	override public ClearType clearType() {
		return ClearType.REMOVEBLOCKS;
	}
	
	/// <summary>
	/// Reached by name through Unity messaging; only the first entry whose type matches is
	/// decremented, never below zero.
	/// </summary>
	void RemoveThreeOrMoreType (int type) {
		for( int i = 0; i < _types.Length; i ++ ) {
			if( _blocks[i].type() == type ) {
				_count[i]--;
				if (_count[i] < 0) {
					_count[i] = 0;
				}
				return;
			}
		}
	}
}
