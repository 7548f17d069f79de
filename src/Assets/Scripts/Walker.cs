/*
 * Ground enemy that uses the base Enemy movement or, when Jumper is set, jumps every 1.5 s under
 * lower gravity while sliding along x by MoveSpeed per second. Init adjusts its ground height and
 * scale for iPad or iPhone. Weapon objects touching it feed ProcessDamage, which on lethal damage
 * counts the kill, starts the death animation, updates the killstreak display and stops jumping.
 */
using UnityEngine;

public class Walker : Enemy {

	public bool Jumper = false;
	private float JumpForce = 480f;
	private float JumpInterval = 1.5F;

	private float gravityScale = 0.7f; 

	// Use this for initialization
	void Start () 
	{
		Init ();
	}

	protected override void Init()
	{
		base.Init ();

		// On iPad, both the ground y and the minimized y are lowered by IPAD_ZOMBIE_GROUND_DELTA_Y
		// before the enemy is placed.
		startPositionY = DeviceOptions.IsIpad () ? startPositionY - Constants.InGameSettings.IPAD_ZOMBIE_GROUND_DELTA_Y : startPositionY;
		MinimizeNewPositionY = DeviceOptions.IsIpad ()?MinimizeNewPositionY - Constants.InGameSettings.IPAD_ZOMBIE_GROUND_DELTA_Y:MinimizeNewPositionY;

		this.transform.position = new Vector3 (this.transform.position.x, startPositionY, this.transform.position.z);

		if(Jumper)
		{
			this.GetComponent <Rigidbody2D>().gravityScale = gravityScale;
			// Jumps are scheduled by method name, so JumpZombie must keep its name; ProcessDamage
			// cancels them on death.
			InvokeRepeating ("JumpZombie", JumpInterval, JumpInterval);
		}
			
		maximizeScaleConst = DeviceOptions.IsIpad () ? IpadScaleConst : IphoneScaleConst;
			
		this.transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
		startScale = this.transform.localScale;
	}

	private void JumpZombie()
	{
		this.GetComponent <Rigidbody2D>().AddForce (new Vector2(0f, JumpForce));
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update ();
	}

	public override void Move(Vector2 directionVector)
	{
		if (!Jumper) 
		{
			base.Move (directionVector);
		} else 
		{
			JumpMove();
		}
	}


	private void JumpMove()
	{
		float newPositionY = startPositionY;

		if (Minimized) 
		{
			// While minimized, the jumper shrinks only if ShouldMinimize is set; when not
			// minimized, it returns to startScale every frame.
			if (ShouldMinimize) 
			{
				newPositionY = MinimizeNewPositionY;
				this.transform.localScale = new Vector3 (
					Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, 
					Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, 
					Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST
				);
			}
		} else {
			this.transform.localScale = startScale;
		}

		// A positive MoveSpeed moves left. The enemy is removed once x passes endPosition.x in
		// that direction, so endPosition.x = -10 removes it at x <= -10.
		this.transform.position = new Vector3 (
			this.transform.position.x - MoveSpeed * Time.deltaTime,
			this.transform.position.y,
			this.transform.position.z
		);

		if (endPosition.x > 0) 
		{
			if (this.transform.position.x >= endPosition.x) 
			{	
				RemoveCharacterFromScene ();
			}
		} else if (endPosition.x < 0) 
		{
			if (this.transform.position.x <= endPosition.x) 
			{
				RemoveCharacterFromScene ();
			}
		}
	}


	protected override void ProcessDamage (float damage)
	{
		// Once MustDestroy is set, the enemy takes no further damage.
		if (MustDestroy) 
		{
			return;
		}

		GetHit(damage);

		if(Health <= 0)
		{	
			Killed = true;

			GlobalStats.LevelKillsCounter ++;
			GlobalStats.BonusKillCounter ++;
			GlobalStats.KillstreakCounter ++;
			RunDeathAnimation();

			EnemyManagerInst.ShowKillStreakStatus();

			if(Jumper && IsInvoking ("JumpZombie"))
			{
				CancelInvoke("JumpZombie");
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{	
		HitByTag (coll2D);
	}


	void OnTriggerStay2D(Collider2D coll2D)
	{
		// Stay also routes here, so damage is applied on every physics step while a weapon object
		// overlaps.
		HitByTag (coll2D);
	}

	private void HitByTag(Collider2D coll2D)
	{
		if (!appearedOnScreen) 
		{
			return;
		}

		if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ||
			coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ||
			coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG
		) 
		{
			if (Killed) {
				return;
			}
			
			var bullet = coll2D.gameObject.GetComponent<Bullet> ();
			// Each hit overwrites all four flags, so only the latest weapon kind stays marked.
			LaserBurned = coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ? true : false;
			FlameBurned = coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ? true : false;
			Chainsawed = coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ? true : false;

			Expoloded = coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG || coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG ? true : false;

			if(bullet.ShooterWeapon)
			{
				// A weapon in rage overrides the damage with RAGE_BULLET_DAMAGE, writing it onto
				// the bullet itself, so later hits by that bullet keep it.
				bullet.Damage = bullet.ShooterWeapon.IsInRage ? Constants.InGameSettings.RAGE_BULLET_DAMAGE : bullet.Damage;
			}

			ProcessDamage (bullet.Damage);

			if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG) 
			{
				bullet.BleedEnemy ();
			}
		}
	}
}
