/*
 * The level board of every gathering level and quest: the tutorial board's logic (GridScriptTutorial)
 * with new tiles drawn by generationBehavior from the first figuresCount prefabs, every tile
 * clickable from the start, the player's moves counted in _Turns, and GetBlockCoords giving the
 * world position of cell (0,4), the cell EnableOneTutorialCollider leaves on beside (1,4), where a
 * level's tutorial finger points.
 */
using UnityEngine;

public class GridScript : GridScriptTutorial
{
	/// <summary>
	/// Swaps the player has started; undoing a swap that made no match does not count again.
	/// </summary>
	public int _Turns;

	public override void MoveTile(Vector2 tileCoor, TileScript.Direction direction, bool undo = false)
	{
		bool wasMoving = _tilesAreMoving;
		base.MoveTile(tileCoor, direction, undo);
		if (!undo && !wasMoving && _tilesAreMoving)
			_Turns++;
	}

	public Vector2 GetBlockCoords()
	{
		return _elementsReferences[0, 4].transform.position;
	}

	protected override void EnableStartColliders()
	{
	}

	protected override int StartReplacementType()
	{
		return GenerationType();
	}

	/// <summary>
	/// Random draws evenly from the first figuresCount prefabs; MoreBlack, MoreBlue and MoreRed
	/// give the prefab of that name a second chance in the draw.
	/// </summary>
	protected override int GenerationType()
	{
		int count = Mathf.Min(figuresCount, elements.Length);
		int type = Random.Range(0, count + 1);
		if (type < count)
			return type;
		string favoured = generationBehavior == Generation.MoreBlack ? "Black"
			: generationBehavior == Generation.MoreBlue ? "Blue"
			: generationBehavior == Generation.MoreRed ? "Red" : null;
		for (int i = 0; i < count; i++)
			if (elements[i].name == favoured)
				return i;
		return Random.Range(0, count);
	}
}
