/*
 * Covers the menus, story splashes, coin offers and small helper scripts outside the level map.
 * Each test builds only the objects its script reads, registers scene names in Host.BuildOrder
 * where loads go by index, and taps buttons wired to the script's handlers. Outcomes are read from
 * object states, positions, GameManager.Instance, PlayerPrefs, the loaded scene and the lines in
 * Printed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
	PrivacyPolicyScript Privacy ()
	{
		// Privacy sits at index 0 and MainMenu at index 1, so accepting the policy is expected to
		// load index 1.
		Host.BuildOrder.AddRange (new [] { "Privacy", "MainMenu" });
		var privacy = Make ("Privacy").AddComponent<PrivacyPolicyScript> ();
		privacy.Panel = Make ("Panel");
		Host.Step ();
		return privacy;
	}

	[Fact]
	public void PrivacyAcceptStoresConsentAndLoadsTheMenu ()
	{
		var privacy = Privacy ();
		Assert.True (privacy.Panel.activeSelf);
		// The read-more tap is checked only through the open-URL line it prints.
		Host.Tap (Button ("Read more", privacy.gameObject, "readMore"));
		Assert.Contains ("Open URL http://www.studio.example/privacy-policy/", Printed);
		Host.Tap (Button ("Accept", privacy.gameObject, "AcceptPolicy"));
		Host.Step ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Accepted"));
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void PrivacyConsentStoredSkipsTheNotice ()
	{
		PlayerPrefs.SetInt ("Accepted", 1);
		var privacy = Privacy ();
		Assert.False (privacy.Panel.activeSelf);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	MainMenu Menu ()
	{
		// Play is expected to load index 2, which is LevelSelection in this list.
		Host.BuildOrder.AddRange (new [] { "Privacy", "MainMenu", "LevelSelection" });
		var menu = Make ("MainMenu").AddComponent<MainMenu> ();
		// MusicButton sends Soundoff and SoundOffButton sends SoundOn, as the taps below confirm.
		menu.MusicButton = Button ("Sound off", menu.gameObject, "Soundoff");
		menu.SoundOffButton = Button ("Sound on", menu.gameObject, "SoundOn");
		menu.BgSound = Make ("BGMusic");
		menu.BgSound.AddComponent<AudioSource> ();
		menu.ExitMenu = Make ("Exit", active: false);
		Host.Step ();
		return menu;
	}

	[Fact]
	public void MainMenuAppliesMuteAndItsButtonsDoTheirWork ()
	{
		// A saved mute is applied at start: the music is muted, the unmute button shows and the
		// mute button hides. Each tap flips the audio, the isMute flag and which button is
		// visible.
		GameManager.Instance.isMute = true;
		var menu = Menu ();
		var music = menu.BgSound.GetComponent<AudioSource> ();
		// Opening the menu shows a cross-promotion and sets showAd. Leaving with Play hides the
		// cross-promotion again.
		Assert.Contains ("Cross-promotion shown", Printed);
		Assert.True (GameManager.Instance.showAd);
		Assert.True (music.mute && menu.SoundOffButton.activeSelf && !menu.MusicButton.activeSelf);
		Host.Tap (menu.SoundOffButton);
		Assert.False (music.mute || GameManager.Instance.isMute || menu.SoundOffButton.activeSelf);
		Host.Tap (menu.MusicButton);
		Assert.True (music.mute && GameManager.Instance.isMute && !menu.MusicButton.activeSelf);

		Host.Tap (Button ("Rate us", menu.gameObject, "RateUs"));
		Host.Tap (Button ("More fun", menu.gameObject, "MoreFun"));
		Host.Tap (Button ("Page", menu.gameObject, "OpenFB"));
		Host.Tap (Button ("Exit", menu.gameObject, "Exit"));
		Assert.Contains ("Open URL https://example.com/rate-us", Printed);
		Assert.Contains ("Open URL https://example.com/more-fun", Printed);
		Assert.Contains ("Open URL https://www.facebook.com/examplestudio", Printed);
		Assert.Contains ("Quit", Printed);
		Host.Tap (Button ("Play", menu.gameObject, "LevelSelection"));
		Host.Step ();
		Assert.Contains ("Cross-promotion hidden", Printed);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void EscapeOpensThenClosesTheExitPanel ()
	{
		var menu = Menu ();
		// Escape toggles the exit panel: the first press shows it and the second hides it.
		Host.Key (KeyCode.Escape);
		Assert.True (menu.ExitMenu.activeSelf);
		Host.Key (KeyCode.Escape);
		Assert.False (menu.ExitMenu.activeSelf);
	}

	[Fact]
	public void SettingsBarAppliesMuteSlidesItsButtonsAndGoesHome ()
	{
		GameManager.Instance.isMute = true;
		var music = Make ("BGMusic").AddComponent<AudioSource> ();
		var bar = Make ("Settings").AddComponent<SettingScript> ();
		bar.Buttons = Row ("Buttons", 3, active: false);
		// The middle button starts at local x 0, so its slide out to x -1.19 and back to 0 can be
		// read.
		bar.Buttons.transform.GetChild (1).localPosition = new Vector3 (0f, 0f);
		bar.MusicButton = Button ("Sound off", bar.gameObject, "Soundoff");
		bar.SoundOffButton = Button ("Sound on", bar.gameObject, "SoundOn");
		Host.Step ();
		Assert.True (music.mute && bar.SoundOffButton.activeSelf && !bar.MusicButton.activeSelf);

		var settings = Button ("Setting", bar.gameObject, "onSettingClick");
		var extra = bar.Buttons.transform.GetChild (1).gameObject;
		Host.Tap (settings);
		// After 0.6 s the bar is open, with the middle button at x -1.19 and the last at x 1.83.
		Host.Run (0.6f);
		Assert.True (extra.activeSelf);
		Assert.Equal (-1.19f, extra.transform.position.x);
		Assert.Equal (1.83f, bar.Buttons.transform.GetChild (2).position.x);
		Host.Tap (settings);
		// On closing, the middle button reaches x 0 by 0.55 s but stays visible. It hides only
		// after a further 0.1 s.
		Host.Run (0.55f);
		Assert.True (extra.activeSelf);
		Assert.Equal (0f, extra.transform.position.x);
		Host.Run (0.1f);
		Assert.False (extra.activeSelf);

		Host.Tap (bar.SoundOffButton);
		Assert.False (music.mute || GameManager.Instance.isMute);
		Host.Tap (bar.MusicButton);
		Assert.True (music.mute && GameManager.Instance.isMute);
		Host.Tap (Button ("Home", bar.gameObject, "onHomeClick"));
		Host.Step ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsShowOnlyInTheSurgerySelection ()
	{
		var show = Make ("Settings").AddComponent<ShowSetting> ();
		show.Buttons = Make ("Buttons", show.gameObject);
		Object.DontDestroyOnLoad (show);
		// CheckUpScene appears twice. Reached from SurgerySelection it shows the buttons, and
		// reached from SplashStory3 it hides them, so the result depends on the route and not only
		// the scene name.
		foreach (var (scene, shown) in new [] { ("MainMenu", false), ("SurgerySelection", true), ("CheckUpScene", true), ("SplashStory3", false), ("CheckUpScene", false) }) {
			SceneManager.LoadScene (scene);
			Host.Step ();
			Host.Step ();
			Assert.Equal (shown, show.Buttons.activeSelf);
		}
	}

	[Fact]
	public void CharacterChoiceLoadsTheSceneNamedLikeTheButton ()
	{
		// The chosen scene is the button's own name, and the choice is logged as an analytics
		// event.
		Assert.Equal ("CheckUpScene", SceneAfterTap (typeof (CharacterSelection), "onButtonClick", "CheckUpScene"));
		Assert.Contains ("Event character_selection", Printed);
	}

	[Fact]
	public void CoinOfferAsksForAVideoAndBringsTheEarnPanelIn ()
	{
		var offer = Make ("CoinOffer");
		offer.AddComponent<EarnCoins> ();
		var video = Button ("Video", offer, "onVideoClick", Make ("Buttons", offer)).GetComponent<tk2dButton> ();
		var buyCoins = Make ("BuyCoins");
		var earn = Make ("EarnCoin", null, 7.5f);
		var coins = Make ("Coins", earn, active: false);
		Host.Step ();
		// The video tap disables its button until about 1.5 s have passed, which blocks repeated
		// requests while no video is ready.
		Host.Tap (video.gameObject);
		Assert.False (video.enabled);
		Assert.Contains ("No reward video is there", Printed);
		Host.Run (1.5f);
		Assert.True (video.enabled);
		// The coins tap hides BuyCoins, brings EarnCoin from x 7.5 to (0, 0, -2.99) and shows its
		// Coins child.
		Host.Tap (Button ("Coins", offer, "onCoinsClick"));
		Assert.False (buyCoins.activeSelf);
		Assert.Equal (new Vector3 (0f, 0f, -2.99f), earn.transform.position);
		Assert.True (coins.activeSelf);
	}

	[Fact]
	public void ClosingTheCoinOffersReopensTheReplayPopUpOutsideTheMap ()
	{
		foreach (var scene in new [] { "SkinCutting", "LevelSelection" }) {
			SceneManager.LoadScene (scene);
			Host.Step ();
			var replay = Make ("Panel", Make ("ReplayPopUp"), active: false);
			var offer = Make ("CoinOffer");
			offer.AddComponent<EarnCoins> ();
			var noVideo = Make ("NoVideo");
			noVideo.AddComponent<NoVideo> ();
			Host.Tap (Button ("Close", offer, "onCrossClick"));
			Assert.False (offer.activeSelf);
			// Outside LevelSelection, closing either offer reopens the replay panel. In
			// LevelSelection the panel stays hidden. The no-video panel closes by moving itself to
			// x 7.5.
			Assert.Equal (scene != "LevelSelection", replay.activeSelf);
			replay.SetActive (false);
			Host.Tap (Button ("Close", noVideo, "onCrossClick"));
			Assert.Equal (7.5f, noVideo.transform.position.x);
			Assert.Equal (scene != "LevelSelection", replay.activeSelf);
		}
	}

	[Fact]
	public void CoinPurchasesAddTheirCoinsAndTheFirstPutsTheEarnPanelAway ()
	{
		var earn = Make ("EarnCoin");
		var coins = Make ("Coins", earn);
		var total = 0;
		foreach (var n in new [] { 100, 300, 500, 1000, 1500, 2000 }) {
			// The purchase handlers are called by name through reflection. The total runs 100,
			// 400, 900, 1900, 3400, 5400.
			typeof (GameManager).GetMethod ($"Bought{n}Coins").Invoke (GameManager.Instance, null);
			Assert.Equal (total += n, PlayerPrefs.GetInt ("TotalCoins"));
		}
		Assert.Equal (7.5f, earn.transform.position.x);
		Assert.False (coins.activeSelf);
	}

	[Fact]
	public void StorySplashWalksTheDogZoomsAndMovesOnOnce ()
	{
		// Menu, SplashStory1, SplashStory2 and SplashStory3 take indices 0 to 3. Index 2 is loaded
		// before the splash is built.
		Host.BuildOrder.AddRange (new [] { "Menu", "SplashStory1", "SplashStory2", "SplashStory3" });
		SceneManager.LoadScene (2);
		Host.Step ();
		var splash = Make ("Splash").AddComponent<SplashStory2> ();
		var camera = (splash.mycam = Make ("Camera", splash.gameObject)).AddComponent<tk2dCamera> ();
		splash.Dog = Make ("Dog", splash.gameObject);
		Object.DontDestroyOnLoad (splash);
		Host.Step ();
		// Back goes to index 1 and Next to index 2. The splash is kept across loads, so it keeps
		// running after both.
		Host.Tap (Button ("Back", splash.gameObject, "BackButton"));
		Host.Step ();
		Assert.Equal (1, Application.loadedLevel);
		Host.Tap (Button ("Next", splash.gameObject, "NextButton"));
		Host.Step ();
		Assert.Equal (2, Application.loadedLevel);
		// After 2.1 s the dog stands at x 2.79. About 2 s later exactly one load of SplashStory3
		// has taken place, with the zoom stopped just past 1.04.
		Host.Run (2.1f);
		Assert.Equal (2.79f, splash.Dog.transform.position.x);
		Host.Run (2f);
		Assert.Equal (3, Application.loadedLevel);
		Assert.Single (Regex.Matches (Printed, "Loaded scene SplashStory3"));
		Assert.InRange (camera.ZoomFactor, 1.04f, 1.0404f);
	}

	[Fact]
	public void EachStorySplashLoadsTheNextSceneWhenItsZoomReachesItsMark ()
	{
		Host.BuildOrder.AddRange (new [] { "SplashStory1", "SplashStory3", "Next" });
		// Each splash is paired with the zoom at which it moves on: 1.04 for the first and 1.08
		// for the third.
		foreach (var (type, mark) in new [] { (typeof (SplashStory), 1.04f), (typeof (SplashStory3), 1.08f) }) {
			var splash = Make ("Splash");
			var camera = Make ("Camera", splash).AddComponent<tk2dCamera> ();
			type.GetField ("mycam").SetValue (splash.AddComponent (type), camera.gameObject);
			Object.DontDestroyOnLoad (splash);
			SceneManager.LoadScene (type == typeof (SplashStory) ? 0 : 1);
			Host.Step ();
			var loaded = Application.loadedLevel;
			// 190 frames are not enough to reach the mark, so the scene must still be the same. A
			// further 0.5 s must load the next index with the zoom within 0.0004 above the mark.
			for (int i = 0; i < 190; i++)
				Host.Step ();
			Assert.Equal (loaded, Application.loadedLevel);
			Host.Run (0.5f);
			Assert.Equal (loaded + 1, Application.loadedLevel);
			Assert.InRange (camera.ZoomFactor, mark, mark + 0.0004f);
			Object.Destroy (splash);
		}
	}

	[Fact]
	public void AmbulanceAndXrayScreensMoveOnAndTheFourthClipBringsTheNeedle ()
	{
		// Each screen's button loads a fixed scene, for example the X-ray's back button loads
		// CheckUp.
		Assert.Equal ("SurgerySelection", SceneAfterTap (typeof (AmbulanceMain), "onNextClick"));
		Assert.Equal ("Operation", SceneAfterTap (typeof (XrayScript), "onNextClick"));
		Assert.Equal ("CheckUp", SceneAfterTap (typeof (XrayScript), "onBackClick"));
		Assert.Equal ("Operation", SceneAfterTap (typeof (StitchScene), "onBackClick"));
		Assert.Equal ("LastScene", SceneAfterTap (typeof (StitchScene), "onNextClick"));

		var stitch = Make ("Stitch").AddComponent<StitchScene> ();
		stitch.Clips = Row ("Clips", 4, target: stitch.gameObject, message: "onClipClick");
		var clips = Enumerable.Range (0, 4).Select (i => stitch.Clips.transform.GetChild (i).gameObject).ToArray ();
		foreach (var clip in clips) {
			Make ("Hint", clip, active: false);
			// Only the first clip starts tappable.
			clip.GetComponent<tk2dButton> ().enabled = clip == clips [0];
		}
		stitch.Needle = Make ("Needle", null, 8f);
		stitch.ToolParticles = Make ("Particles", active: false);
		Host.Step ();
		Host.Tap (clips [0]);
		Host.Tap (clips [0]);
		// After two taps on the first clip, the fourth clip is tappable with its hint shown, and
		// the first has lost both.
		Assert.True (clips [3].GetComponent<tk2dButton> ().enabled && clips [3].transform.GetChild (0).gameObject.activeSelf);
		Assert.False (clips [0].GetComponent<tk2dButton> ().enabled || clips [0].transform.GetChild (0).gameObject.activeSelf);
		Host.Tap (clips [1]);
		Host.Tap (clips [2]);
		Assert.False (stitch.ToolParticles.activeSelf);
		Host.Tap (clips [3]);
		// Only the fourth clip tap turns the tool particles on. After 1.1 s the needle has slid
		// from x 8 to 0 and every clip has moved to x -10.
		Assert.True (stitch.ToolParticles.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (0f, stitch.Needle.transform.position.x);
		Assert.All (clips, clip => Assert.Equal (-10f, clip.transform.position.x));
	}

	[Fact]
	public void LastScreenShowsTheCharacterAndOffersTheNextPatient ()
	{
		GameManager.Instance.characterID = 1;
		var last = Make ("Last").AddComponent<LastScene> ();
		last.characters = Row ("Characters", 2, active: false);
		last.popup = Make ("PopUp", active: false);
		Object.DontDestroyOnLoad (last);
		Host.Step ();
		// characterID 1 shows the second character. An interstitial is requested as the screen
		// opens.
		Assert.True (last.characters.transform.GetChild (1).gameObject.activeSelf);
		Assert.Contains ("No interstitial is there", Printed);
		Host.Tap (Button ("More fun", last.gameObject, "MoreFun"));
		Host.Tap (Button ("Rate us", last.gameObject, "RateUs"));
		Assert.Contains ("Open URL https://example.com/more-fun", Printed);
		Assert.Contains ("Open URL https://example.com/rate-us", Printed);
		Host.Tap (Button ("Next patient", last.gameObject, "NextPatient"));
		Assert.True (last.popup.activeSelf);
		// Escape closes the next-patient popup. onYesClick then loads CharactersSelection and Home
		// loads MainMenu.
		Host.Key (KeyCode.Escape);
		Assert.False (last.popup.activeSelf);
		Host.Tap (Button ("Yes", last.gameObject, "onYesClick"));
		Host.Step ();
		Assert.Equal ("CharactersSelection", Application.loadedLevelName);
		Host.Tap (Button ("Home", last.gameObject, "Home"));
		Host.Step ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingCoverHidesAfterThreeSecondsAndTheClockShowsOnlyInExpertMode ()
	{
		GameManager.Instance.isExpert = true;
		var cover = Make ("Loading");
		cover.AddComponent<LoadingScreen> ();
		var wait = Make ("ClockWait").AddComponent<ClockWait> ();
		wait.Clock = Make ("Clock", active: false);
		wait.Loading = cover;
		// The cover stays up through 2.95 s and is gone by 3.05 s. In expert mode the clock
		// appears once the cover hides.
		Host.Run (2.95f);
		Assert.True (cover.activeSelf);
		Assert.False (wait.Clock.activeSelf);
		Host.Run (0.1f);
		Assert.False (cover.activeSelf);
		Assert.True (wait.Clock.activeSelf);

		GameManager.Instance.isExpert = false;
		// The second waiter shares the first clock, and outside expert mode it hides that clock
		// within 0.05 s.
		var quick = Make ("ClockWait").AddComponent<ClockWait> ();
		quick.Clock = wait.Clock;
		quick.Loading = cover;
		Host.Run (0.05f);
		Assert.False (wait.Clock.activeSelf);
	}

	[Fact]
	public void KeptObjectSurvivesSceneLoadsAndALaterCopyDestroysItself ()
	{
		var kept = Make ("Kept");
		kept.AddComponent<DontDestoryObject> ();
		GameObject copy = null;
		// The Next scene builds a second Kept object as it loads.
		Host.Builders ["Next"] = () => (copy = Make ("Kept")).AddComponent<DontDestoryObject> ();
		Host.Step ();
		SceneManager.LoadScene ("Next");
		Host.Run (0.1f);
		// Destroyed Unity objects compare as false, so the original must still exist while the
		// copy, made on load, must already be destroyed.
		Assert.True (kept);
		Assert.NotNull (copy);
		Assert.False (copy);
	}
}
