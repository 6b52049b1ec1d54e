// Stand-in for the FingerGestures touch-input plug-in (plug-in not available here): swipe direction and the drag events, fed by the host.
using UnityEngine;

/// <summary>
/// Gesture input. There is no touch screen here: the host feeds a drag with FeedDrag.
/// </summary>
public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down,
		None
	}

	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);

	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;

	/// <summary>
	/// The axis the direction lies along, when it beats the other axis by at least `tolerance`;
	/// otherwise None. Screen y grows upward, so +y is Up.
	/// </summary>
	public static SwipeDirection GetSwipeDirection(Vector2 dir, float tolerance)
	{
		float ax = Mathf.Abs(dir.x);
		float ay = Mathf.Abs(dir.y);

		if (ax > ay && ax - ay >= tolerance)
		{
			return dir.x > 0f ? SwipeDirection.Right : SwipeDirection.Left;
		}
		if (ay > ax && ay - ax >= tolerance)
		{
			return dir.y > 0f ? SwipeDirection.Up : SwipeDirection.Down;
		}
		return SwipeDirection.None;
	}

	/// <summary>
	/// Host call: one finger drag at fingerPos (screen pixels) moved by delta, then lifted.
	/// Raises OnDragMove and then OnDragEnd. Handlers of destroyed objects (e.g. left by
	/// Host.Reset, which drops objects without OnDisable) are dropped instead of called.
	/// </summary>
	public static void FeedDrag(Vector2 fingerPos, Vector2 delta)
	{
		if (OnDragMove != null)
		{
			foreach (DragMoveEventHandler handler in OnDragMove.GetInvocationList())
			{
				if (IsDestroyed(handler))
				{
					OnDragMove -= handler;
					continue;
				}
				handler(fingerPos, delta);
			}
		}
		if (OnDragEnd != null)
		{
			foreach (DragEndEventHandler handler in OnDragEnd.GetInvocationList())
			{
				if (IsDestroyed(handler))
				{
					OnDragEnd -= handler;
					continue;
				}
				handler(fingerPos);
			}
		}
	}

	static bool IsDestroyed(System.Delegate handler)
	{
		Object target = handler.Target as Object;
		return (object)target != null && target == null;
	}
}
