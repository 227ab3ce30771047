using UnityEngine;

/// <summary>
/// Turns the device's input into the game's: touch (mouse) presses and releases, the pointer in
/// world space, and move input with its double tap and release.
/// </summary>
public class InputManager : MonoBehaviour
{
    public delegate void InputEvent();
    public static event InputEvent OnInitialHit, OnLastHitRelease, OnMoveDoubleTap, OnMoveRelease;

    public static Vector2 CurrentTouchPositionWorldSpace { get; private set; }
    public static Vector2 CurrentMoveDirection { get; private set; }

    [Tooltip("Move input that starts again within this many seconds of its last start is a double tap")]
    [SerializeField] private float doubleTapTime = 0.3f;
    private float lastMoveStartTime = float.NegativeInfinity;

    private void Update()
    {
        // The position is updated before the press events, so their handlers see where the touch is.
        CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && OnInitialHit != null)
        {
            OnInitialHit();
        }
        if (Input.GetMouseButtonUp(0) && OnLastHitRelease != null)
        {
            OnLastHitRelease();
        }

        Vector2 previousDirection = CurrentMoveDirection;
        CurrentMoveDirection = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        if (previousDirection == Vector2.zero && CurrentMoveDirection != Vector2.zero)
        {
            if (Time.time - this.lastMoveStartTime <= this.doubleTapTime && OnMoveDoubleTap != null)
            {
                OnMoveDoubleTap();
            }
            this.lastMoveStartTime = Time.time;
        }
        else if (previousDirection != Vector2.zero && CurrentMoveDirection == Vector2.zero && OnMoveRelease != null)
        {
            OnMoveRelease();
        }
    }
}
