/*
 * Drives the main menu and the level selection screen. On load it applies the stored Volume,
 * enables level buttons up to the stored Unlock, and resets the selected Level to 1. Child 0 of
 * each level button, found by its level-number name, is a selection marker: every change hides the
 * old Level's marker before showing the new one. OnPlay and OnBack run one camera animation
 * forwards or backwards between the two screens. Help pages are children of the help dialog,
 * stepped by helpIndex from 0 to 4, and Next and Previous appear only where another page exists.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour
{

	private AudioSource interfaceAudio;
	private AudioSource cameraAudio;
	private Animation animationMajor;
	public Sprite[] soundSprites;
	private Image soundIcon;
	public AudioClip[] interfaceClips;
	private GameObject buttonContainer;
	/// <summary>
	/// Current help page. Closing the dialog does not reset it, so help reopens on the last page
	/// viewed.
	/// </summary>
	private int helpIndex;
	public GameObject inhouse;

	private GameObject helpNext;
	private GameObject helpPrevious;

	void Awake ()
	{
		GoogleAnalytics.instance.LogScreen ("Main Menu");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		interfaceAudio = GameObject.Find ("Main Menu Interface").GetComponent<AudioSource> ();
		cameraAudio = GameObject.Find ("Interface Camera").GetComponent<AudioSource> ();
		soundIcon = GameObject.Find ("Sound").GetComponent<Image> ();
		buttonContainer = GameObject.Find ("ButtonContainer");
		SetAudioControl ();
		// Enables the first Unlock buttons in ButtonContainer order; an Unlock past the last
		// level (11 once level 10 is won) enables them all.
		UnlockLevels (PlayerPrefs.GetInt ("Unlock", 1));
		// Hides the marker of the Level left over from gameplay before Level is reset to 1.
		GameObject.Find (PlayerPrefs.GetInt ("Level", 1).ToString ()).transform.GetChild (0).gameObject.SetActive (false);
		PlayerPrefs.SetInt ("Level", 1);
		GameObject.Find (PlayerPrefs.GetInt ("Level", 1).ToString ()).transform.GetChild (0).gameObject.SetActive (true);
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}

	public void OnPlay (Animation camera)
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		cameraAudio.PlayOneShot (interfaceClips [1]);
		// The animation passed on the first call is cached and reused by OnBack, so OnBack depends
		// on OnPlay having run first.
		animationMajor = ((animationMajor == null) ? camera : animationMajor);
		animationMajor ["ToLevelSelection"].speed = 1;
		animationMajor.Play ("ToLevelSelection");
		PlayerPrefs.SetInt ("Level", 1);
		GameObject.Find (PlayerPrefs.GetInt ("Level", 1).ToString ()).transform.GetChild (0).gameObject.SetActive (true);
	}

	public void OnMoreGames ()
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Publisher");
	}

	public void OnSound ()
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		// Toggles Volume between 1 and 0. SetAudioControl uses that value as the sprite index, so
		// soundSprites[0] shows while muted and soundSprites[1] while sound is on.
		PlayerPrefs.SetInt ("Volume", (PlayerPrefs.GetInt ("Volume", 1) == 1) ? 0 : 1);
		SetAudioControl ();
	}

	public void OnBack ()
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		cameraAudio.PlayOneShot (interfaceClips [1]);
		// A negative speed with the time set to the clip's end plays the same clip backwards,
		// which returns the camera to the main menu.
		animationMajor ["ToLevelSelection"].speed = -1;
		animationMajor ["ToLevelSelection"].time = animationMajor ["ToLevelSelection"].length;
		animationMajor.Play ("ToLevelSelection");
		GameObject.Find (PlayerPrefs.GetInt ("Level", 1).ToString ()).transform.GetChild (0).gameObject.SetActive (false);
		PlayerPrefs.SetInt ("Level", 1);
		GameObject.Find (PlayerPrefs.GetInt ("Level", 1).ToString ()).transform.GetChild (0).gameObject.SetActive (true);
	}

	public void OnStartGame (GameObject loading)
	{
		inhouse.SetActive (false);
		loading.SetActive (true);
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel ("Gameplay");
		AdsHandler.Instance.LoadAd ();
	}

	void SetAudioControl ()
	{
		AudioListener.pause = PlayerPrefs.GetInt ("Volume", 1) != 1;
		soundIcon.sprite = soundSprites [PlayerPrefs.GetInt ("Volume", 1)];
	}

	private void UnlockLevels (int Levels)
	{
		for (int i = 0; i < Levels && i < buttonContainer.transform.childCount; i++) {
			buttonContainer.transform.GetChild (i).GetComponent<Button> ().interactable = true;
		}
	}

	public void OnLevelButtonClick (int level)
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		// The old selection's marker is cleared before Level changes, so only one marker stays
		// visible.
		GameObject.Find (PlayerPrefs.GetInt ("Level", 1).ToString ()).transform.GetChild (0).gameObject.SetActive (false);
		PlayerPrefs.SetInt ("Level", level);
		GameObject.Find (level.ToString ()).transform.GetChild (0).gameObject.SetActive (true);
	}

	public void OnHelp (GameObject Dialog)
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		cameraAudio.PlayOneShot (interfaceClips [1]);
		Dialog.SetActive (true);
		Dialog.transform.GetChild (helpIndex).gameObject.SetActive (true);
		// Previous is looked up by name once while it is still active and then cached, because
		// Find cannot locate an object after it has been hidden.
		helpPrevious = ((helpPrevious == null) ? GameObject.Find ("Previous") : helpPrevious);
		helpPrevious.SetActive (helpIndex != 0);
	}

	public void OnHelpNext (GameObject nextButton)
	{
		helpNext = ((helpNext == null) ? nextButton : helpNext);
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		GameObject.Find ("Help-Background").transform.GetChild (helpIndex).gameObject.SetActive (false);
		helpIndex++;
		GameObject.Find ("Help-Background").transform.GetChild (helpIndex).gameObject.SetActive (true);
		// Next hides on the fifth page, index 4, so this handler never moves helpIndex past 4.
		nextButton.SetActive (helpIndex < 4);
		helpPrevious = ((helpPrevious == null) ? GameObject.Find ("Previous") : helpPrevious);
		helpPrevious.SetActive (helpIndex != 0);

	}

	public void OnHelpPrevious (GameObject previousButton)
	{
		helpPrevious = ((helpPrevious == null) ? previousButton : helpPrevious);
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		GameObject.Find ("Help-Background").transform.GetChild (helpIndex).gameObject.SetActive (false);
		helpIndex--;
		GameObject.Find ("Help-Background").transform.GetChild (helpIndex).gameObject.SetActive (true);
		previousButton.SetActive (helpIndex != 0);
		// helpNext is set only by OnHelpNext, and Previous is only shown after Next has been pressed
		// at least once.
		helpNext.SetActive (helpIndex != 4);
	}

	public void OnExitHelp (GameObject helpDialog)
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		cameraAudio.PlayOneShot (interfaceClips [1]);
		helpDialog.SetActive (false);
	}

	public void OnHowtoPlay ()
	{
		interfaceAudio.PlayOneShot (interfaceClips [0]);
		// Plays the bundled tutorial movie full screen on a black background with its controls
		// hidden.
		Handheld.PlayFullScreenMovie ("Toutorial.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
	}
}
