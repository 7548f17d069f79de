/*
 * Flying enemy that runs the base movement each step and then bounces between x = -6 and x = 6. At
 * the edge it is heading toward, it flips the sign of MoveSpeed and its own direction.
 */
using UnityEngine;

public class Troll : FlyingRage {

	private float LeftMoveX;
	private float RightMoveX;

	private float edgeMovementDeltaX = 6f;

	private Vector2 movementDirection;


	// Use this for initialization
	void Start () {
		Init();
	}

	protected override void Init ()
	{
		base.Init();
		LeftMoveX = -edgeMovementDeltaX;
		RightMoveX = edgeMovementDeltaX;
		// Unit sign of endPosition.x: -8 gives (-1, 0).
		movementDirection = new Vector2(endPosition.x / Mathf.Abs(endPosition.x), 0f);
	}


	// Update is called once per frame
	public override void Update () {
		base.Update();
	}

	public override void Move (Vector2 directionVector)
	{
		base.Move(directionVector);

		if(movementDirection.x == 1)
		{
			if(this.transform.position.x >= RightMoveX)
			{
				MoveSpeed *= -1;
				movementDirection = new Vector2(-movementDirection.x, 0f);
			}

		}
		if(movementDirection.x == -1)
		{
			if(this.transform.position.x <= LeftMoveX)
			{
				MoveSpeed *= -1;
				movementDirection = new Vector2(-movementDirection.x, 0f);
			}

		}
	}
}
