/*
 * Player character built on Character. It holds one spawned weapon prefab at a time and picks the
 * head sprite: 1 in rage, 2 while holding the chainsaw, 3 during a hit, and 0 otherwise. Each
 * frame it runs the base update, a linecast ground check that feeds the animator, and rage
 * tinting. Enemy and enemy-bullet triggers lead to ProcessDamage. A non-lethal hit starts an
 * InvokeRepeating fade-out and fade-in, and no damage is taken until it ends. Bonuses heal, shrink
 * enemies, or shrink the character for a set time.
 */
using UnityEngine;

public class MainCharacter : Character 
{
	public string HeroName;
	public int SameEnemyIndex;
	public int AlternateEnemyIndex;

	/// <summary>
	/// Copied from Health at the end of Init and used as the upper bound for health bonuses.
	/// </summary>
	private float startHealth = 0f;

	public GameObject[] WeaponsArray;
	public Sprite[] HeadsArray;
	public GameObject HeadSprite;
	public GameObject BodySprite;

	public GameObject RageObject;

	private Weapon.WeaponType currentWeaponType;
	private Weapon currentWeapon;
	private int defaultWeapon;

	private GameObject weaponObject;
	
	public Transform GroundRayCastTransform_1;
	public Transform GroundRayCastTransform_2;

	private bool grounded = false;
	/// <summary>
	/// True from a non-lethal hit until the fade-in finishes; while it is set, ProcessDamage
	/// ignores all damage.
	/// </summary>
	private bool hitAnimationFlag = false;

	private bool hitAnimationFadeUp = false;
	private bool hitAnimationFadeDown = false;
	/// <summary>
	/// Alpha change per second of the hit fade; for example, 5 with a 0.02 s fixed step fades from
	/// 1 to 0 in 10 ticks.
	/// </summary>
	public float hitAnimationFadeSpeed;
	private int hitAnimationFadeCounter = 0;
	private int hitAnimationFadeCounterConst = 3;

	private Animator animator;
	private bool isInRage = false;
	private bool isInKillstreak = false;

	/// <summary>
	/// Set by ChangeWeaponObject when the spawned index equals CHAINSAW_WEAPON_INDEX; while true,
	/// the head keeps sprite 2 instead of the rage or hit heads.
	/// </summary>
	private bool gotChainsaw = false;

	private bool characterMinimized = false;
	private bool characterGotNewWeapon = false;

	private int currentWeaponNumber = 0;

	private EnemyManager enemyManagerInstance;
	
	public EnemyManager EnemyManagerInstance 
	{
		get
		{
			return enemyManagerInstance;
		}
		set
		{
			enemyManagerInstance = value;
		}
	}

	public float StartHealth
	{
		get
		{
			return startHealth;
		}
		set
		{
			startHealth = value;
		}
	}
	
	/// <summary>
	/// Entering rage swaps to the rage head unless the chainsaw is held and plays the AudioSource
	/// at the saved SFX volume, even if rage was already on. Leaving rage restores head 2 or 0. The
	/// weapon, if there is one, gets the same flag.
	/// </summary>
	public bool IsInRage
	{
		get
		{
			return isInRage;
		}
		set
		{
			isInRage = value;

			if(isInRage)
			{	
				if(!gotChainsaw)
				{
					ChangeHeadSprite(1);
				}
				GetComponent <AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
				GetComponent<AudioSource>().Play();
			}
			else 
			{
				if(gotChainsaw)
				{
					ChangeHeadSprite(2);
				}
				else 
				{
					ChangeHeadSprite(0);
				}
			}

			if(currentWeapon != null)
			{
				currentWeapon.IsInRage = isInRage;
			}
		}
	}

	public bool IsInKillstreak
	{
		get
		{
			return isInKillstreak;
		}
		set
		{
			isInKillstreak = value;
		}
	}

	public bool CharacterGotNewWeapon
	{
		get
		{
			return characterGotNewWeapon;
		}
		set
		{
			characterGotNewWeapon = value;
		}
	}

