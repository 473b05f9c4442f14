/*
 * Drives the level map script through a hand-built object tree and checks what it shows, saves and
 * loads. Map builds the map for a given saved level and steps one frame so its start-up work runs
 * before the asserts. The tests then tap children, advance time with Host.Run and read back
 * PlayerPrefs, GameManager.Instance fields, text bars and the loaded scene. OpenLevel puts a level
 * popup on screen for the tests that need one open. Several tests call Map twice, and each call
 * replaces the map, panel and store fields with new objects.
 */
using UnityEngine;
using Xunit;

public class LevelMapTests : GameTest
{
	LevelSelection map;
	GameObject store, panel;

	LevelSelection Map (int gameLevel = 0)
	{
		// The saved level is written before the map exists because the map's first frame reads it.
		// With 3, levels 0 to 2 come up blue and levels from 3 on come up plain.
		PlayerPrefs.SetInt ("GameLevel", gameLevel);
		map = Make ("Map").AddComponent<LevelSelection> ();
		var target = map.gameObject;
		// Levels and Blue each hold ten level buttons wired back to the map. Blue starts hidden,
		// and the map shows its children for levels already passed.
		map.Levels = Row ("Levels", 10, target: target, message: "LevelClick");
		map.Blue = Row ("Blue", 10, active: false, target: target, message: "LevelClick");
		map.Locks = Row ("Locks", 10);
		map.Pointer = Make ("Pointer");
		map.Pointer.AddComponent<Animator> ();
		map.Expertbtn = Button ("Expert", target, "onExpertClick");
		// The expert button starts disabled and stays so unless isExpert is saved, as the first
		// two tests show.
		map.Expertbtn.GetComponent<tk2dButton> ().enabled = false;
		// The lock child of the expert button is what the map hides once expert play is unlocked.
		Make ("Lock", map.Expertbtn);
		map.Internbtn = Button ("Intern", target, "onInternClick");
		map.StarParticle = Make ("Star");
		map.PopUp = Make ("PopUp", active: false);
		panel = Make ("Panel", map.PopUp);
		// The panel starts at zero scale, and the close tests expect the map to put it back to
		// zero.
		panel.transform.localScale = new Vector3 (0f, 0f, 0f);
		// Of the nine panel rows only rows 2 and 8 get ten children, one per level, and only row 8
		// starts active.
		for (int i = 0; i < 9; i++)
			Row (i.ToString (), i == 2 || i == 8 ? 10 : 0, panel, active: i == 8);
		// Two character slots per level go under row 8. i / 2 picks the level and i % 2 names the
		// slot "0" or "1", so i = 5 lands at level 2 as slot "1".
		for (int i = 0; i < 20; i++)
			Make ((i % 2).ToString (), Child (panel, 8, i / 2), active: false);
		map.LifePopUp = Make ("LifePopUp", active: false);
		Text (map.LifeBar = Make ("LifeBar"));
		Text (map.CoinsBar = Make ("CoinsBar"));
		map.LifeCoins = Make ("LifeCoins", active: false);
		// Store child 3 holds the reward text and two extra children, and child 4 holds the lives
		// text. The reward and life tests read these by index.
		store = Row ("Store", 5, active: false);
		Text (Make ("Reward", Child (store, 3)));
		Make ("1", Child (store, 3));
		Make ("2", Child (store, 3));
		Text (Make ("Lives", Child (store, 4)));
		// EarnCoin starts off to the side at x 7.5 with a hidden Coins child. The coin-offer taps
		// are checked by whether it moves to the middle.
		Make ("Coins", Make ("EarnCoin", null, 7.5f), active: false);
		Host.Step ();
		return map;
	}

	/// <summary>
	/// Reads the text of the bar's first child, so any bar or reward read here must carry its text
	/// mesh as child 0.
	/// </summary>
	static string TextOf (GameObject bar) => bar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text;

