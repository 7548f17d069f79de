/*
 * Drives a boss enemy that waits one second (boss 3 first rises to a fixed height), then tracks
 * the character along x with a four-state machine and fires bullets on a repeating timer. Update
 * runs the handler for currentBossState each frame, and Idle, Patroling, Evade and FastEvade
 * switch that state by comparing the x distance to the character against CharacterDistanceToStop
 * and EvadeDistance. Trigger callbacks pass damage to ProcessDamage, which shrinks the life bar
 * and, at zero health, turns on gravity. Touching ground after that explodes the boss and
 * schedules the game-won screen. characterObject is looked up only on activation, and every method
 * that reads it runs only after the state has left noState.
 */
using UnityEngine;

public class Boss : Enemy
{
	/// <summary>
	/// True when the first child has an Animator; set at the end of Init and checked by Shoot
	/// before it triggers the shoot animation.
	/// </summary>
	private bool hasShootAnimation;
	
	public int BossNumber;

	/// <summary>
	/// noState holds from Init until ActivateBossAfterTime, and in it the tracking, aiming and
	/// flipping steps are skipped.
	/// </summary>
	public enum BossState {
		noState,
		idle,
		patrol,
		evade,
		fastEvade
	}
	//shoot stuff
	private BossState currentBossState;
	public float ShootInterval;
	/// <summary>
	/// Only the x sign matters: Shoot multiplies it into ShootForce.x, and UpdateShootVector keeps
	/// it pointing at the character.
	/// </summary>
	private Vector2 shootDirection;
	public GameObject BulletObject;
	public GameObject BulletStartPosObject;
	public Vector2 ShootForce;

	private GameObject characterObject;
	//character tracking stuff (idle, patrol, evade)
	public float IdleDistance;
	public float CharacterDistanceToStop;
	public float EvadeDistance;
	/// <summary>
	/// Overwritten in Init to two units inside the right camera edge; its negation serves as the
	/// left limit, so fast evades run between mirrored x values.
	/// </summary>
	public float FastEvadeCoordX;
	public float EvadeSpeed;
	/// <summary>
	/// Set by Evade to twice EvadeSpeed, signed toward the opposite edge; FastEvade uses the sign
	/// to choose which limit ends the dash.
	/// </summary>
	private float FastEvadeSpeed;
	/// <summary>
	/// Edge x that ends the current fast evade, the mirror of the edge the dash started from.
	/// </summary>
	private float NextEvadeCoordX;
	
	public GameObject LifeBarOn;

	private AudioSource audioSource;
	
	/// <summary>
	/// While true, Update raises the boss each frame through PreparingToFly; it is set only by
	/// StartFlying for boss 3.
	/// </summary>
	private bool preparingToFlyFlag;
	private float preparingToFlySpeed = 3f;
	/// <summary>
	/// Boss 3 climbs at preparingToFlySpeed units per second until it reaches this y, so a start at
	/// y 0 would take 0.75 seconds.
	/// </summary>
	private float heightLimit = 2.25f;

	public float GroundDeltaY;
	public bool HasShield;
	
	private void Start ()
	{
		Init();
	}

	/// <summary>
	/// Runs by Invoke after the start delay. The character is found before the state leaves
	/// noState, because Update begins reading characterObject as soon as the state changes.
	/// </summary>
	private void ActivateBossAfterTime() {
		characterObject = GameObject.FindGameObjectWithTag(Constants.ObjectTags.CHARACTER_TAG);
		(GetComponent<Collider2D>()).enabled = true;
		currentBossState = BossState.patrol;
		
		// The first shot comes ShootInterval seconds after activation, then one every
		// ShootInterval; ProcessDamage and DestroyCharacter cancel it by the same name.
		InvokeRepeating("Shoot", ShootInterval, ShootInterval);
	}
	
