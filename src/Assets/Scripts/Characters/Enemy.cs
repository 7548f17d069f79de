using UnityEngine;

/// <summary>
/// Base for enemies that move along x at a fixed y, get flagged for removal past their mirrored end
/// point, and play their appear sound once on screen.
/// </summary>
public class Enemy : Character {

	EnemyManager enemyManagerInst;

	public float startPositionY;

	private bool mustDestroy;
	private bool expoloded;
	private bool laserBurned;
	private bool flameBurned;
	private bool chainsawed;
	private bool stomped;
	private bool killed;
	private bool dying;

	private float startHealth;

	//if no children defined in prefab, but still is zomibe variarion
	public int AlternateZombieIndex;

	public bool OneSidedMovement;

	public float HitDamage;
	
	public EnemyManager EnemyManagerInst {
		get { return enemyManagerInst;}
		set {enemyManagerInst = value;}
	}
	
	public bool Killed {
		get { return killed; }
		set { killed = value; }
	}
	
	public bool Stomped {
		get { return stomped; }
		set { stomped = value; }
	}
	
	public float StartHealth {
		get { return startHealth; }
		set { startHealth = value; }
	}
	
	protected bool Dying {
		get { return dying; }
		set { dying = value; }
	}
	
	protected bool Expoloded {
		get { return expoloded; }
		set { expoloded = value; }
	}
	
	protected bool FlameBurned {
		get { return flameBurned; }
		set { flameBurned = value; }
	}
    
    protected bool LaserBurned {
		get { return laserBurned; }
		set { laserBurned = value; }
	}
	
	public bool Chainsawed {
		get { return chainsawed; }
		set { chainsawed = value; }
	}

	public bool MustDestroy {
		get { return mustDestroy; }
		set { mustDestroy = value;}
	}

	// Use this for initialization
	void Start () {

	}

	protected override void Init ()
	{		
		//set enemy orientation
		transform.localRotation = Quaternion.Euler (new Vector3 (0, transform.position.x < 0 ? 180 : 0, 0));
		
		startScale = transform.localScale;		
		startHealth = Health;
		startPosition = new Vector2(transform.position.x, transform.position.y);
		// The end point mirrors the start across x = 0. Example: start x 12 means removal at x <=
		// -12. An end x of exactly 0 never triggers removal.
		endPosition = new Vector2(-startPosition.x, startPosition.y);

		appearedOnScreen = false;

        // Static, so the frustum is taken once from Camera.main by the first enemy and shared by
        // all later ones.
        if(!camPlanesCalculated)
        {
		    camPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
            camPlanesCalculated = true;
        }
	}
    protected static bool camPlanesCalculated = false;

	protected static Plane[] camPlanes;
	protected bool appearedOnScreen;
	
