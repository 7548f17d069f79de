/*
 * Explosion effect that detaches from its rocket, plays its particles and optional sound at the
 * saved SFX volume, and destroys itself after particleDestroyTime.
 */
using UnityEngine;

public class RocketExplosion : MonoBehaviour {

	private float particleDestroyTime = 1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Explode()
	{
		// Detaching first lets the effect outlive the rocket object.
		transform.SetParent (null);
		GetComponent<ParticleSystem>().Play ();

		Invoke ("DestroyParticleInTime", particleDestroyTime);

		AudioSource audio = GetComponent<AudioSource> ();
		float volume = PlayerPrefs.GetFloat (Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		if (audio) audio.volume = volume;
		// The volume is updated even while audio plays, but playback is not restarted.
		if (audio && !audio.isPlaying) {
			audio.Play ();
		}
	}

	void DestroyParticleInTime()
	{
		Destroy (gameObject);
	}
}
