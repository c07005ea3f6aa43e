/*
 * Base for level goals: subclasses report whether the goal is met and which ClearType they are.
 */
using UnityEngine;

// ゲームのクリア条件 また達成度もこれに依存
abstract public class GameClearCondition : MonoBehaviour {
	public enum ClearType {
		SCORE = 0, REMOVEBLOCKS, COLLECT9ITEMS, TURNS
	};
	
	public GameSystem _system;

	abstract public bool isClear ();
	abstract public ClearType clearType ();
}
