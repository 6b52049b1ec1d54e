// Stand-in for the NGUI plug-in's UITweener (plug-in not available here): a tween that runs its factor over time and reports its end.
using UnityEngine;

/// <summary>
/// Runs a factor from 0 to 1 (forward) or 1 to 0 over `duration` seconds while enabled, and
/// hands it to OnUpdate each frame. At the end it disables itself and sends callWhenFinished
/// to eventReceiver.
/// </summary>
public class UITweener : MonoBehaviour
{
	public float duration = 0.5f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	bool mForward = true;

	/// <summary>Where the tween is: 0 = start, 1 = end.</summary>
	public float factor
	{
		get { return mFactor; }
	}

	/// <summary>
	/// Runs the tween toward 1 (forward) or toward 0 from where it is now.
	/// </summary>
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	/// <summary>
	/// Reverses the direction (forward when at the start) and runs.
	/// </summary>
	public void Toggle()
	{
		mForward = mFactor > 0f ? !mForward : true;
		enabled = true;
	}

	/// <summary>
	/// Puts the tween back at the start of its current direction and applies that value.
	/// </summary>
	public void Reset()
	{
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += mForward ? step : -step;

		// Snap to the end when float steps land a hair short of it.
		if (mFactor > 0.9999f)
		{
			mFactor = 1f;
		}
		else if (mFactor < 0.0001f)
		{
			mFactor = 0f;
		}

		OnUpdate(mFactor);

		if ((mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f))
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Applies the tween at the given factor; the plain tweener changes nothing.
	/// </summary>
	protected virtual void OnUpdate(float factor)
	{
	}
}
