/*
 * Runs the ring course. Its children are rings lit one at a time, and each Rings child calls
 * LocalBroadCastReceiver when the player passes through the lit one. The handler counts cleared
 * rings into the shared score board and the score text, then lights the next ring. After half of
 * totalRings, it asks GameManager for a star rating against Targettime. The pointer-ring methods
 * create a PointerRing child and count the children whose names contain prs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Aeroplane;

public class Ring_Handler : MonoBehaviour
{

	public GameObject pointerRing;
	private int childCount;
	private AudioSource audio;
	public AudioClip pointClips;
	public int Targettime;
	public int totalRings;
	private int localScoreCount;
	private GameObject gameManager;
	private Text score;

	void Awake ()
	{
		score = GameObject.Find ("Score").GetComponent<Text> ();
		gameManager = GameObject.Find ("GameManager");
		audio = GetComponent<AudioSource> ();
		// Lights child 0 at the start, because localScoreCount begins at 0 and the child order is
		// the course order.
		transform.GetChild (localScoreCount).GetComponent<Animation> ().Play ("Ring Animation");
		transform.GetChild (localScoreCount).BroadcastMessage ("setActive", true);
		AeroplaneController.scoreBoard.localScore = localScoreCount;
		AeroplaneController.scoreBoard.totalScore = totalRings;
		AeroplaneController.scoreBoard.message = string.Empty;
		// Format index 2, the message, is placed last so that status text sits below velocity and
		// altitude.
		score.text = string.Format ("Rings Cleared:{0}/{1}\nVelocity:{3}\nAltitude:{4}\n{2}", AeroplaneController.scoreBoard.localScore, AeroplaneController.scoreBoard.totalScore, AeroplaneController.scoreBoard.message, AeroplaneController.scoreBoard.velocity, AeroplaneController.scoreBoard.altitude);
	}

	public void LocalBroadCastReceiver ()
	{
		audio.PlayOneShot (pointClips);
		localScoreCount++;
		AeroplaneController.scoreBoard.localScore = localScoreCount;
		score.text = string.Format ("Rings Cleared:{0}/{1}\nVelocity:{3}\nAltitude:{4}\n{2}", AeroplaneController.scoreBoard.localScore, AeroplaneController.scoreBoard.totalScore, AeroplaneController.scoreBoard.message, AeroplaneController.scoreBoard.velocity, AeroplaneController.scoreBoard.altitude);

		// Half the rings ends the course, e.g. 5 of 10, or 3 of 7 after integer division; no
		// further ring is lit.
		if (localScoreCount >= totalRings / 2) {
			//rating
			gameManager.BroadcastMessage ("StarsRating", Targettime);
			AeroplaneController.scoreBoard.message = "<color=#0000ffff>Ready to land.</color>";
			score.text = string.Format ("Rings Cleared:{0}/{1}\nVelocity:{3}\nAltitude:{4}\n{2}", AeroplaneController.scoreBoard.localScore, AeroplaneController.scoreBoard.totalScore, AeroplaneController.scoreBoard.message, AeroplaneController.scoreBoard.velocity, AeroplaneController.scoreBoard.altitude);
		} else {
			// Turns off the ring just cleared and lights the next one. For example, after the
			// second ring, child 1 goes off and child 2 comes on.
			transform.GetChild (localScoreCount - 1).BroadcastMessage ("setActive", false);
			transform.GetChild (localScoreCount).GetComponent<Animation> ().Play ("Ring Animation");
			transform.GetChild (localScoreCount).BroadcastMessage ("setActive", true);
		}
	}

	public void e_genratePointerRing ()
	{
		GameObject prs_Instance = Instantiate (pointerRing, Vector3.zero, Quaternion.identity) as GameObject;
		prs_Instance.gameObject.name = "PointerRing";
		prs_Instance.transform.parent = gameObject.transform;

	}

	public int sg_childCount {
		get{ return e_getChildCount (); }
	}

	/// <summary>
	/// Counts only children whose name contains prs, such as the rings MainPointerRing parents
	/// under this object.
	/// </summary>
	int e_getChildCount ()
	{
		int i = 0;
		for (int j = 0; j < transform.childCount; j++) {
			if (transform.GetChild (j).name.Contains ("prs")) {
				i++;
			}
		}
		return i;
	}

}
