/*
 * Moves the object left every frame and snaps it back to where it started once it has drifted far
 * enough, so the background scrolls in a loop.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
	public float speed = 0.1f;    
    BoxCollider2D groundCollider;
    float groundHorizontalLength;
    Vector3 startPos;

    private void Awake()
    {
        groundCollider = GetComponent<BoxCollider2D>();
        groundHorizontalLength = groundCollider.size.x;
        startPos = transform.position;
    }
    private void Update()
    {
        RepositionBackground();
    }
    private void RepositionBackground()
    {
        // The step scales with the collider's width, so wider art scrolls faster: a width of 20 at
        // speed 0.1 moves 2 units per second.
        Vector2 groundOffset = new Vector2(-Time.deltaTime * groundHorizontalLength * speed, 0);
        transform.position = transform.position + (Vector3)groundOffset;

        if (Mathf.Abs(transform.position.x - startPos.x) > 800)
        {
            transform.position = startPos;
        }
    }
}
