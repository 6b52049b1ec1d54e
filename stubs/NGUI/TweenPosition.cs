// Stand-in for the NGUI plug-in's TweenPosition (plug-in not available here): tweens the local position from `from` to `to`.
using UnityEngine;

/// <summary>
/// Moves the object's localPosition between from (factor 0) and to (factor 1).
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