	protected override void Init() {
		base.Init();

		currentBossState = BossState.noState;

		// Enemy.Init has filled camPlanes. Negating a plane's normal times its distance gives a
		// point on that plane, and its x is taken as the right screen edge. If that x is 8,
		// FastEvadeCoordX becomes 6 and the left limit is -6.
		Vector3 right = -camPlanes[Constants.CameraClipPlanes.RIGHT_PLANE].normal*camPlanes[Constants.CameraClipPlanes.RIGHT_PLANE].distance;
		FastEvadeCoordX = right.x - 2f;

		shootDirection = new Vector2(-1f, 0f);

		audioSource = GetComponent<AudioSource>();
		audioSource.volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		
		// Boss 3 activates only after StartFlying and PreparingToFly have lifted it, and
		// PreparingToFly schedules the activation itself.
		if (BossNumber == 3) {
			Invoke("StartFlying", 1f);
		}
		else {
			Invoke("ActivateBossAfterTime", 1f);
		}

		// GroundDeltaY shifts the boss vertically on every device except iPad.
		if (!DeviceOptions.IsIpad()) {
			transform.position = new Vector3(transform.position.x, transform.position.y+GroundDeltaY, transform.position.z);
		}

		hasShootAnimation = (transform.GetChild(0).gameObject.GetComponent<Animator>() == null) ? false : true;
	}

	private void StartFlying() {
		GetComponentInChildren<Animator>().SetTrigger("flying");
		preparingToFlyFlag = true;
	}
	
