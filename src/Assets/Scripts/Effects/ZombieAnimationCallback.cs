using UnityEngine;

public class ZombieAnimationCallback : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Called from this child object; passes the call on to the Enemy found on this object or a
	/// parent.
	/// </summary>
	public void DeathAnimationCallback()
	{
		this.transform.GetComponentInParent<Enemy>().DeathAnimationCallback();
	}
}
