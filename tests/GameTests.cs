using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Console.Out is restored after the commands. Run catches command errors itself, so their
	/// "Error:" lines end up in the returned text.
	/// </summary>
	static string Play (params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		foreach (string command in commands) {
			Program.Run (command);
		}
		Console.SetOut (console);
		return output.ToString ();
	}

	static void Begin (int unlock = 1, int volume = 1)
	{
		PlayerPrefs.SetInt ("Unlock", unlock);
		PlayerPrefs.SetInt ("Volume", volume);
		PlayerPrefs.SetInt ("Level", 1);
		// Pausing sets the time scale to 0, as the pause test checks, so it is put back before the
		// menu reloads.
		Time.timeScale = 1;
		Program.Start ();
	}

	static void StartLevel (int level, int unlock = 10, int volume = 1)
	{
		Begin (unlock, volume);
		// The default unlock of 10 leaves every level button interactable, so "level N" is never
		// refused.
		Play ("play", "level " + level, "start");
	}

	static T Get<T> (string name)
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	static bool Highlighted (int level)
	{
		// Child 0 of each level button is its Highlight, as MainMenuScene builds it.
		return GameObject.Find (level.ToString ()).transform.GetChild (0).gameObject.activeSelf;
	}

	static string LastLine (string output)
	{
		// Trim drops the trailing newline, so the last printed line is returned rather than an
		// empty string.
		return output.Trim ().Split ('\n').Last ();
	}

	[Fact]
	public void MenuStartUnlocksSavedLevelsAndSetsSound ()
	{
		Begin (3, 0);
		Assert.True (Get<Button> ("3").interactable);
		Assert.False (Get<Button> ("4").interactable);
		Assert.True (Highlighted (1));
		Assert.Equal ("Sound Off", Get<Image> ("Sound").sprite.name);
		Assert.True (AudioListener.pause);
	}

	[Fact]
	public void SoundToggles ()
	{
		Begin ();
		Play ("sound");
		Assert.Equal (0, PlayerPrefs.GetInt ("Volume", 1));
		Assert.True (AudioListener.pause);
		Play ("sound");
		Assert.Equal ("Sound On", Get<Image> ("Sound").sprite.name);
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void LevelSelectionMovesTheHighlightAndBackReturnsToOne ()
	{
		Begin (3);
		Animation camera = Get<Animation> ("Interface Camera");
		// With 3 levels unlocked, button 4 is locked, so the highlight stays on 3.
		Play ("play", "level 3", "level 4");
		Assert.Equal (("ToLevelSelection", 1f), (camera.clip, camera ["ToLevelSelection"].speed));
		Assert.True (Highlighted (3));
		Assert.False (Highlighted (1));
		Assert.Equal (3, PlayerPrefs.GetInt ("Level", 1));
		Play ("back");
		Assert.Equal ((-1f, 1f), (camera ["ToLevelSelection"].speed, camera ["ToLevelSelection"].time));
		Assert.False (Highlighted (3));
		Assert.True (Highlighted (1));
	}

	[Fact]
	public void StartSpawnsTheChosenLevel ()
	{
		StartLevel (2, 2);
		// The builders match names ignoring case, and loadedLevelName keeps whatever spelling the
		// load call used, here "Gameplay".
		Assert.Equal ("Gameplay", Application.loadedLevelName);
		Assert.Equal ("Level 2", GameObject.Find ("GameStatus").transform.parent.name);
	}

	[Fact]
	public void HelpPagesStepAndShowTheirButtons ()
	{
		Begin ();
		Play ("help");
		Transform help = GameObject.Find ("Help-Background").transform;
		Assert.True (help.GetChild (0).gameObject.activeSelf);
		Assert.False (help.GetChild (5).gameObject.activeSelf);
		Play ("help next", "help next", "help next", "help next");
		Assert.Equal ((false, true, true, false), (help.GetChild (3).gameObject.activeSelf, help.GetChild (4).gameObject.activeSelf, help.GetChild (5).gameObject.activeSelf, help.GetChild (6).gameObject.activeSelf));
		Play ("help previous");
		Assert.Equal ((true, false, true), (help.GetChild (3).gameObject.activeSelf, help.GetChild (4).gameObject.activeSelf, help.GetChild (6).gameObject.activeSelf));
		Play ("help exit");
		Assert.False (help.gameObject.activeSelf);
	}

	[Fact]
	public void HowToPlayAndMoreGamesAskForTheMovieAndTheAddress ()
	{
		Begin ();
		string output = Play ("how to play", "more games");
		Assert.Contains ("Movie: Toutorial.mp4", output);
		Assert.Contains ("Open URL: https://play.google.com/store/apps/developer?id=Example+Publisher", output);
	}

	[Fact]
	public void GameplayCountsWholeSecondsAndSkinsThePlaneByLevel ()
	{
		StartLevel (3);
		// 1.875 seconds is 15 steps of 0.125 and still shows 01; one more step reaches 2.0 and
		// shows 02.
		Play ("wait 1.875");
		Assert.Equal ("Time : 01", Get<Text> ("Time").text);
		Play ("wait 0.125");
		Assert.Equal ("Time : 02", Get<Text> ("Time").text);
		Assert.Equal ("Skin 0", Get<Renderer> ("CommercialAirliner").material.mainTexture.name);
	}

	[Fact]
	public void RingCourseCountsEachRingOnceLightsTheNextAndAsksForTheRating ()
	{
		StartLevel (1);
		// Touching ring 2 first does not count, and touching ring 1 twice counts once.
		Play ("ring 2");
		Assert.StartsWith ("Rings Cleared:0/4", Get<Text> ("Score").text);
		Play ("ring 1", "ring 1");
		Assert.StartsWith ("Rings Cleared:1/4", Get<Text> ("Score").text);
		Assert.Equal (new Color (0, 1, 0), Get<Renderer> ("prs_1").material.color);
		Assert.Equal (new Color (1, 1, 1), Get<Renderer> ("prs_2").material.color);
		Assert.Equal ("Ring Animation", Get<Animation> ("prs_2").clip);
		// The rating is the last printed line, here after two of the four rings of level 1.
		Assert.Equal ("3", LastLine (Play ("ring 2", "ring 2")));
		Assert.StartsWith ("Rings Cleared:2/4", Get<Text> ("Score").text);
		Assert.EndsWith ("Ready to land.</color>", Get<Text> ("Score").text);
		Assert.Null (Get<Animation> ("prs_3").clip);
	}

	[Fact]
	public void StarRatingFallsAtItsBounds ()
	{
		Func<int, string> rating = seconds => {
			StartLevel (2);
			return LastLine (Play ("wait " + seconds, "ring 1", "ring 2"));
		};
		// Level 2's target time is 20 + 10 × 2 = 40 seconds. The waits therefore sit at the
		// target, 10 and 20 seconds past it, and one second beyond that.
		Assert.Equal (("3", "2", "1", "0"), (rating (40), rating (50), rating (60), rating (61)));
	}

	[Fact]
	public void LandingWinsOnlyAfterTheRating ()
	{
		StartLevel (1, 3);
		// Landing before the rating leaves the player in place.
		Play ("land");
		Assert.NotNull (GameObject.Find ("Player"));
		Play ("ring 1", "ring 2", "land");
		Assert.NotNull (GameObject.Find ("Victory"));
		Assert.Equal ("3 Stars", Get<RawImage> ("Stars").texture.name);
		Assert.NotNull (GameObject.Find ("Next"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Unlock", 1));
		StartLevel (10, 10);
		Play ("ring 1", "ring 2", "ring 3", "ring 4", "ring 5", "ring 6", "land");
		// Completing level 10 raises Unlock to 11, and no Next button is shown after the last
		// level.
		Assert.Equal (11, PlayerPrefs.GetInt ("Unlock", 1));
		Assert.Null (GameObject.Find ("Next"));
		Play ("main menu");
		Assert.True (Get<Button> ("10").interactable);
		Assert.Equal ((true, 1), (Highlighted (1), PlayerPrefs.GetInt ("Level", 1)));
	}

	[Fact]
	public void CrashAndWaterShowDefeatAfterHalfASecond ()
	{
		StartLevel (1);
		// 0.375 seconds after the crash is one step short of half a second; the next step reaches
		// it.
		Play ("ring 1", "crash", "wait 0.375");
		Assert.Null (GameObject.Find ("Defeat"));
		Play ("wait 0.125");
		Assert.NotNull (GameObject.Find ("Defeat"));
		Assert.Null (GameObject.Find ("Player"));
		GameObject body = GameObject.Find ("CommercialAirliner");
		Assert.Equal ("Destruction Camera", body.transform.parent.name);
		Assert.True (body.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (body.GetComponentInChildren<ParticleSystem> ().isPlaying);
		StartLevel (1);
		Play ("water", "wait 0.5");
		Assert.NotNull (GameObject.Find ("Defeat"));
	}

	[Fact]
	public void PauseStopsTheClockAndResumeKeepsMutedGamesMuted ()
	{
		// Volume 0 starts the game muted, and resuming must keep it muted.
		StartLevel (1, 10, 0);
		Play ("wait 1", "pause", "wait 2");
		Assert.Equal ((0f, "Time : 01"), (Time.timeScale, Get<Text> ("Time").text));
		Assert.NotNull (GameObject.Find ("Pause Dialog"));
		Play ("resume", "wait 1");
		Assert.Equal ("Time : 02", Get<Text> ("Time").text);
		Assert.True (AudioListener.pause);
	}

	[Fact]
	public void LeavingLoadsTheSceneWithTheClockFromZero ()
	{
		StartLevel (1);
		Play ("pause", "main menu");
		Assert.Equal (("Main Menu", 1f), (Application.loadedLevelName, Time.timeScale));
		Play ("start", "pause", "level selection");
		Assert.Equal (("Level Selection", 1f), (Application.loadedLevelName, Time.timeScale));
		// Restart reloads the scene, which resets timeSinceLevelLoad, so one second later the
		// clock shows 01 again.
		Play ("start", "wait 3", "pause", "restart", "wait 1");
		Assert.Equal (("GamePlay", 1f, "Time : 01"), (Application.loadedLevelName, Time.timeScale, Get<Text> ("Time").text));
		Play ("wait 3", "crash", "wait 0.5", "reload", "wait 1");
		Assert.Equal ("Time : 01", Get<Text> ("Time").text);
		Play ("ring 1", "ring 2", "land", "next");
		Assert.Equal ("Level 2", GameObject.Find ("GameStatus").transform.parent.name);
		Assert.Equal (2, PlayerPrefs.GetInt ("Level", 1));
	}

	[Fact]
	public void TiltResetCentresOnTheDeviceAngle ()
	{
		StartLevel (1);
		// 0.57735 is about tan 30°, and 30 degrees is the expected offset to three decimals.
		Play ("tilt 0 -1 0.57735", "reset tilt");
		Assert.Equal (30, Get<TiltInput> ("Tilt").centreAngleOffset, 3);
	}

	[Fact]
	public void WaterFramesChangeWithTimeAndWrap ()
	{
		StartLevel (1);
		// Level time reaches 0.125, then 0.375, then 0.75 seconds. The third check expects the
		// frames to have wrapped back to Water 1.
		Play ("wait 0.125");
		Assert.Equal ("Water 1", Get<Projector> ("Water Surface").material.GetTexture ("_ShadowTex").name);
		Play ("wait 0.25");
		Assert.Equal ("Water 2", Get<Projector> ("Water Surface").material.GetTexture ("_ShadowTex").name);
		Play ("wait 0.375");
		Assert.Equal ("Water 1", Get<Projector> ("Water Surface").material.GetTexture ("_ShadowTex").name);
	}

	[Fact]
	public void RingEditorAddsRemovesCountsAndDestroysRings ()
	{
		StartLevel (1);
		// The whole output must equal the count line, so "pointer" and "remove" print nothing
		// here.
		Assert.Equal ("Rings: 4, pointer count: 0", Play ("pointer", "remove", "count").Trim ());
		Play ("resync", "add 1 2 3");
		Assert.Equal ("Level 1", GameObject.Find ("prs_5").transform.parent.name);
		Assert.Equal ("Rings: 3, pointer count: 3", Play ("remove", "remove", "count").Trim ());
		Play ("done");
		Assert.Null (GameObject.Find ("PointerRing"));
	}
}
