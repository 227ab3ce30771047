using UnityEngine;

/// <summary>
/// The scene's mover on a linked grid: when move input starts toward a side, it steps along that
/// side's link to an available point, firing the left and reached events.
/// </summary>
public class MoveToGridPoint : MonoBehaviour
{
    public static MoveToGridPoint Instance;
    public LinkedGridPoint CurrentGridPoint;
    private Vector2 lastMoveDirection;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        Vector2 moveDirection = InputManager.CurrentMoveDirection;
        // Only the start of a move input steps, so holding a direction moves one point.
        if (this.lastMoveDirection == Vector2.zero && moveDirection != Vector2.zero)
        {
            LinkedGridPoint nextPoint = Mathf.Abs(moveDirection.x) > Mathf.Abs(moveDirection.y)
                ? (moveDirection.x > 0 ? CurrentGridPoint.rightPoint : CurrentGridPoint.leftPoint)
                : (moveDirection.y > 0 ? CurrentGridPoint.topPoint : CurrentGridPoint.botPoint);
            if (nextPoint && nextPoint.isAvailable)
            {
                CurrentGridPoint.OnPointLeftUnityEvent.Invoke();
                transform.position = nextPoint.transform.position;
                CurrentGridPoint = nextPoint;
                CurrentGridPoint.OnPointReachedUnityEvent.Invoke();
            }
        }
        this.lastMoveDirection = moveDirection;
    }
}