	public int CurrentWeaponNumber
	{
		get
		{
			return currentWeaponNumber;
		}
		set
		{
			currentWeaponNumber = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		Init ();
	}

	/// <summary>
	/// No weapon exists yet, so GotNewWeapon spawns the saved default index unshifted and does not
	/// notify GameDirector; startHealth takes Health as it stands at the end.
	/// </summary>
	protected override void Init()
	{
		maximizeScaleConst = DeviceOptions.IsIpad()?
			Constants.InGameSettings.IPAD_MAXIMIZE_SCALE_CONST:
				Constants.InGameSettings.IPHONE_MAXIMIZE_SCALE_CONST;

		this.transform.localScale = new Vector3 (
			maximizeScaleConst,
			maximizeScaleConst, 
			maximizeScaleConst
		);

		defaultWeapon = GetDefaultWeapon ();

		GotNewWeapon(defaultWeapon);	

		hitAnimationFlag = false;
		animator = GetComponentInChildren <Animator>();

		startHealth = Health;
	}


	public void ChangeDefaultWeaponAfterPauseShop()
	{
		defaultWeapon = GetDefaultWeapon();
		Destroy(weaponObject);

		if (gotChainsaw)
		{
			ChangeHeadSprite(2);
		}		
		
		CurrentWeaponNumber = defaultWeapon;
		ChangeWeaponObject(defaultWeapon);
		
		// The head is picked after ChangeWeaponObject so that gotChainsaw reflects the new weapon
		// rather than the destroyed one.
		if (isInRage) 
		{
			if (gotChainsaw) 
			{
				ChangeHeadSprite(2);
			} 
			else 
			{
				ChangeHeadSprite(1);
			}
		} 
		else if (gotChainsaw) 
		{
			ChangeHeadSprite(2);
		} 
		else 
		{
			ChangeHeadSprite(0);
		}
	}

	private void ChangeHeadSprite(int index)
	{
		HeadSprite.GetComponent<SpriteRenderer>().sprite = HeadsArray[index];
	}

	private void GroundCheck()
	{
		RaycastHit2D hit = Physics2D.Linecast(new Vector2(GroundRayCastTransform_1.position.x, GroundRayCastTransform_1.position.y), 
		                                      new Vector2(GroundRayCastTransform_2.position.x, GroundRayCastTransform_2.position.y));

		// Grounded only when the first collider on the segment between the two probe transforms is
		// solid and tagged as ground.
		grounded = (hit.collider && !hit.collider.isTrigger && hit.collider.tag == Constants.ObjectTags.GROUND_TAG);

		animator.SetBool (Constants.AnimationStrings.CHARACTER_GROUNDED_TRIGGER, grounded);
	}


	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update ();
		GroundCheck ();
		UpdateRageSprite ();
	}

	private void UpdateRageSprite()
	{
		RageObject.SetActive(isInRage);
		if (isInRage) 
		{
			Color currentColor = HeadSprite.GetComponent<SpriteRenderer>().color;

			// Green and blue get the same random value in 218/255..1 (about 0.85..1) every frame
			// while red is kept, so rage makes the sprites flicker toward red.
			float randomcolor = Random.Range(218f, 255f) / 255f;
			HeadSprite.GetComponent<SpriteRenderer>().color = new Color(currentColor.r, randomcolor, randomcolor, currentColor.a); 
			
			BodySprite.GetComponent<SpriteRenderer>().color = new Color(currentColor.r, randomcolor, randomcolor, BodySprite.GetComponent<SpriteRenderer>().color.a); 
			
			if(weaponObject)
			{
				// Each weapon prefab needs at least two children with SpriteRenderers; both get
				// the same flicker.
				weaponObject.transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().color = new Color(
					weaponObject.transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().color.r, 
					randomcolor, 
					randomcolor, 
					weaponObject.transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().color.a
				); 
				
				weaponObject.transform.GetChild(1).gameObject.GetComponent <SpriteRenderer>().color = new Color(
					weaponObject.transform.GetChild(1).gameObject.GetComponent <SpriteRenderer>().color.r, 
					randomcolor, 
					randomcolor, 
					weaponObject.transform.GetChild(1).gameObject.GetComponent <SpriteRenderer>().color.a
				); 
			}
		} 
		else 
		{
			// Outside rage, RGB is reset to white but alpha is kept, so a running hit fade is not
			// undone.
			HeadSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, HeadSprite.GetComponent<SpriteRenderer>().color.a); 
			BodySprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, BodySprite.GetComponent<SpriteRenderer>().color.a); 
			
