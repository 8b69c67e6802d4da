/*
 * Marks one ring as passed. When the player enters while the ring is active, it notifies its
 * parent once through LocalBroadCastReceiver and turns green.
 */
using UnityEngine;

public class Rings : MonoBehaviour
{
	private bool broadCast;
	private Material materialColor;

	private bool active;

	void Awake ()
	{
		materialColor = GetComponent<Renderer> ().material;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player" && !broadCast && active) {
			LocalBroadCastSender ();

			materialColor.color = Color.green;
			broadCast = true;
		}
	}

	void LocalBroadCastSender ()
	{

		transform.parent.BroadcastMessage ("LocalBroadCastReceiver");
	}

	public void setActive (bool set)
	{
		active = set;
	}

}
