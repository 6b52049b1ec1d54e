using UnityEngine;

/// <summary>
/// Runs a State machine on a MonoBehaviour: UpdateState switches states and Update runs the
/// current state's Update each frame. Subclasses with an Update of their own must override Update
/// and call base.Update().
/// </summary>
public class StateImplementor : MonoBehaviour
{
	public State currentState;

	/// <summary>
	/// Ends the current state (its OnStateEnded answer does not stop the switch), makes newState
	/// current and begins it. Switching to the state that is already current runs both calls too.
	/// </summary>
	public void UpdateState(State newState)
	{
		if(currentState != null && currentState.OnStateEnded != null)
		{
			currentState.OnStateEnded(newState);
		}
		currentState = newState;
		if(currentState != null && currentState.OnStateBegin != null)
		{
			currentState.OnStateBegin();
		}
	}

	protected virtual void Update()
	{
		if(currentState != null && currentState.Update != null)
		{
			currentState.Update();
		}
	}
}