	/// <summary>
	/// For level 3 this gives (2.95, 0.4), which is 0.05 left of the level's x.
	/// </summary>
	static Vector3 PointerSpot (int level) => new Vector3 (level - 0.05f, 0.4f);

	/// <summary>
	/// Adds a throwaway button on the map that sends the given message, so a handler with no built
	/// button can still be tapped.
	/// </summary>
	void Tap (string message, string name = "Button") => Host.Tap (Button (name, map.gameObject, message));

	// The popup's own animation opens its panel.
	void OpenLevel (int level)
	{
		// A level below the saved one is tapped on its blue copy, because the plain copy is hidden
		// there. With saved level 3, level 1 uses Blue.
		Host.Tap (Child (level < PlayerPrefs.GetInt ("GameLevel") ? map.Blue : map.Levels, level));
		Host.Run (5.5f);
		// Forcing full scale lets the close tests see it drop back to 0.
		panel.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	/// <summary>
	/// With saved level 3 the map should show 3 lives and 80 coins, blue levels 0 to 2, plain
	/// levels from 3, and locks only above 3. It should also put the pointer and star on level 3,
	/// request an interstitial and keep the expert button disabled.
	/// </summary>
	[Fact]
	public void MapOpensWithLivesCoinsAndLevelsUpToTheSavedOne ()
	{
		PlayerPrefs.SetInt ("UserLife", 3);
		PlayerPrefs.SetInt ("TotalCoins", 80);
		Map (3);
		Assert.Equal ("3", TextOf (map.LifeBar));
		Assert.Equal ("80", TextOf (map.CoinsBar));
		for (int i = 0; i < 10; i++) {
			Assert.Equal (i < 3, Child (map.Blue, i).activeSelf);
			Assert.Equal (i >= 3, Child (map.Levels, i).activeSelf);
			Assert.Equal (i > 3, Child (map.Locks, i).activeSelf);
		}
		Assert.Equal (PointerSpot (3), map.Pointer.transform.position);
		Assert.Equal (new Vector3 (3f, -0.2f), map.StarParticle.transform.position);
		Assert.Contains ("No interstitial is there", Printed);
		Assert.False (map.Expertbtn.GetComponent<tk2dButton> ().enabled);
	}

	/// <summary>
	/// A completed game turns the last level, 9, blue as well. The saved expert flag enables the
	/// expert button and hides its lock child.
	/// </summary>
	[Fact]
	public void MapMarksTheGameCompleteAndUnlocksExpertWhenSaved ()
	{
		PlayerPrefs.SetInt ("isGameComplete", 1);
		PlayerPrefs.SetInt ("isExpert", 1);
		Map (9);
		Assert.True (Child (map.Blue, 9).activeSelf);
		Assert.False (Child (map.Levels, 9).activeSelf);
		Assert.True (map.Expertbtn.GetComponent<tk2dButton> ().enabled);
		Assert.False (Child (map.Expertbtn, 0).activeSelf);
	}

	/// <summary>
	/// Back from play, the pointer starts on the level just played, 2, while the star already marks
	/// the next one, 3.
	/// </summary>
	[Fact]
	public void ReturningFromPlayPutsThePointerOnTheLevelPlayedAndTheStarOnTheNext ()
	{
		GameManager.Instance.isFirstTime = true;
		GameManager.Instance.CurrentLevel = 2;
		GameManager.Instance.NextLevel = 3;
		Map (3);
		Assert.Equal (PointerSpot (2), map.Pointer.transform.position);
		Assert.Equal (new Vector3 (3f, -0.2f), map.StarParticle.transform.position);
	}

	[Fact]
	public void CrossPromotionShowsOnceAfterIsCP ()
	{
		// isCP swaps the first interstitial for a cross-promotion. The second map asks for an
		// interstitial again, so the flag lasts for one opening.
		GameManager.Instance.isCP = true;
		Map ();
		Assert.Contains ("No cross-promotion is there", Printed);
		Assert.DoesNotContain ("No interstitial is there", Printed);
		Map ();
		Assert.Contains ("No interstitial is there", Printed);
	}

	[Fact]
	public void TappingALevelWalksThePointerThereAndOpensItsPopUp ()
	{
		// A walk from level 5 to level 2 takes about 2 s. At 1.2 s the pointer is between x 3 and
		// 4.5, the level buttons are off and the popup is still closed. By 2.2 s the pointer
		// stands on level 2 and the popup shows that level's panel and the first character. Both
		// level numbers in GameManager become 2.
		Map (5);
		Host.Tap (Child (map.Blue, 2));
		Host.Run (1.2f);
		Assert.False (Child (map.Levels, 5).GetComponent<tk2dButton> ().enabled || Child (map.Blue, 0).GetComponent<tk2dButton> ().enabled);
		Assert.InRange (map.Pointer.transform.position.x, 3f, 4.5f);
		Assert.False (map.PopUp.activeSelf);
		Host.Run (1f);
		Assert.Equal (PointerSpot (2), map.Pointer.transform.position);
		Assert.True (map.PopUp.activeSelf);
		Assert.True (Child (panel, 2, 2).activeSelf);
		Assert.True (Child (panel, 8, 2, 0).activeSelf);
		Assert.Equal (2, GameManager.Instance.CurrentLevel);
		Assert.Equal (2, GameManager.Instance.NextLevel);
		Assert.Equal (0, GameManager.Instance.characterID);
	}

	[Fact]
	public void AfterPlayThePointerWalksOnFromTheNextLevelAndLaterLevelsUseTheSecondCharacter ()
	{
		GameManager.Instance.isFirstTime = true;
		GameManager.Instance.CurrentLevel = 2;
		GameManager.Instance.NextLevel = 3;
		Map (5);
		// The walk to level 5 starts from the next level, 3, so it is short: x is between 3.5 and
		// 5 at 1.2 s and on the spot by 1.7 s. Level 5 uses character 1, which shows as slot 1
		// under its row 8 child.
		Host.Tap (Child (map.Levels, 5));
		Host.Run (1.2f);
		Assert.InRange (map.Pointer.transform.position.x, 3.5f, 5f);
		Host.Run (0.5f);
		Assert.Equal (PointerSpot (5), map.Pointer.transform.position);
		Assert.Equal (1, GameManager.Instance.characterID);
		Assert.True (Child (panel, 8, 5, 1).activeSelf);
	}

	[Fact]
	public void InternPlaysFreeAndExpertTakesTwoLives ()
	{
		PlayerPrefs.SetInt ("UserLife", 3);
		PlayerPrefs.SetInt ("isExpert", 1);
		Map (9);
		OpenLevel (7);
		// Intern play on level 7 loads that level's scene, clears isExpert and costs no lives.
		Host.Tap (map.Internbtn);
		Host.Step ();
		Assert.Equal ("MInternalSurgery", Application.loadedLevelName);
		Assert.False (GameManager.Instance.isExpert);
		Assert.Equal (3, PlayerPrefs.GetInt ("UserLife"));

		Map (9);
		OpenLevel (5);
		// Expert play on level 5 takes two of the three lives, leaving 1, and sets isExpert.
		Host.Tap (map.Expertbtn);
		Host.Step ();
		Assert.Equal ("CheckUpScene", Application.loadedLevelName);
		Assert.True (GameManager.Instance.isExpert);
		Assert.Equal (1, PlayerPrefs.GetInt ("UserLife"));
	}

	[Fact]
	public void EachLevelLoadsItsScene ()
	{
		// Index i is the scene that GoToNextLevel(i) loads. Levels 0 and 5 share CheckUpScene.
		var scenes = new [] { "CheckUpScene", "SkinCutting", "InternalSurgery", "InternalSurgery1", "StitchingScene", "CheckUpScene", "SplashStory", "MInternalSurgery", "MInternalSurgery2", "MStitchingScene" };
		for (int i = 0; i < 10; i++) {
			Map ().GoToNextLevel (i);
			Host.Step ();
			Assert.Equal (scenes [i], Application.loadedLevelName);
		}
	}

	[Fact]
	public void ExpertWithFewerThanTwoLivesOpensTheLifeShopAndTakesNone ()
	{
		PlayerPrefs.SetInt ("UserLife", 1);
		PlayerPrefs.SetInt ("isExpert", 1);
		Map (3);
		OpenLevel (1);
		// With one life the expert tap opens the life shop instead. The level popup closes, its
		// panel drops to scale 0, the life stays and no scene is loaded.
		Host.Tap (map.Expertbtn);
		Host.Step ();
		Assert.True (map.LifePopUp.activeSelf);
		Assert.False (map.PopUp.activeSelf);
		Assert.Equal (0f, panel.transform.localScale.x);
		Assert.Equal (1, PlayerPrefs.GetInt ("UserLife"));
		Assert.Equal ("", Application.loadedLevelName);
	}

	[Fact]
	public void LifeShopSellsLivesForCoinsAndCountsTheCoinsDown ()
	{
		PlayerPrefs.SetInt ("TotalCoins", 300);
		Map ();
		Tap ("onLifeButtonClick");
		Assert.True (map.LifePopUp.activeSelf);
		// The button's name is its price. 125 coins buys five lives, so 300 coins leaves 175.
		Host.Tap (Button ("125", map.gameObject, "onLifeClick", map.LifePopUp));
		Assert.False (map.LifePopUp.activeSelf);
		Assert.True (Child (store, 4).activeSelf);
		Assert.Equal ("+5", TextOf (Child (store, 4, 0)));
		// Lives land first, within 2.6 s. The coin bar then counts down and shows 175 only after
		// another 2.2 s, when store child 4 hides again.
		Host.Run (2.6f);
		Assert.Equal (5, PlayerPrefs.GetInt ("UserLife"));
		Assert.Equal ("5", TextOf (map.LifeBar));
		Host.Run (2.2f);
		Assert.Equal (175, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal ("175", TextOf (map.CoinsBar));
		Assert.False (Child (store, 4).activeSelf);
		Tap ("onLifeButtonClick");
		Tap ("onLifeHideClick");
		Assert.False (map.LifePopUp.activeSelf);
	}

	[Fact]
	public void EachPriceGivesItsLivesAndTheCoinsCountDownToTheNewBalance ()
	{
		PlayerPrefs.SetInt ("TotalCoins", 1000);
		Map ();
		int lives = 0, coins = 1000;
		// Each pass buys at one price, and the run time grows with the price so the bar can finish
		// counting. From 1000 coins the balances go 975, 925, 800, 650, 450, 100 and the lives go
		// 1, 3, 8, 15, 25, 45.
		foreach (var (price, more) in new [] { (25, 1), (50, 2), (125, 5), (150, 7), (200, 10), (350, 20) }) {
			Host.Tap (Button (price.ToString (), map.gameObject, "onLifeClick"));
			Host.Run (2.6f + price / 60f);
			Assert.Equal (lives += more, PlayerPrefs.GetInt ("UserLife"));
			Assert.Equal (coins -= price, PlayerPrefs.GetInt ("TotalCoins"));
			Assert.Equal (coins.ToString (), TextOf (map.CoinsBar));
		}
	}

	[Fact]
	public void TooFewCoinsOpensTheCoinOfferAndChargesNothing ()
	{
		PlayerPrefs.SetInt ("TotalCoins", 40);
		Map ();
		Tap ("onLifeButtonClick");
		// 40 coins can't pay 50, so the coin offer replaces the life shop and neither balance
		// changes.
		Host.Tap (Button ("50", map.gameObject, "onLifeClick", map.LifePopUp));
		Host.Run (3f);
		Assert.True (map.LifeCoins.activeSelf);
		Assert.False (map.LifePopUp.activeSelf);
		Assert.Equal (40, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (0, PlayerPrefs.GetInt ("UserLife"));
	}

	[Fact]
	public void FinishedLevelRewardsCoinsOnceAndSlidesThePointerOn ()
	{
		GameManager.Instance.isFromLast = GameManager.Instance.isExpert = GameManager.Instance.isFirstTime = true;
		GameManager.Instance.CurrentLevel = 2;
		GameManager.Instance.NextLevel = 3;
		PlayerPrefs.SetInt ("TotalCoins", 10);
		// An expert finish pays 50. The stored total jumps from 10 to 60 at once while the bar
		// still says 10 and counts up over about 2.5 s. The pointer then slides to level 3, and a
		// second call pays nothing more.
		Map (3).ShowScrollAnim ();
		Assert.True (Child (store, 3).activeSelf);
		Assert.Equal ("+50", TextOf (Child (store, 3, 0)));
		Assert.Equal (60, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal ("10", TextOf (map.CoinsBar));
		Host.Run (2.55f);
		Assert.Equal ("60", TextOf (map.CoinsBar));
		Assert.False (Child (store, 3).activeSelf);
		Host.Run (0.6f);
		Assert.Equal (PointerSpot (3), map.Pointer.transform.position);
		map.ShowScrollAnim ();
		Assert.Equal (60, PlayerPrefs.GetInt ("TotalCoins"));
	}

	[Fact]
	public void InternRewardIsTwentyFiveCoins ()
	{
		GameManager.Instance.isFromLast = true;
		// With isExpert not set the reward is 25, here added to an empty balance.
		Map ().ShowScrollAnim ();
		Assert.Equal ("+25", TextOf (Child (store, 3, 0)));
		Assert.Equal (25, PlayerPrefs.GetInt ("TotalCoins"));
	}

	[Fact]
	public void MapButtonsCloseThePopUpOpenTheCoinOfferAndLeave ()
	{
		// The home button needs MainMenu in the build list so it has a scene to load.
		Host.BuildOrder.Add ("MainMenu");
		Map (3);
		OpenLevel (1);
		// Closing the popup hides level 1's panel child and brings the map back with its level
		// buttons and pointer animation on.
		Tap ("onCrossClick");
		Assert.False (map.PopUp.activeSelf);
		Assert.Equal (0f, panel.transform.localScale.x);
		Assert.False (Child (panel, 2, 1).activeSelf);
		Assert.True (Child (map.Blue, 2).activeSelf && Child (map.Levels, 3).activeSelf);
		Assert.True (Child (map.Levels, 3).GetComponent<tk2dButton> ().enabled && Child (map.Blue, 1).GetComponent<tk2dButton> ().enabled);
		Assert.True (map.Pointer.GetComponent<Animator> ().enabled);
		map.LifeCoins.SetActive (true);
		Tap ("onCoinsClick");
		Assert.False (map.LifeCoins.activeSelf);
		Assert.Equal (new Vector3 (0f, 0f, -2.99f), GameObject.Find ("EarnCoin").transform.position);
		// Back loads CharacterSelection; home, tapped on a fresh map, loads MainMenu.
		Tap ("onBackClick");
		Host.Step ();
		Assert.Equal ("CharacterSelection", Application.loadedLevelName);
		Map ();
		Tap ("onHomeClick");
		Host.Step ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ShopCoinsAndHomeWaitForTheLevelPopUpToClose ()
	{
		Host.BuildOrder.Add ("MainMenu");
		Map (3);
		OpenLevel (1);
		// While a level popup is open, the shop, coin and home taps have no effect. The life shop
		// stays shut, EarnCoin stays at x 7.5 and no scene loads.
		Tap ("onLifeButtonClick");
		Tap ("onCoinsClick");
		Tap ("onHomeClick");
		Host.Step ();
		Assert.False (map.LifePopUp.activeSelf);
		Assert.Equal (7.5f, GameObject.Find ("EarnCoin").transform.position.x);
		Assert.Equal ("", Application.loadedLevelName);
	}
}
