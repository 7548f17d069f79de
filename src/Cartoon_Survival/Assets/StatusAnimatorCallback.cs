using UnityEngine;

public class StatusAnimatorCallback : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AnimationEndCallback()
	{
		// Stops the Animator, then hands this object to the parent InGameCanvas.
		GetComponent<Animator> ().enabled = false;
		transform.parent.GetComponent<InGameCanvas> ().TextAnimationFinished (this.gameObject);
	}
}
