/*
 * Handles the plane crash. On load it textures the airliner by level, collects the chosen
 * aeroplane's parts, and hands the destruction camera to GameManager before hiding it. The first
 * collision, or the first trigger entry into Water, plays the crash sound, detaches the plane,
 * starts a camera shake and breaks the parts apart under physics. Half a second later, the first
 * part is placed in front of the destruction camera and a loss is reported to GameManager with
 * that part.
 */
using UnityEngine;

public class Player_Dest : MonoBehaviour
{

	private AudioSource audio;
	public AudioClip[] clips;
	private GameObject cameraPivot;
	public float shake;
	private float shakeCamera;
	private GameObject aeroplane;
	private GameObject[] planeParts;
	private bool GameOver;
	private GameObject DestructionCamera;
	private Renderer commercialAirliner;
	public Texture[] planes;
	public float ammountofShake = 0.7f;
	public float shakeDecrease = 1.0f;

	void Awake ()
	{
		commercialAirliner = GameObject.Find ("CommercialAirliner").GetComponent<Renderer> ();
		// Level modulo 3 picks one of three textures. For example, level 4 uses planes[1], so
		// planes needs at least three entries.
		commercialAirliner.material.mainTexture = planes [PlayerPrefs.GetInt ("Level", 1) % 3];
		audio = GetComponent<AudioSource> ();
		cameraPivot = Camera.main.gameObject.transform.parent.gameObject;
		aeroplane = GameObject.Find ("Aeroplane " + PlayerPrefs.GetString ("Aeroplane", "1"));
		planeParts = new GameObject[aeroplane.transform.childCount];
		DestructionCamera = GameObject.Find ("Destruction Camera");
		GameObject.Find ("GameManager").BroadcastMessage ("SetCamera", DestructionCamera);
		// The camera is hidden only after the broadcast, because Find cannot locate an inactive
		// object. GameManager keeps the reference so it can reactivate the camera later.
		DestructionCamera.SetActive (false);

		for (int i = 0; i < aeroplane.transform.childCount; i++) {
			planeParts [i] = aeroplane.transform.GetChild (i).gameObject;
		}
	}

	void Update ()
	{
		// The shake lasts shake divided by shakeDecrease seconds. For example, values of 2 and 1
		// give two seconds of random offsets.
		if (shakeCamera > 0) {
			cameraPivot.transform.localPosition = Random.insideUnitSphere * ammountofShake;
			shakeCamera -= Time.deltaTime * shakeDecrease;
		}
	}

	void OnCollisionStay (Collision other)
	{
		// GameOver ensures that only the first hit explodes the plane.
		if (!GameOver) {
			audio.PlayOneShot (clips [0]);
			aeroplane.gameObject.transform.parent = null;
			shakeCamera = shake;
			Explode ();
			GameOver = true;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (!GameOver && other.gameObject.name == "Water") {
			audio.PlayOneShot (clips [0]);
			aeroplane.gameObject.transform.parent = null;
			shakeCamera = shake;
			Explode ();
			GameOver = true;
		}
	}

	void Explode ()
	{
		// Part 0 stays whole and carries the fire effect that GameManager later replays. The other
		// parts are pushed apart by the explosion force.
		planeParts [0].GetComponentInChildren<ParticleSystem> ().Play (true);
		planeParts [0].AddComponent<Rigidbody> ();
		planeParts [0].AddComponent<BoxCollider> ();
		for (int i = 1; i < planeParts.Length; i++) {
			Rigidbody partBody = planeParts [i].AddComponent<Rigidbody> ();
			planeParts [i].AddComponent<BoxCollider> ();
			partBody.AddExplosionForce (0.3f, planeParts [i].transform.position, 0.4f);
			
		}
		Invoke ("ActivateDestructionCamera", 0.5f);
	}

	public void ActivateDestructionCamera ()
	{
		// Part 0 is parented to the camera and made kinematic so it stays fixed in view at this
		// offset.
		planeParts [0].transform.parent = DestructionCamera.transform;
		planeParts [0].transform.localPosition = new Vector3 (0, -2.5f, 9.5f);
		planeParts [0].transform.eulerAngles = Vector3.zero;
		planeParts [0].GetComponent<Rigidbody> ().isKinematic = true;
		GameCondition condition;
		condition.status = GameManager.GameStatus.Lose;
		condition.information = planeParts [0].gameObject;
				
		GameObject.Find ("GameManager").BroadcastMessage ("GlobalBroadCastReceiver", condition);
	}
}
