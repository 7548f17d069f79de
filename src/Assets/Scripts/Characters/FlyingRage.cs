/*
 * Controls a flying enemy that scrolls with Enemy's movement at a slightly randomised height and
 * fires a bullet straight up every shootInterval. Weapon hits count only after Enemy.Update has
 * seen it on screen, and the killing hit records the kill and switches gravity on. Once gravity is
 * nonzero, Update stops calling Enemy.Update, so the enemy stops scrolling and falls. Touching
 * ground triggers the explosion on child 1 and marks the enemy for destruction.
 */
using UnityEngine;

public class FlyingRage : Enemy {

	public float shootInterval;
	public GameObject bulletPrefab;
	/// <summary>
	/// Set when the killing hit starts the fall; ProcessDamage ignores all hits while it is true.
	/// </summary>
	private bool fallToGround;
	
	private void Start () {
		Init();
	}
	
	protected override void Init () 
	{
		base.Init();
		
		// Shooting starts on spawn, before the enemy is on screen, and is cancelled in
		// StartFallToGround.
		InvokeRepeating(Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME, shootInterval, shootInterval);
		
		//give delta for coordinate:
		float deltaY = 0.5f;
		// Picks the flight height within 0.5 of the inspector value, so 3 gives a value from 2.5
		// to 3.5; Enemy.Move pins y to it every frame.
		startPositionY = Random.Range(startPositionY+deltaY, startPositionY-deltaY);
	}

	public override void Update ()
	{
		// Gravity 0 means the enemy is still flying. After StartFallToGround sets it to 1, the
		// base update and its pause check are skipped, so Move stops pinning y and physics takes
		// over.
		if (GetComponent<Rigidbody2D>().gravityScale == 0f) {
			base.Update();
		}
	}

	protected override void ProcessShoot() {
		
		if (this.GameDirector.GamePaused) {
			return;
		}
		
		// The bullet is spawned at the enemy's centre and given direction (0, 1), so it travels
		// upward.
		GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
		(bullet.GetComponent<Bullet>()).Shoot(new Vector2(0f, 1f));
		Physics2D.IgnoreCollision(GetComponent<Collider2D>(), bullet.GetComponent<Collider2D>(), true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("bonus"), bullet.layer, true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("enemy"), bullet.layer, true);
	}

	protected override void ProcessDamage(float damage) {
		
		// Prevents counting a kill twice: once the enemy is falling or marked for removal, hits
		// are ignored.
		if (MustDestroy || fallToGround) {
			return;
		}
		
		GetHit(damage);
		
		if (Health <= 0) {
			Killed = true;
			GlobalStats.LevelKillsCounter++;
			GlobalStats.BonusKillCounter++;
			GlobalStats.KillstreakCounter++;

			//lets run global checker		
			EnemyManagerInst.ShowKillStreakStatus();

			StartFallToGround();
		}
	}
	
	//kill all by same damage
	private void OnTriggerEnter2D(Collider2D coll2D) {
		HitByTag(coll2D);
	}
	
	private void OnTriggerStay2D(Collider2D coll2D) {
		HitByTag(coll2D);
	}
	
	private void HitByTag(Collider2D coll2D) {
		//check if weve been on the scene, otherwise ignore the collision
		if (!appearedOnScreen) {
			// appearedOnScreen is set by Enemy.Update once x lies between the camera's left and
			// right planes, and hits before that are dropped.
			return;
		}
		if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG) {
			//dont take hits when killed
			if (Killed) {
				return;
			}
			
			Bullet bullet = coll2D.gameObject.GetComponent<Bullet>();
			// Each hit overwrites all three death-type flags, so only the last weapon's type
			// remains; rocket and rocket blast both count as exploded.
			LaserBurned = (coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG) ? true : false;
			FlameBurned = (coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG) ? true : false;
			Expoloded = (coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG) ? true : false;

			// Bullets from a weapon in rage deal RAGE_BULLET_DAMAGE, written into the bullet's own
			// Damage before use.
			if (bullet.ShooterWeapon) {
				bullet.Damage = (bullet.ShooterWeapon.IsInRage) ? Constants.InGameSettings.RAGE_BULLET_DAMAGE : bullet.Damage;
			}
			
			ProcessDamage(bullet.Damage);
			
			if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG) {
				//make bullet go blood red
				bullet.BleedEnemy();
			}
		}
		else if (coll2D.gameObject.tag == Constants.ObjectTags.GROUND_TAG) {
			// Ground contact explodes the enemy whether or not it was killed.
			Explode();
		}
	}

	private void StartFallToGround() {
		GetComponent<Rigidbody2D>().gravityScale = 1f;
		fallToGround = true;
		//stop shooting
		if (IsInvoking(Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME)) {
			CancelInvoke(Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME);
		}
	}
	
	/// <summary>
	/// Needs at least two children with the RocketExplosion on child 1; with fewer, nothing happens
	/// and the enemy stays. GetComponentInChildren returns the first SpriteRenderer found, checking
	/// this object before its children.
	/// </summary>
	private void Explode() {
		
		//invisible self
		if (transform.childCount > 1) {

			GetComponentInChildren<SpriteRenderer>().enabled = false;
			fallToGround = false;
			transform.GetChild(1).gameObject.GetComponent<RocketExplosion>().Explode();
			
			MustDestroy = true;
		}	
	}
	
	
}
