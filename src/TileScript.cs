/*
 * One tile of a match-three board. A swipe on it (press, then release further than swipeThreshold
 * pixels away) asks its grid to MoveTile in the swipe's main direction. MoveTo slides it to a target
 * over a duration, IsMoving until it arrives. TriggerExplosion removes it once, however often it is
 * called; clearing a White tile (a wolf) deals the collector's damage to the player unless stopDamage
 * is set at the end of a level. EnablePowerUp makes it a power tile that sweeps its row or column,
 * and ActivateHint shows or hides its hint.
 */
using UnityEngine;

public class TileScript : MonoBehaviour
{
	public enum Direction { None, Up, Down, Left, Right }

	public static bool stopDamage;

	public Vector2 Coordinates;
	public int TypeOfTile;
	public bool IsMoving;
	public GameObject ParentGrid;
	public bool HasPower;
	public float swipeThreshold = 20f;

	private Vector3 moveFrom;
	private Vector3 moveTarget;
	private float moveDuration;
	private float moveTime;
	private Vector3 pressPosition;
	private bool exploded;

	public void MoveTo(Vector2 target, float duration)
	{
		moveFrom = transform.position;
		moveTarget = new Vector3(target.x, target.y, transform.position.z);
		moveDuration = duration;
		moveTime = 0f;
		IsMoving = true;
	}

	public void MoveToBackground()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
			sprite.sortingOrder = -1;
	}

	public void TriggerExplosion()
	{
		if (exploded)
			return;
		exploded = true;
		if (name.Equals("White(Clone)") && !stopDamage)
		{
			GameObject collector = GameObject.Find("Collector");
			if (collector != null)
				PersonState.DecHealth(collector.GetComponent<Date>().damage);
		}
		Destroy(gameObject);
	}

	public void EnablePowerUp()
	{
		HasPower = true;
		Animator animator = GetComponent<Animator>();
		if (animator != null)
			animator.SetBool("Power", true);
	}

	public void ActivateHint(bool active)
	{
		Animator animator = GetComponent<Animator>();
		if (animator != null)
			animator.SetBool("Hint", active);
	}

	void Update()
	{
		if (!IsMoving)
			return;
		moveTime += Time.deltaTime;
		if (moveTime >= moveDuration)
		{
			transform.position = moveTarget;
			IsMoving = false;
		}
		else
			transform.position = Vector3.Lerp(moveFrom, moveTarget, moveTime / moveDuration);
	}

	void OnMouseDown()
	{
		pressPosition = Input.mousePosition;
	}

	void OnMouseUp()
	{
		Vector3 delta = Input.mousePosition - pressPosition;
		if (delta.magnitude < swipeThreshold || ParentGrid == null)
			return;
		Direction direction;
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			direction = delta.x > 0 ? Direction.Right : Direction.Left;
		else
			direction = delta.y > 0 ? Direction.Up : Direction.Down;
		ParentGrid.GetComponent<GridScriptTutorial>().MoveTile(Coordinates, direction);
	}
}