			if(weaponObject)
			{
				weaponObject.transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().color = new Color(
					1f, 
					1f, 
					1f, 
					weaponObject.transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().color.a
				); 
				
				weaponObject.transform.GetChild(1).gameObject.GetComponent <SpriteRenderer>().color = new Color(
					1f, 
					1f, 
					1f, 
					weaponObject.transform.GetChild(1).gameObject.GetComponent <SpriteRenderer>().color.a
				); 
			}		
		}
	}

	/// <summary>
	/// Repeats every fixed step from RunGetHitAnimation and lowers the alpha of every child sprite,
	/// weapon included. Once none is above zero, it switches to ProcessFadein and restores the rage
	/// or normal head unless the chainsaw is held.
	/// </summary>
	private void ProcessFadeout()
	{
		bool stopRun = true;

		SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();

		foreach(SpriteRenderer sp in sprites)
		{
			Color spriteColor = sp.color;
			spriteColor = new Color(spriteColor.r, spriteColor.g, spriteColor.b, 
			                        spriteColor.a - Time.fixedDeltaTime  * hitAnimationFadeSpeed);

			sp.color = spriteColor;

			if(spriteColor.a > 0)
			{
				stopRun = false;
			}
		}

		if(stopRun)
		{
			// These methods are invoked by name as strings, so they must keep their names.
			CancelInvoke("ProcessFadeout");
			CancelInvoke("ProcessFadein");
			InvokeRepeating ("ProcessFadein", Time.fixedDeltaTime, Time.fixedDeltaTime);

			if(!gotChainsaw)
			{
				HeadSprite.GetComponent <SpriteRenderer>().sprite = HeadsArray[isInRage ? 1 : 0];
			}
		}
	}
	
	private void ProcessFadein()
	{
		bool stopRun = true;
		
		SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer sp in sprites)
		{
			Color spriteColor = sp.color;
			spriteColor = new Color(spriteColor.r, spriteColor.g, spriteColor.b, 
			                        spriteColor.a + Time.deltaTime  * hitAnimationFadeSpeed);
			
			sp.color = spriteColor;
			
			if(spriteColor.a < 1)
			{
				stopRun = false;
			}
		}
		
		if(stopRun)
		{
			CancelInvoke("ProcessFadein");
			HitAnimationDone();
		}
	}

	
	public override void Move(Vector2 directionVector)
	{
		if (Constants.InGameSettings.IsBossLevel || Constants.InGameSettings.IsArenaModeEnabled) 
		{	
			if(grounded)
			{
				// Run parameter is the horizontal share of the input direction, for example 0.6
				// for (3, 4); it is only updated on boss or arena levels while grounded.
				float axisrelativetoforward = Mathf.Abs (directionVector.normalized.x);
				animator.SetFloat (Constants.AnimationStrings.CHARACTER_RUN_ANIM_TRIGGER, axisrelativetoforward);
			}
		}
		
		// Input adds to velocity, scaled by timeScale, and speed is then clamped: velocity 4 plus
		// input 3 with MaxMoveSpeed 5 becomes 5. Zero input stops horizontal motion at once.
		GetComponent <Rigidbody2D>().velocity += new Vector2(directionVector.x * Time.timeScale, 0);
		
		if(Mathf.Abs(GetComponent <Rigidbody2D>().velocity.x) > MaxMoveSpeed)
		{
			GetComponent <Rigidbody2D>().velocity = new Vector2(GetComponent <Rigidbody2D>().velocity.x > 0 ? MaxMoveSpeed : -MaxMoveSpeed, GetComponent <Rigidbody2D>().velocity.y);
		}
		
		if(directionVector.x == 0)
		{
			GetComponent <Rigidbody2D>().velocity = new Vector2(0, GetComponent <Rigidbody2D>().velocity.y);
		}
	}
	
	public override void Shoot(Vector2 directionVector, bool shootFlag)
	{
		if (currentWeapon) 
		{
			currentWeapon.AimAndShoot(directionVector, shootFlag);
		}
	}
	
	public void Jump(bool jumpButtonDown)
	{	
		// Force is added on every call where both are true, so consecutive calls before the
		// character leaves the ground each add it again.
		if(jumpButtonDown && grounded)
		{	
			GetComponent <Rigidbody2D>().AddForce(new Vector2(0f, JumpVelocity));
		}
	}
	
	private int GetDefaultWeapon()
	{
		return PlayerPrefs.GetInt (Constants.InGameSettings.DEFAULT_WEAPON_PREF, 0);
	}

	/// <summary>
	/// index is compared against BonusObject.BonusType values; unknown values do nothing.
	/// </summary>
	public void GotBonus(int index)
	{
		switch(index)
		{
		case (int)BonusObject.BonusType.HealthBonus:
			Health += Constants.InGameSettings.BONUS_HEALTH_VALUE;
			// Healing is capped at startHealth: 90 plus a bonus of 20 with startHealth 100 ends at
			// 100.
			Health = Health > startHealth?startHealth:Health;
			break;
		case (int)BonusObject.BonusType.MinimizeEnemiesBonus:
			enemyManagerInstance.MinimizeEnemies();
			break;
		case (int)BonusObject.BonusType.MinimizeCharacterBonus:
			Minimized = true;
			this.transform.localScale = new Vector3(
				Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, 
				Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, 
				1f
			);
			// MaximizeCharacterInTime is invoked by name after CHARACTER_MINIMIZE_TOTAL_TIME
			// seconds to restore the scale and the weapon.
			Invoke("MaximizeCharacterInTime", Constants.InGameSettings.CHARACTER_MINIMIZE_TOTAL_TIME);

			currentWeapon.Minimize(true);
			break;
		}
	}

	private void MaximizeCharacterInTime()
	{
		Minimized = false;
		this.transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
		
		currentWeapon.Minimize(false);
	}

	public void GotNewWeapon(int index)
	{
		if (weaponObject) 
		{
			currentWeapon = null;
			GameObject.Destroy (weaponObject);
			// When a weapon is already held, the index goes up by one (0 becomes 1, 2 becomes 3)
			// before it picks the prefab, is stored and is sent to GameDirector.
			index = index == 0 ? 1 : index + 1;
			GameDirector.GotNewWeapon(index);
		}

		if (gotChainsaw)
		{
			ChangeHeadSprite(2);
		}

		CurrentWeaponNumber = index;
		ChangeWeaponObject (index);

		if (isInRage) 
		{
			if (gotChainsaw) 
			{
				ChangeHeadSprite(2);
			} 
			else 
			{
				ChangeHeadSprite(1);
			}
		} 
		else if (gotChainsaw) 
		{
			ChangeHeadSprite(2);
		} 
		else 
		{
			ChangeHeadSprite(0);
		}
	}

	private void ChangeWeaponObject(int index)
	{
		// Spawns at the character's position, then reparents the weapon and moves it to its
		// WeaponStartPosition in local space.
		weaponObject = Instantiate (WeaponsArray [index], this.transform.position, Quaternion.identity) as GameObject;
		currentWeapon = weaponObject.GetComponent<Weapon> ();
		currentWeapon.characterObject = this.gameObject;
		weaponObject.transform.SetParent (this.gameObject.transform);
		weaponObject.transform.localPosition = currentWeapon.WeaponStartPosition;
		currentWeapon.IsInRage = isInRage;
		gotChainsaw = index == Constants.InGameSettings.CHAINSAW_WEAPON_INDEX ? true : false;


		if (Minimized) 
		{
			if(weaponObject)
			{
				weaponObject.transform.localScale = new Vector3(maximizeScaleConst, maximizeScaleConst, maximizeScaleConst);
				currentWeapon.Minimize(true);
			}
		}
	}

	/// <summary>
	/// Unlike GotNewWeapon, this respawns the stored default index without shifting it, changing
	/// CurrentWeaponNumber or notifying GameDirector.
	/// </summary>
	public void SetDefaultWeaponToCharacter()
	{
		if (weaponObject) 
		{	
			currentWeapon = null;
			Destroy (weaponObject);
		}
		
		ChangeWeaponObject (defaultWeapon);
		
		if (isInRage) 
		{
			if (gotChainsaw) 
			{
				ChangeHeadSprite(2);
			} 
			else 
			{
				ChangeHeadSprite(1);
			}
		} 
		else if (gotChainsaw) 
		{
			ChangeHeadSprite(2);
		} 
		else 
		{
			ChangeHeadSprite(0);
		}
	}

	protected override void ProcessDamage (float damage)
	{
		if (Constants.InGameSettings.TUTORIAL_MODE) 
		{
			return;
		}

		// A lethal hit ends the game without a hit animation, and any accepted hit resets the
		// killstreak.
		if (!hitAnimationFlag) 
		{
			GetHit (damage);
			
			if (Health <= 0) {
				GameDirector.GameOver (true);
			} else {
				RunGetHitAnimation ();
			}

			GlobalStats.KillstreakCounter = 0;
		}
	}

	private void RunGetHitAnimation()
	{
		GlobalStats.KillstreakCounter = 0;
		hitAnimationFlag = true;

		if (!gotChainsaw) 
		{
			HeadSprite.GetComponent <SpriteRenderer>().sprite = HeadsArray[3];
		}

		InvokeRepeating ("ProcessFadeout", Time.fixedDeltaTime, Time.fixedDeltaTime);
	}

	private void HitAnimationDone()
	{
		hitAnimationFlag = false;
	}

	void OnTriggerStay2D(Collider2D coll2D)
	{
		if(coll2D.gameObject.tag == Constants.ObjectTags.ENEMY_TAG)
		{
			var enemy = coll2D.gameObject.GetComponent <Enemy>();
			
			// This runs on every physics step while overlapping. In rage or while minimized, the
			// character takes no contact damage and only stomps minimized enemies.
			if (isInRage || Minimized) 
			{
				if(enemy.Minimized)
				{
					enemy.StompDeath();
				}
				
				return;
			}
			
			if (enemy.Killed) 
			{
				return;
			}

			if(enemy.Minimized)
			{
				enemy.StompDeath();
			}else 
			{
				ProcessDamage(enemy.HitDamage);
			}
		}	
		else if(coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG && coll2D.gameObject.layer == LayerMask.NameToLayer("zombiebullet"))
		{	
			// Only bullets on the zombiebullet layer hurt; rage blocks them, but being minimized
			// does not.
			if(isInRage)
			{
				return;
			}
			
			var bullet = coll2D.gameObject.GetComponent <Bullet>();
			ProcessDamage(bullet.Damage);
		}
	}
}
