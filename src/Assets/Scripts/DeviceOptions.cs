/*
 * Classifies the screen by its long-to-short side ratio rounded to two decimals, e.g. 2048x1536
 * gives 1.33; IsIpad and IsIphone4 match it within 0.03 to 1.33 and 1.5.
 */
using UnityEngine;

public static class DeviceOptions {

	public static bool IsIpad() {
		return Mathf.Abs(AspectRatio() - 1.33f) <= 0.03f;
	}

	public static bool IsIphone4() {
		return Mathf.Abs(AspectRatio() - 1.5f) <= 0.03f;
	}

	public static float Round(float value, int digits) {
		return (float)System.Math.Round(value, digits);
	}

	static float AspectRatio() {
		float width = Screen.width;
		float height = Screen.height;
		return Round(Mathf.Max(width, height) / Mathf.Min(width, height), 2);
	}
}
