/*
 * Jitters this transform's local x and y by up to shakeAmount each frame while shaking is on.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float shakeAmount = 0.1f;

    private bool shaking = false;
    private Vector3 startPosition;

    public void EnableRageCameraShake(bool shakeFlag)
    {
        // Saves only on an off-to-on change, so a repeated call never captures a jittered
        // position; turning off restores the saved one.
        if (shakeFlag && !shaking)
        {
            startPosition = transform.localPosition;
        }
        else if (!shakeFlag && shaking)
        {
            transform.localPosition = startPosition;
        }

        shaking = shakeFlag;
    }

    void Update()
    {
        if (shaking)
        {
            transform.localPosition = startPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
        }
    }
}
