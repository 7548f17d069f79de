using UnityEngine;

public class BloodParticle : MonoBehaviour {

	private float particleDestroyTime = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Bleed()
	{
		// Must run before SetParent(null); once detached, transform.parent is null and the bullet
		// can't be reached.
		transform.parent.gameObject.GetComponent<Bullet> ().DestroyBullet ();
		transform.SetParent (null);
		GetComponent<ParticleSystem>().Play ();

		Invoke ("DestroyParticle", particleDestroyTime);
	}

	void DestroyParticle()
	{
		Destroy (gameObject);
	}
}
