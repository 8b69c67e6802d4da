/*
 * Runs one gameplay session. On load it spawns the prefab for the stored Level, and then each
 * frame writes the whole seconds since load into the Time label. Ring_Handler sends StarsRating
 * once enough rings are cleared; that grades the time and enables landing in GameStatus.
 * GameStatus or Player_Dest then report a win or loss through GlobalBroadCastReceiver, which shows
 * the result panel, stores progress and switches to the destruction camera that SetCamera supplied
 * earlier. The remaining handlers pause, resume or load scenes, and they restore the time scale
 * and the audio pause from the stored Volume setting.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

	public enum GameStatus
	{
		Win,
		Lose
	}
	;
	private AudioSource audio;
	public AudioClip[] clips;
	private int localTime;
	private Text timeText;
	public AudioClip[] interfaceSounds;
	/// <summary>
	/// Star count from 0 to 3, set by StarsRating and used as the index into stars when the victory
	/// panel is shown.
	/// </summary>
	private int rating;
	private bool readyToLand;
	/// <summary>
	/// Set by the first win or loss report. Any later report plays no sound and shows no panel, but
	/// it still runs the destroy and camera steps below.
	/// </summary>
	private bool decision;
	private GameObject DestructionCamera;
	public Texture[] stars;
	private GameObject userInterface;
	public GameObject[] levels;
	public GameObject loading;
	public GameObject inhouse;
	public GameObject next;
	public GameObject rest;

	void Awake ()
	{
		GoogleAnalytics.instance.LogScreen (Application.loadedLevelName);
		userInterface = GameObject.Find ("Userinterface");
		audio = GetComponent<AudioSource> ();
		timeText = GameObject.Find ("Time").GetComponent<Text> ();
		timeText.text = "Time :" + localTime.ToString ("D2");
		Instantiate_Level ();
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}

	public void GlobalBroadCastReceiver (GameCondition condition)
	{

		if (condition.status == GameStatus.Win && !decision) {
			audio.PlayOneShot (clips [0]);
			UserInterfaceHandler (true);
			// Unlock rises to Level+1 only when the current level is the highest unlocked one. For
			// example, with Unlock 3, winning level 2 keeps 3 and winning level 3 stores 4.
			PlayerPrefs.SetInt ("Unlock", (PlayerPrefs.GetInt ("Unlock", 1) <= PlayerPrefs.GetInt ("Level", 1)) ? (PlayerPrefs.GetInt ("Level", 1) + 1) : PlayerPrefs.GetInt ("Unlock", 1));
			print ("Victory");
		}
		if (condition.status == GameStatus.Lose && !decision) {
			UserInterfaceHandler (false);
			audio.PlayOneShot (clips [1]);
			print ("lose");
		}
		decision = true;
		Destroy (GameObject.Find ("Player"));
		Destroy (GameObject.Find ("Cameras"));
		// DestructionCamera must already have been supplied through SetCamera, which Player_Dest
		// does in its Awake.
		DestructionCamera.SetActive (true);
		if (condition.status == GameStatus.Lose) {
			condition.information.GetComponentInChildren<ParticleSystem> ().Play (true);
		}
	}

	public void StarsRating (int targetTime)
	{
		// Grades by seconds over the target. For example, with a target of 60, a time of 68 is
		// within 10 and earns 2 stars, 75 earns 1 and 81 earns 0.
		if (localTime <= targetTime) {
			rating = 3;
		} else if (Mathf.Abs (localTime - targetTime) <= 10) {
			rating = 2;
		} else if (Mathf.Abs (localTime - targetTime) <= 20) {
			rating = 1;
		} else {
			rating = 0;
		}
		readyToLand = true;
		// Until this message arrives, the GameStatus trigger ignores the player, so landing cannot
		// count as a win.
		GameObject.Find ("GameStatus").BroadcastMessage ("BordCastReceiver", true);
		print (rating);
	}

	void Update ()
	{
		ProcessTime ();
	}

	void ProcessTime ()
	{
		// Truncates to whole seconds. timeSinceLevelLoad follows the time scale, so the count
		// stops while the game is paused.
		localTime = (int)Time.timeSinceLevelLoad;
		timeText.text = "Time : " + localTime.ToString ("D2");
	}

	public void SetCamera (GameObject localCamera)
	{
		DestructionCamera = localCamera;
	}

	void Instantiate_Level ()
	{
		// Level is 1-based and levels is 0-based, so level 1 spawns levels[0].
		Instantiate (levels [PlayerPrefs.GetInt ("Level", 1) - 1], Vector3.zero, Quaternion.identity);
	}

	public void OnPause (GameObject dialogs)
	{
		inhouse.SetActive (true);
		AudioListener.pause = true;
		// A zero time scale freezes physics and the clock until OnResume or a scene load sets it
		// back to 1.
		Time.timeScale = 0.0f;
		dialogs.SetActive (true);
		dialogs.transform.GetChild (0).gameObject.SetActive (true);
	}

	public void OnResume (GameObject dialogs)
	{
		inhouse.SetActive (false);
		// Audio stays paused when the stored Volume is 0, matching the main menu's sound toggle.
		AudioListener.pause = PlayerPrefs.GetInt ("Volume", 1) == 0;
		dialogs.transform.GetChild (0).gameObject.SetActive (false);
		dialogs.SetActive (false);
		Time.timeScale = 1.0f;
	}

	public void OnMainMenu ()
	{
		inhouse.SetActive (false);
		Time.timeScale = 1.0f;
		Application.LoadLevel ("Main Menu");
	}

	public void OnLevelSelection ()
	{
		inhouse.SetActive (false);
		Time.timeScale = 1.0f;
		Application.LoadLevel ("Level Selection");
	}

	public void OnRestart ()
	{	

		rest.SetActive (false);
		loading.SetActive (true);
		inhouse.SetActive (false);
		AudioListener.pause = PlayerPrefs.GetInt ("Volume", 1) == 0;
		Time.timeScale = 1.0f;
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel ("GamePlay");
		AdsHandler.Instance.LoadAd ();
	}

	void UserInterfaceHandler (bool status)
	{
		inhouse.SetActive (true);
		// Hides every UI child and then shows only the last one as the result panel. In that
		// panel, child 2 is the victory view and child 1 is the defeat view.
		for (int i = 0; i < userInterface.transform.childCount; i++) {
			userInterface.transform.GetChild (i).gameObject.SetActive (false);
		}
		userInterface.transform.GetChild (userInterface.transform.childCount - 1).gameObject.SetActive (true);
		if (status) {
			GameObject victory = userInterface.transform.GetChild (userInterface.transform.childCount - 1).gameObject.transform.GetChild (2).gameObject;
			victory.SetActive (true);
			victory.transform.GetChild (2).GetComponent<RawImage> ().texture = stars [rating];
			// Next is hidden on level 10, so OnNext is not offered there.
			GameObject.Find ("Next").SetActive (PlayerPrefs.GetInt ("Level", 1) != 10);
		} else {
			userInterface.transform.GetChild (userInterface.transform.childCount - 1).gameObject.transform.GetChild (1).gameObject.SetActive (true);
		}

	}

	public void OnReload ()
	{
		inhouse.SetActive (false);
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel ("GamePlay");
		AdsHandler.Instance.LoadAd ();
	}

	public void OnDeviceAngleReset (TiltInput tiltInput)
	{
		// Takes the angle of the device's -y and z acceleration and stores it as the centre
		// offset, so the current hold becomes neutral. For example, y -1 and z 0 give 0 degrees,
		// and y 0 and z -1 give 90.
		float x = -Input.acceleration.y;
		float z = Input.acceleration.z;
		float angle = Mathf.Abs (Mathf.Atan2 (z, x) * Mathf.Rad2Deg);

		tiltInput.centreAngleOffset = angle;
	}

	public void OnNext ()
	{
		GoogleAnalytics.instance.LogScreen ("Game Over");
		next.SetActive (false);
		loading.SetActive (true);
		inhouse.SetActive (false);
		// Level advances before the reload so that Instantiate_Level spawns the next prefab.
		PlayerPrefs.SetInt ("Level", (PlayerPrefs.GetInt ("Level", 1) + 1));
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel ("GamePlay");
		AdsHandler.Instance.LoadAd ();
	}
}