	/// <summary>
	/// Called by name from InvokeRepeating. The horizontal force follows the aim sign while the
	/// vertical force is fixed: ShootForce (300, 50) gives (300, 50) aiming right and (-300, 50)
	/// aiming left. Collision with the boss's own collider is ignored so the bullet does not hit
	/// its shooter.
	/// </summary>
	private void Shoot() {
		GameObject bullet = Instantiate(BulletObject, BulletStartPosObject.transform.position, Quaternion.identity) as GameObject;
		bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(shootDirection.x*ShootForce.x, ShootForce.y));
		Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), GetComponent<Collider2D>());

		if (hasShootAnimation) {
			transform.GetChild(0).gameObject.GetComponent<Animator>().SetTrigger("shoot");
		}
	}
	
	private void UpdateShootVector() {
		//x_s = sign(x_boss-x_character)
		if (currentBossState != BossState.noState) {
			// Aims left when the boss is right of the character, otherwise right, including when
			// both x values are equal.
			shootDirection = new Vector2((transform.position.x>characterObject.transform.position.x) ? -1f : 1f, 0f);
		}
	}
	
	public override void Update ()
	{
		// After death only vertical velocity is kept, so the boss drops straight under the gravity
		// ProcessDamage turned on, and tracking and aiming stop.
		if (Health <= 0f) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(Vector2.zero.x, GetComponent<Rigidbody2D>().velocity.y);
			
			return;
		}

		if (preparingToFlyFlag) {
			PreparingToFly();
		}
		
		//tracking funcs
		if (currentBossState == BossState.idle) { Idle(); }
		// The state checks are separate ifs, so a state set by an earlier handler runs its own
		// handler in the same frame: Patroling switching to evade is followed at once by Evade.
		if (currentBossState == BossState.patrol) { Patroling(); }
		if (currentBossState == BossState.evade) { Evade(); }
		if (currentBossState == BossState.fastEvade) { FastEvade(); }	
		
		// Aiming and flipping run after the movement, so they use this frame's positions.
		UpdateShootVector();
		FlipCharacter();
	}

	//boss3
	private void PreparingToFly() {
		// The y is clamped to heightLimit on the frame it is crossed, and activation follows 0.1
		// seconds later.
		transform.position = new Vector3(transform.position.x, transform.position.y+preparingToFlySpeed*Time.deltaTime, transform.position.z);
		if (transform.position.y >= heightLimit) {
			transform.position = new Vector3(transform.position.x, heightLimit, transform.position.z);
			preparingToFlyFlag = false;
			Invoke("ActivateBossAfterTime", 0.1f);
		}

	}

	/// <summary>
	/// Only horizontal distance counts, so a vertical gap such as boss 3's flying height is
	/// ignored.
	/// </summary>
	private float GetDistanceToCharacter() {
		return (Mathf.Abs(transform.position.x-characterObject.transform.position.x));
	}
	
	/// <summary>
	/// The evade check runs after the patrol check, so it wins when both conditions hold in one
	/// frame.
	/// </summary>
	private void Idle() {
		//resume patrol if character is too far
		if (GetDistanceToCharacter() > CharacterDistanceToStop) {
			currentBossState = BossState.patrol;
		}
		//if character goes too close, boss should move away
		if (GetDistanceToCharacter() < EvadeDistance) {
			currentBossState = BossState.evade;
		}
	}
	
	/// <summary>
	/// Lerp moves a fraction MoveSpeed*deltaTime of the remaining x gap each frame, so the boss
	/// slows as it closes in: MoveSpeed 2 at 0.02 s per frame covers 4% of the gap. Both checks
	/// below read the distance after this move, and the evade check, running second, overrides a
	/// switch to idle.
	/// </summary>
	private void Patroling() {			
		//move towards the character
		transform.position = Vector2.Lerp(transform.position, new Vector2(characterObject.transform.position.x, transform.position.y), MoveSpeed * Time.deltaTime);
		
		//if close enough, stop
		if (GetDistanceToCharacter() < CharacterDistanceToStop) {
			currentBossState = BossState.idle;
		}
		//if character gets too close while boss patrols, evade
		if (GetDistanceToCharacter() < EvadeDistance) {
			currentBossState = BossState.evade;
		}
	}
	
	private void Evade() {
		//evade the character
		//move outwards
		float evadeSpeedSign = (transform.position.x<characterObject.transform.position.x) ? -EvadeSpeed : EvadeSpeed;
		GetComponent<Rigidbody2D>().velocity = new Vector2(evadeSpeedSign, 0f);		
		
		// Stops and idles once far enough away, but the edge checks below still run this frame and
		// can replace that with a fast evade.
		if (GetDistanceToCharacter() > CharacterDistanceToStop) {
			currentBossState = BossState.idle;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
		
		//if boss reaches the screen edge, do a really fast evade
		if (transform.position.x > characterObject.transform.position.x) {
			if (transform.position.x >= FastEvadeCoordX) {
				//fast evade
				currentBossState = BossState.fastEvade;
				FastEvadeSpeed = -2f*EvadeSpeed;
				NextEvadeCoordX = -FastEvadeCoordX;
				audioSource.Play();
			}
		}
		else if (transform.position.x < characterObject.transform.position.x) {
			if (transform.position.x <= -FastEvadeCoordX) {
				//fast evade
				currentBossState = BossState.fastEvade;
				FastEvadeSpeed = 2f*EvadeSpeed;
				NextEvadeCoordX = FastEvadeCoordX;
				audioSource.Play();		
			}
		}

	}
	
	/// <summary>
	/// Velocity is reapplied every frame, and the dash ends only when x passes NextEvadeCoordX in
	/// the direction of travel.
	/// </summary>
	private void FastEvade() {
		GetComponent<Rigidbody2D>().velocity = new Vector2(FastEvadeSpeed, 0f);
		
		if (FastEvadeSpeed < 0.0f) {
			// On arrival, the sprite child's x scale is negated so the boss faces back across the
			// screen, and with a shield, child 2 is mirrored to the other side. FlipCharacter
			// skips fastEvade, so nothing else turns the boss during the dash.
			if (transform.position.x <= NextEvadeCoordX) {
				currentBossState = BossState.patrol;
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;

				//hardcoded child indices
				transform.GetChild(0).transform.localScale = new Vector3(-transform.GetChild(0).transform.localScale.x, transform.GetChild(0).transform.localScale.y, transform.GetChild(0).transform.localScale.z);
				if (HasShield) {
					transform.GetChild(2).transform.localPosition = new Vector3(-transform.GetChild(2).transform.localPosition.x, transform.GetChild(2).transform.localPosition.y, transform.GetChild(2).transform.localPosition.z);
				}
			}
		}
		// Mirror of the branch above for a rightward dash.
		if (FastEvadeSpeed > 0.0f) {
			if (transform.position.x >= NextEvadeCoordX) {
				currentBossState = BossState.patrol;
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;

				//hardcoded child indices
				transform.GetChild(0).transform.localScale = new Vector3(-transform.GetChild(0).transform.localScale.x, transform.GetChild(0).transform.localScale.y, transform.GetChild(0).transform.localScale.z);
				if (HasShield) {
					transform.GetChild(2).transform.localPosition = new Vector3(-transform.GetChild(2).transform.localPosition.x, transform.GetChild(2).transform.localPosition.y, transform.GetChild(2).transform.localPosition.z);
				}
			}
		}
	}

	//killed boss cant be killed again - added extra shoot killer
	protected override void ProcessDamage(float damage) {
		// MustDestroy is set on the killing hit, so later hits, including repeated OnTriggerStay2D
		// calls, neither change health nor count the kill again.
		if (MustDestroy) {
			return;
		}

		GetHit(damage);
		if (LifeBarOn) {
			// Life bar width is the health fraction, so 30 of 100 scales x to 0.3; the
			// two-argument Vector3 constructor sets z to 0.
			float newScaleX = Health / StartHealth;
			LifeBarOn.transform.localScale = new Vector3(newScaleX, LifeBarOn.transform.localScale.y);
		}
		
		if (Health <= 0) {
			GlobalStats.LevelKillsCounter++;
			GlobalStats.BonusKillCounter++;
			GlobalStats.KillstreakCounter++;
			
			Killed = true;
			MustDestroy = true;
			
			// Turning off kinematic and setting gravity lets the body fall, and landing on ground
			// then runs the explosion in HitByTag.
			GetComponent<Rigidbody2D>().isKinematic = false;
			GetComponent<Rigidbody2D>().gravityScale = 1f;	
			
			//a dying boss should not be able to shoot
			if (IsInvoking("Shoot")) {		
				CancelInvoke("Shoot");
			}
		}

	}	
	
	private void FlipCharacter() {
		// Skipped during fastEvade, where FastEvade mirrors the sprite itself, and in noState,
		// before characterObject exists. Child 0 gets x scale 1 when the character is to the left
		// and -1 when it is to the right, and stays unchanged when level.
		if (currentBossState != BossState.fastEvade) {
			if (currentBossState != BossState.noState) {
				if (transform.position.x > characterObject.transform.position.x) {
					transform.GetChild(0).transform.localScale = new Vector3(1f, transform.GetChild(0).transform.localScale.y, transform.GetChild(0).transform.localScale.z);
				}
				else if (transform.position.x < characterObject.transform.position.x) {
					transform.GetChild(0).transform.localScale = new Vector3(-1f, transform.GetChild(0).transform.localScale.y, transform.GetChild(0).transform.localScale.z);
				}	
			}
		}
	}

	private void ShowGameWonAfterTime() {
		// Looks up the director by object name; it is scheduled two seconds after the ground
		// explosion in HitByTag.
		GameObject.Find("GameDirector").GetComponent<GameDirector>().GameWon(true);
	}
	
	private void OnTriggerEnter2D(Collider2D coll2D) {
		HitByTag(coll2D);
	}
	
	/// <summary>
	/// Stay repeats the hit check on each physics step while overlapping, so an overlapping weapon
	/// object deals damage every step.
	/// </summary>
	private void OnTriggerStay2D(Collider2D coll2D) {
		HitByTag(coll2D);
	}
	
	virtual protected void HitByTag(Collider2D coll2D) {
		if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG ||
		    coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_BLAST_TAG) {
			
			// Every listed tag is read as carrying a Bullet component for its Damage.
			Bullet bullet = coll2D.gameObject.GetComponent<Bullet>();

			if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG) {
				//make bullet go blood red
				bullet.BleedEnemy();
			}

			// Boss 3 is hurt only while dashing in fastEvade; the blood effect above still happens
			// on every bullet hit.
			if (BossNumber == 3) {
				if (currentBossState == BossState.fastEvade) {
					ProcessDamage(bullet.Damage);
				}
			}
			else {
				ProcessDamage(bullet.Damage);		
			}
		}

		// Ground matters only after death: the falling boss explodes, hides and stops shooting,
		// and the win screen follows two seconds later.
		if (coll2D.gameObject.tag == Constants.ObjectTags.GROUND_TAG) {
			if (Health <= 0f) {
				GetComponentInChildren<RocketExplosion>().Explode();
				DestroyCharacter();
				Invoke("ShowGameWonAfterTime", 2f);
			}
		}
	}

	/// <summary>
	/// Unlike Enemy.DestroyCharacter, this leaves the GameObject in the scene. It hides the sprites
	/// on child 0 and on the first two children of child 1 and disables the collider, which also
	/// ends further trigger calls.
	/// </summary>
	public override void DestroyCharacter ()
	{
		transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(1).GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<Collider2D>().enabled = false;

		if (IsInvoking("Shoot")) {
			CancelInvoke("Shoot");
		}
	}
}
