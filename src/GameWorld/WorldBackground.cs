/*
 * Holds per-tile data for GameWorld's scrolling: the tile width and the x at which a tile wraps,
 * set to minus one tile width at its starting y.
 */
using UnityEngine;

public class WorldBackground : MonoBehaviour
{
    [HideInInspector]
    public Vector3 startPosition;
    [HideInInspector]
    public Vector2 endPosition;

    public float tileWidth = 20.48f;

    /// <summary>
    /// Runs in Awake so the values exist before GameWorld.Init and Update read them.
    /// </summary>
    private void Awake()
    {
        startPosition = transform.localPosition;
        // A 20.48-wide tile wraps at x = -20.48.
        endPosition = new Vector2(-tileWidth, transform.localPosition.y);
    }

    void Update()
    {
    }
}
