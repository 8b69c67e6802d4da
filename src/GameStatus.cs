/*
 * Acts as the landing goal. Its trigger reports a win to GameManager when the player enters, but
 * only after StarsRating has enabled it through BordCastReceiver.
 */
using UnityEngine;

public class GameStatus : MonoBehaviour
{

	private bool LandingStatus;
	private GameObject gameManager;

	void Awake ()
	{
		gameManager = GameObject.Find ("GameManager");
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player" && LandingStatus) {
			GameCondition condition;

			condition.status = GameManager.GameStatus.Win;
			condition.information = null;

			gameManager.BroadcastMessage ("GlobalBroadCastReceiver", condition);
		}

	}

	public void BordCastReceiver (bool status)
	{
		LandingStatus = status;
	}

}
