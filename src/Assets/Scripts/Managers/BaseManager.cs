/*
 * Base for managers driven by a GameDirector: Init stores the director and leaves the manager
 * idle, Run activates it, End deactivates it and marks it done.
 */
using UnityEngine;

public class BaseManager : MonoBehaviour {

	protected GameDirector gameDirector;
	
	public GameObject[] PrefabObjects;

	protected bool IsActive = false;
	private float MiliSecondsCounter = 0f;

	protected int SecondsCounter = 0;

	private bool isDone = false;

	public bool IsDone
	{
		get
		{
			return isDone;
		}
		set
		{
			isDone = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if (gameDirector.GamePaused || !IsActive) 
		{
			return;
		}
		
		MiliSecondsCounter += Time.deltaTime;
		if (MiliSecondsCounter >= 1f) 
		{
			// Subtracting keeps the leftover fraction: 1.3 s counts one second and carries 0.3.
			MiliSecondsCounter -= 1f;
			SecondsCounter++;
		}
	}

	public virtual void Init(GameDirector gameDirector)
	{
		this.gameDirector = gameDirector;
		IsActive = false;
		isDone = false;
	}

	public virtual void Run()
	{
		IsActive = true;
		isDone = false;
	}

	public virtual void End()
	{
		IsActive = false;
		isDone = true;
	}
}
