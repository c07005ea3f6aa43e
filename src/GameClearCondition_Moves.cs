/*
 * Goal met when the turns counter reaches zero or below; each "move" message takes one turn and
 * refreshes the Counter text, which Awake fills with the starting value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class GameClearCondition_Moves: GameClearCondition {
	[SerializeField]
	Text Counter;
    public int turns;
    

    private void Awake()
    {
        Counter.text = turns.ToString();
    }

    // 終了条件
    public override bool isClear () 
    {
        Debug.Log(turns <= 0);
        return turns <= 0;
	}
	
	override public ClearType clearType()
    {
		return ClearType.TURNS;
	}


	public void message(string type) {
		if (type.Equals ("move")){

			--turns;
            Counter.text = turns.ToString();
        }

	}
	
	void RemoveThreeOrMoreType (int type) {
		
	}
}
