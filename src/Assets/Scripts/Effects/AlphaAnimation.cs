/*
 * Pulses an Image's alpha while the component is enabled: enabling saves the current alpha and
 * drops it to zero, each frame moves it 0.008 up or down between about 0.2 and 1, and disabling
 * restores the saved alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaAnimation : MonoBehaviour 
{
	public Image image;
	private bool alphaAnimDirectionAdd = false;
	private float backUpAlpha = -1f;

	public void OnDisable() 
	{
		float alphaValue = backUpAlpha;
		
		Color tempColor = image.color;
		tempColor.a = alphaValue;
		
		image.color = tempColor;
	}

	void OnEnable()
	{
		alphaAnimDirectionAdd = true;
		backUpAlpha = image.color.a;
		
		float alphaValue = 0f;
		
		Color tempColor = image.color;
		tempColor.a = alphaValue;
		
		image.color = tempColor;
	}

	void Update () 
	{
		float alphaValue = image.color.a;

		if(alphaAnimDirectionAdd)
		{
			// The step is per frame, not per second, so rising from 0.2 to 1 takes 100 frames.
			alphaValue += 0.008f;
		}else 
		{
			alphaValue -= 0.008f;
		}

		if(alphaValue >= 1)
		{
			alphaAnimDirectionAdd = false;
		}

		if(alphaValue <= 0.2f)
		{
			alphaAnimDirectionAdd = true;		
		}

		Color tempColor = image.color;
		tempColor.a = alphaValue;
		
		image.color = tempColor;
	}
}
