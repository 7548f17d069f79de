/*
 * Base for game characters: subclasses override the empty Init, Update, Move, Shoot and
 * RemoveCharacterFromScene hooks, while damage runs through ProcessDamage into GetHit, which only
 * subtracts from Health.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	public float Health;
	public float MoveSpeed;
	public bool Minimized;
	public Vector2 endPosition;
	protected Vector2 startPosition;
	protected Vector3 startScale;
	protected float maximizeScaleConst;

	public float MinimizeNewPositionY;
	public bool ShouldMinimize;
	public float IpadScaleConst;
	public float IphoneScaleConst;
	public float MaxMoveSpeed;
	public float JumpVelocity;

	public GameDirector GameDirector { get; set; }

	protected virtual void Init() {
	}

	public virtual void Update() {
	}

	public virtual void Move(Vector2 directionVector) {
	}

	public virtual void Shoot(Vector2 directionVector, bool shootFlag) {
	}

	protected virtual void ProcessDamage(float damage) {
		GetHit(damage);
	}

	protected virtual void GetHit(float damage) {
		// Health is not clamped, so a large hit leaves it negative, e.g. 10 minus 25 gives -15.
		Health -= damage;
	}

	public virtual void RemoveCharacterFromScene() {
	}

	public virtual void DestroyCharacter() {
		Destroy(gameObject);
	}
}
