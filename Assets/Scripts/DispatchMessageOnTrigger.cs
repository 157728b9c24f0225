using UnityEngine;

/// <summary>
/// Dispatches all its actions, passing the collider that entered this object's trigger as the
/// message parameter (e.g. to GamePlayController.triggerEntered or TouchSymbol.EnterHoldCol).
/// </summary>
public class DispatchMessageOnTrigger : MessageDispatcher
{
	void OnTriggerEnter(Collider other)
	{
		dispatchMessage((object)other);
	}
}
