/*
 * Goal met only when the score strictly exceeds the target: a target of 1000 needs 1001.
 */
using UnityEngine;

public class GameClearCondition_Score : GameClearCondition {
	// 目標スコア
	public int _targetScore;

	// 終了条件
	public override bool isClear () {
		if (_system.nowScore() > _targetScore) {
			return true;
		}
		
		
		return false;
	}
	
	override public ClearType clearType() {
		return ClearType.SCORE;
	}
	
}