	// Update is called once per frame
	public override void Update () {
		if (this.GameDirector.GamePaused) {
			return;
		}

		//moveing
		Move(Vector2.zero);

		//make enemy play its appear sound only when it has appeared on screen
		//enemies appear random, so we have to check if we are out of the screen or not:
		
		//check if we're already out of screen or not
		if (appearedOnScreen) {
			// After the first appearance the check is skipped, so the sound plays only once.
			return;
		}

		//check if were on screen with camera distance
		if (camPlanes != null) {
			// A point on a frustum plane is -normal * distance, which gives the left and right
			// screen edge x.
			Vector3 left = -camPlanes[Constants.CameraClipPlanes.LEFT_PLANE].normal*camPlanes[Constants.CameraClipPlanes.LEFT_PLANE].distance;
			Vector3 right = -camPlanes[Constants.CameraClipPlanes.RIGHT_PLANE].normal*camPlanes[Constants.CameraClipPlanes.RIGHT_PLANE].distance;		
			if (transform.position.x >= left.x) {
				if (transform.position.x <= right.x) {
					appearedOnScreen = true;
					if (GetComponent<AudioSource>()) {
						AudioClip clip = GetComponents<AudioSource>()[0].clip;
						// Plays the first AudioSource's clip at the saved SFX volume, defaulting
						// to 0.5.
						GetComponents<AudioSource>()[0].PlayOneShot(clip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
					}
				}
			}
		}

	}
	
	override public void Move (Vector2 directionVector)
	{
		// y is pinned to startPositionY every frame, overriding any other vertical movement.
		float positionY = startPositionY;
		
		// Minimized without ShouldMinimize leaves both scale and y unchanged.
		if (Minimized) {
			if (ShouldMinimize) {
				positionY = MinimizeNewPositionY;
				transform.localScale = new Vector3(Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST, Constants.InGameSettings.CHARACTER_MINIMIZE_SCALE_CONST);		
			}
		}
		else {
			transform.localScale = startScale;
		}
		
		transform.position = 
			new Vector3 (transform.position.x-MoveSpeed*Time.deltaTime, positionY, transform.position.z);
		
		//remove character if out of the end position:
		if (endPosition.x > 0f) {
			if (transform.position.x >= endPosition.x) {
				RemoveCharacterFromScene();
			}
		}
		else if (endPosition.x < 0) {
			if (transform.position.x <= endPosition.x) {
				RemoveCharacterFromScene();
			}
		}
	}
	
	override public void RemoveCharacterFromScene ()
	{
		//destroys enemies off screen
		MustDestroy = true;
	}
	
	public void MinimizeEnemy(bool minimizeFlag) {
		
		//have them with 1 hp:
		Health = minimizeFlag ? 1 : startHealth;
		
		Minimized = minimizeFlag;
	}
	
	override protected void GetHit (float damage)
	{
		base.GetHit (damage);
	}
	
	virtual protected void Death() {
	}
	
	virtual protected void RunDeathAnimation() {
		// The collider is turned off so a dying enemy takes no more hits. The death animation
		// priority is explode, then laser, then flame, then chainsaw, then normal.
		dying = true;
		//stop coliding
		GetComponent<Collider2D>().enabled = false;
		
		//which animation to run:
		if (expoloded) {
			//run from an exploded animation, not stomp death
			GetComponentInChildren<Animator>().SetTrigger(Constants.AnimationStrings.EXPLODE_DEATH_TRIGGER);
		}
		else if (laserBurned) {
			GetComponentInChildren<Animator>().SetTrigger(Constants.AnimationStrings.LASER_DEATH_TRIGGER);
		}
		else if (flameBurned) {
			GetComponentInChildren<Animator>().SetTrigger(Constants.AnimationStrings.FLAME_DEATH_TRIGGER);
		}
		else if (chainsawed) {
			GetComponentInChildren<Animator>().SetTrigger(Constants.AnimationStrings.CHAINSAW_DEATH_TRIGGER);
		}
		else {
			//run one animation only for now
			GetComponentInChildren<Animator>().SetTrigger(Constants.AnimationStrings.NORMAL_DEATH_TRIGGER);
		}
		
		// The body then moves at world speed so it scrolls with the scene.
		MoveSpeed = Constants.InGameSettings.GameWorldSpeed;
	}

	virtual protected void FlameThrowerDeathAnimation() {
		//to be overriden in child classes
	}

	virtual protected void LaserDeathAnimation() {
		//to be overriden in child classes
	}

	virtual public void DeathAnimationCallback() {
		killed = true;
		MustDestroy = true;
	}

	public void StompDeath() {
		// Requires a second AudioSource, at index 1, for the stomp sound.
		GetComponents<AudioSource>()[1].volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		GetComponents<AudioSource>()[1].Play();
		
		stomped = true;
		// Any enemy with 100 health or less dies from a stomp.
		ProcessDamage(100f);
	}
	
	virtual protected void ProcessShoot() {
		//overriden in child classes
	}

	override public void DestroyCharacter() {
		Destroy(gameObject);
	}


}
