using UnityEngine;

/// <summary>
/// The outcome sent to GameManager.GlobalBroadCastReceiver; information is the object whose particles
/// play on a loss.
/// </summary>
public struct GameCondition
{
	public GameManager.GameStatus status;
	public GameObject information;
}
