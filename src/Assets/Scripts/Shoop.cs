/*
 * Flying enemy that moves toward the mirror of its spawn x until it reaches a random x between -5
 * and 5. It then stops calling base movement, swings its rotation back and forth, and fires a
 * ShoopLaser along its local down axis every shootInterval. Init sets the start and end positions
 * itself instead of calling the base Init.
 */
using UnityEngine;

public class Shoop : FlyingRage {

	private Vector2 shootPosition;
	private bool readyToShoot = false;
	private bool rotateAround = false;

	private bool rotateLeft = false;
	private bool rotateRight = false;

	private float rotateAngleTotalCounter = 0f;
	private float rotateAngleTotalCounterConst = 45f;

	private float shootRandomDeltaX = 5f;

	private float rotateSpeed = 7f;


	// Use this for initialization
	void Start () 
	{
		Init ();
	}

	protected override void Init ()
	{
		startScale = this.transform.localScale;
		startPosition = new Vector2 (this.transform.position.x, this.transform.position.y);
		endPosition = new Vector2 (-startPosition.x, startPosition.y);

		float deltaYconst = 0.5f;
		// Jitters startPositionY by up to 0.5 either way; the result becomes the y of
		// shootPosition.
		startPositionY = Random.Range (startPositionY + deltaYconst, startPositionY - deltaYconst);
		shootPosition = new Vector2 (Random.Range (-shootRandomDeltaX, shootRandomDeltaX), startPositionY);

		readyToShoot = false;

		// Integer Random.Range excludes the max, so rnd is 0, 1 or 2 and the spawn sound plays one
		// time in three.
		int rnd = Random.Range (0, 3);

		if (rnd == 1) {
			PlayShootSfx ();
		}
	}

	// Update is called once per frame
	public override void Update () 
	{
		base.Update ();
		RotateEnemy ();
	}

	protected override void ProcessShoot ()
	{
		float deltaAngle = 90f;
		GameObject bullet = Instantiate (bulletPrefab, this.transform.position, Quaternion.identity) as GameObject;
		// Adding 90 degrees gives the local up axis; negating it fires along local down, so z = 0
		// gives (0, -1).
		float xRotation = Mathf.Cos ((transform.rotation.eulerAngles.z + deltaAngle) * Mathf.Deg2Rad);
		float yRotation = Mathf.Sin ((transform.rotation.eulerAngles.z + deltaAngle) * Mathf.Deg2Rad);
			
		bullet.GetComponent<ShoopLaser> ().CurrentShootDirection = new Vector2 (-xRotation, -yRotation);
		Physics2D.IgnoreCollision (this.GetComponent<Collider2D> (), bullet.GetComponent<Collider2D> (), true);
		// IgnoreLayerCollision changes the global layer matrix, so every object on the laser's
		// layer stops hitting the bonus and enemy layers.
		Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer("bonus"), bullet.layer);
		Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer ("enemy"), bullet.layer);
	}

	private void RotateEnemy()
	{
		if (rotateAround) {
			if (rotateRight) {
				this.transform.Rotate (new Vector3 (0f, 0f, -1f), Time.deltaTime * rotateSpeed);
				rotateAngleTotalCounter += Time.deltaTime * rotateSpeed;
				// eulerAngles.z is reported in 0..360, so 315 stands for -45 degrees; both the
				// angle and at least 45 degrees of turning (about 6.4 s at 7 degrees per second)
				// are needed before the swing flips.
				if (this.transform.rotation.eulerAngles.z <= 360f - rotateAngleTotalCounterConst && rotateAngleTotalCounter >= rotateAngleTotalCounterConst) 
				{
					rotateRight = false;
					rotateLeft = true;
					rotateAngleTotalCounter = 0f;
				}
			} else if (rotateLeft) {
				this.transform.Rotate (new Vector3 (0f, 0f, 1f), Time.deltaTime * rotateSpeed);
				rotateAngleTotalCounter += Time.deltaTime * rotateSpeed;
				if (this.transform.rotation.eulerAngles.z >= rotateAngleTotalCounterConst && rotateAngleTotalCounter >= rotateAngleTotalCounterConst) 
				{
					rotateRight = true;
					rotateLeft = false;
					rotateAngleTotalCounter = 0f;
				}
			} 
		}
	}

	private void PlayShootSfx()
	{
		Transform childTransform = this.transform.GetChild (0);
		if (childTransform && childTransform.GetComponent <AudioSource>()) 
		{
			AudioClip clip = childTransform.GetComponent <AudioSource>().clip;
			childTransform.GetComponent <AudioSource>().PlayOneShot (clip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
		}
	}

	public override void Move (Vector2 directionVector)
	{
		if (endPosition.x > 0) 
		{
			if(this.transform.position.x >= shootPosition.x && !readyToShoot)
			{
				readyToShoot = true;
				// Shooting starts once the shoot x is crossed in the direction of travel and
				// repeats by method name; the first swing goes clockwise when shootPosition.x is
				// positive.
				InvokeRepeating (Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME, shootInterval, shootInterval);
				rotateAround = true;
				if (shootPosition.x > 0f) 
				{
					rotateRight = true;
					rotateLeft = false;
				} 
				else 
				{
					rotateRight = false;
					rotateLeft = true;
				}
			}
		} else if (endPosition.x < 0) 
		{
			if(this.transform.position.x <= shootPosition.x && !readyToShoot)
			{
				readyToShoot = true;
				InvokeRepeating (Constants.MethodNames.ENEMY_PROCESS_SHOOT_METHOD_NAME, shootInterval, shootInterval);
				rotateAround = true;
				if (shootPosition.x > 0f) 
				{
					rotateRight = true;
					rotateLeft = false;
				} 
				else 
				{
					rotateRight = false;
					rotateLeft = true;
				}
			}
		}

		if (!readyToShoot) 
		{
			base.Move (directionVector);
		}
	}
}
