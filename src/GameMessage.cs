/*
 * Relays block-removal notifications as Unity messages to components on the same object, such as
 * clear conditions with RemoveThreeOrMoreType; move and score notifications are ignored.
 */
using UnityEngine;

public class GameMessage : GameSystemMessage {
	public override void MoveBlock() {
	}
	
	
	public override void UpdateScore(int score) {
	}

	#region implemented abstract members of GameSystemMessage

	public override void RemoveBlock (int type)
	{
		SendMessage ("RemoveBlockType", type, SendMessageOptions.DontRequireReceiver);
	}

	public override void RemoveThreeOrMore (int type)
	{
		SendMessage ("RemoveThreeOrMoreType", type, SendMessageOptions.DontRequireReceiver);
	}

	#endregion


}
