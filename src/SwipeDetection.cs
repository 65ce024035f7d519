/*
 * Follows the touch at index touchId from its Began position and measures the drag along whichever
 * axis has moved more. When the touch ends at least threshold × screen width along that axis, it
 * raises OnSwipe with the axis and ±1. Current and CurrentWorld report the drag while it lasts. A
 * missing, cancelled or ended touch, or disabling the component, resets it.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Menues/Swipe Detection")]
public class SwipeDetection : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }

    public delegate void SwipeEvent(Direction direction, float amount);
    public event SwipeEvent OnSwipe;

    public NMTouchTracker touchTracker;
    public int touchId = 0;
    public Camera sceneCamera;

    // Distance a swipe needs, as a fraction of the screen width
    public float threshold = 0.2f;

    private bool tracking = false;
    private Vector2 start = Vector2.zero;
    private Direction direction = Direction.Horizontal;
    private float pixels = 0.0f;

    public Direction CurrentDirection
    {
        get { return direction; }
    }

    // Signed swipe so far (right and up positive), 1 being a whole swipe
    public float Current
    {
        // Vertical drags are also scaled by the width. With threshold 0.2 on a 1000-pixel-wide
        // screen, a 100-pixel drag gives 0.5 and a −250 drag gives −1.25.
        get { return pixels / (threshold * Screen.width); }
    }

    // Signed swipe so far in world units
    public float CurrentWorld
    {
        // Converts through the screen height and the orthographic size: 100 pixels with size 5 on
        // an 800-pixel-high screen is 1.25 units.
        get { return pixels * 2.0f * sceneCamera.orthographicSize / Screen.height; }
    }

    public void Update()
    {
        if (touchTracker.Count <= touchId)
        {
            Clear();
            return;
        }

        NMTouchTracker.Touch touch = touchTracker[touchId];

        if (touch.state == TouchPhase.Began)
        {
            tracking = true;
            start = touch.position;
        }

        if (!tracking)
        {
            return;
        }

        float x = touch.position.x - start.x;
        float y = touch.position.y - start.y;
        // Ties count as horizontal, and the axis may switch mid-drag.
        direction = Mathf.Abs(x) >= Mathf.Abs(y) ? Direction.Horizontal : Direction.Vertical;
        pixels = direction == Direction.Horizontal ? x : y;

        if (touch.state == TouchPhase.Ended)
        {
            // This is read before Clear zeroes pixels.
            float current = Current;
            Clear();

            if (Mathf.Abs(current) >= 1.0f && OnSwipe != null)
            {
                OnSwipe(direction, Mathf.Sign(current));
            }
        }
        else if (touch.state == TouchPhase.Canceled)
        {
            Clear();
        }
    }

    public void OnDisable()
    {
        Clear();
    }

    void Clear()
    {
        tracking = false;
        pixels = 0.0f;
    }
}
