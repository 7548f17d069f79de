/*
 * Keeps one lazily made shared instance, whose single callback logs the network name and callback
 * text.
 */
using UnityEngine;

public class HeyzapListener
{
	private static HeyzapListener instance;

	public static HeyzapListener Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new HeyzapListener();
			}
			return instance;
		}
	}

	public void HeyzapNetworkListener(string network, string callback)
	{
		Debug.Log("Heyzap network " + network + ": " + callback);
	}
}
