/*
 * Scrolls a row of background tiles to the left and publishes the scroll speed globally. Init must
 * run before Update: it collects the tiles under child 0, zeroes speed on boss or arena levels,
 * resizes colliders by device and stores the speed PauseGameWorld restores. Each frame the tile
 * container moves left, and a tile that passes its endPosition jumps forward by the total width of
 * all tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameWorld : MonoBehaviour
{

    /// <summary>
    /// Filled by Init from the children of the first child.
    /// </summary>
    List<Transform> movableBcList;
    private bool moveBackground;
    public float MoveSpeed;
    private float BackgroundsPositionDeltaY = 1f;
    /// <summary>
    /// Speed saved at Init, which PauseGameWorld restores on unpause.
    /// </summary>
    private float previousSpeed;
    private GameObject worldBounders;

    void Start()
    {
    }

    public void Init()
    {
        // Boss and arena levels never scroll, and previousSpeed below captures this zero too.
        if (Constants.InGameSettings.IsBossLevel || Constants.InGameSettings.IsArenaModeEnabled)
        {
            MoveSpeed = 0.0f;
        }

        movableBcList = new List<Transform>();
        foreach (Transform child in transform.GetChild(0))
        {
            movableBcList.Add(child); 
        }

        // One tile alone cannot wrap seamlessly, so scrolling needs at least two.
        moveBackground = (movableBcList.Count > 1) ? true : false;

        // Other code reads the speed from here; PauseGameWorld does not update it.
        Constants.InGameSettings.GameWorldSpeed = MoveSpeed;

        if (!DeviceOptions.IsIpad())
        {
            // The last child must have a BoxCollider2D, whose height is replaced on non-iPad
            // devices.
            BoxCollider2D lastTileCollider = transform.GetChild(transform.childCount - 1).gameObject.GetComponent<BoxCollider2D>();
            lastTileCollider.size = new Vector2(lastTileCollider.size.x, Constants.InGameSettings.GAME_WORLD_COLLIDER_WIDTH);
        }

        // Lifts the whole tile container by BackgroundsPositionDeltaY, which is 1.
        transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x, transform.GetChild(0).position.y + BackgroundsPositionDeltaY, transform.GetChild(0).position.z);

        previousSpeed = MoveSpeed;

        // On iPad or iPhone 4, a WorldBounders object with two BoxCollider2D children must exist
        // for ResizeWorldBounders.
        worldBounders = GameObject.Find("WorldBounders");

        ResizeWorldBounders();
    }

    void ResizeWorldBounders()
    {
        if (DeviceOptions.IsIpad() || DeviceOptions.IsIphone4())
        {
            BoxCollider2D leftBorderCollider = worldBounders.transform.GetChild(0).GetComponent<BoxCollider2D>();
            BoxCollider2D rightBorderCollider = worldBounders.transform.GetChild(1).GetComponent<BoxCollider2D>();

            // Border width grows fivefold on iPad and fourfold on iPhone 4, so width 2 becomes 10
            // or 8.
            float borderCoefficient = DeviceOptions.IsIpad() ? 5.0f : (DeviceOptions.IsIphone4() ? 4.0f : 1.0f);

            leftBorderCollider.size = new Vector2(leftBorderCollider.size.x * borderCoefficient, leftBorderCollider.size.y);
            rightBorderCollider.size = new Vector2(rightBorderCollider.size.x * borderCoefficient, rightBorderCollider.size.y);
        }
    }

    void Update()
    {
        if (moveBackground)
        {
            // At speed 3 and 0.02 s per frame, the container moves 0.06 left.
            transform.GetChild(0).position -= new Vector3(MoveSpeed * Time.deltaTime, 0, 0);

            foreach (Transform child in movableBcList)
            {
                if (child.position.x <= child.gameObject.GetComponent<WorldBackground>().endPosition.x)
                {
                    // With three tiles of 20.48, a wrapped tile jumps 61.44 to sit behind the last
                    // one.
                    float newPosition = movableBcList.Count * child.gameObject.GetComponent<WorldBackground>().tileWidth;
                    child.transform.localPosition += new Vector3(newPosition, 0, 0);
                    // At most one tile wraps per frame.
                    break;
                }
            }
        }
    }

    public void PauseGameWorld(bool pauseFlag)
    {
        // Unpausing restores the Init-time speed, discarding any later change to MoveSpeed.
        MoveSpeed = pauseFlag ? 0.0f : previousSpeed;
    }
}
