/*
 * Adds a delayed ready phase and a laser attack aimed along x at the character on top of Walker's
 * per-frame behaviour. Init schedules ShowBushMan after 3.5 seconds, which triggers the ready
 * animation, enables the collider and starts the repeating ProcessShoot timer. Each Update then
 * refreshes the aim from the character's current x, and a killing hit cancels the timer.
 */
using UnityEngine;

public class BushMan : Walker {

	private Animator animator;
	
	public float shootInterval;
	public float FirstShootTime;
	public GameObject shootBullet;
	public Transform bulletSpawnPos;

	private Vector2 shootDirection;
	private Vector2 characterPosition;
	
	private GameObject characterObj;
	
	private void Start () {
		Init();
	}
	
	protected override void Init () 
	{
		base.Init();

		Invoke("ShowBushMan", 3.5f);
		
		animator = GetComponentInChildren<Animator>();

		shootDirection = new Vector2(-1f, 0f);

		characterObj = GameObject.FindGameObjectWithTag(Constants.ObjectTags.CHARACTER_TAG);
		// The character must exist when Init runs, and UpdateDirection reuses this reference every
		// frame.
		characterPosition = new Vector2(characterObj.transform.position.x, characterObj.transform.position.y);
	}

	public override void Update ()
	{
		base.Update();
		UpdateDirection();
	}

	protected override void ProcessDamage(float damage) {
		base.ProcessDamage(damage);
		
		if (Health <= 0) {			
			Killed = true;

			// ProcessShoot is invoked through the name constant, so cancelling by the same name
			// stops further lasers.
			if (IsInvoking(Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME)) {
				CancelInvoke(Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME);
			}
		}
	}	

	private void UpdateDirection() {
		characterPosition = new Vector2(characterObj.transform.position.x, characterObj.transform.position.y);
		// Aims right only when the character is strictly to the right, so an equal x aims left.
		shootDirection = (characterPosition.x > transform.position.x) ? new Vector2(1f, 0f) : new Vector2(-1f, 0f);
		transform.localScale = (characterPosition.x > transform.position.x) ?
			new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z) : new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	private void ShowBushMan() {
		animator.SetTrigger("ready");
		(GetComponent<Collider2D>()).enabled = true;
		InvokeRepeating(Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME, FirstShootTime, shootInterval);
	}

	protected override void ProcessShoot() {
		// Skips a shot while paused; the repeating timer keeps running, so shooting resumes on the
		// next tick.
		if (this.GameDirector.GamePaused) {
			return;
		}
		
		GameObject bullet = Instantiate(shootBullet, bulletSpawnPos.position, Quaternion.identity) as GameObject;
		bullet.GetComponent<ShoopLaser>().CurrentShootDirection = shootDirection;
		//disable bush and laser collision
		//bushman collision
		Physics2D.IgnoreCollision(GetComponent<Collider2D>(), bullet.GetComponent<Collider2D>(), true);
		// These layer calls switch off collisions between the laser's layer and the bonus and
		// enemy layers globally, not just for this laser.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("bonus"), bullet.layer, true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("enemy"), bullet.layer, true);

		animator.Play("BushManShoot");
	}
	
}
