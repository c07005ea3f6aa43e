/*
 * A fixed block that cannot be moved or used and removes itself when a neighbouring block is
 * destroyed.
 */
using UnityEngine;

public class CreamBlock : Blocks {

	override public CREATETYPE CreateType ()
	{
		return CREATETYPE.NONE;
	}
	
	override public void nearBlockDestroyed() {
		_system.DestroyBlock((int)_posInBoard.x,(int)_posInBoard.y);
	}

	// 初期化
	override public void init(GameSystem sys) {
		base.init(sys);
		_useType = USETYPE.NONE;
		_canMove = false;
	}
}
