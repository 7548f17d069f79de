using UnityEngine;

public class BossShield : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f); 
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll2D)
	{
		// Only bullets are absorbed, and the hit sound plays at the saved SFX volume.
		if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG) {
			coll2D.gameObject.GetComponent<Bullet>().DestroyBullet();
			GetComponent<AudioSource>().Play();
		}
	}
}
