/*
 * Checks the surgery scene scripts by what their Next and Back buttons record and load. Scene
 * builds any scene script by reflection, giving each public GameObject field a hidden two-child
 * object. Next taps a fresh Next button and steps a frame so the load takes place. The tests then
 * read the saved GameLevel, the GameManager flags and the loaded scene name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSceneTests : GameTest
{
	// The scene's script with each of its object fields made, inactive, with two children that
	// have colliders.
	static MonoBehaviour Scene (Type type)
	{
		var scene = (MonoBehaviour)Make (type.Name).AddComponent (type);
		// Only public GameObject fields are filled. Other field types are left for the script's
		// own defaults.
		foreach (var field in type.GetFields ().Where (f => f.FieldType == typeof (GameObject))) {
			var obj = Row (field.Name, 2, active: false);
			obj.SetActive (false);
			// Both children get colliders so that a check-up test can see the script remove the
			// mask colliders.
			obj.transform.GetChild (0).gameObject.AddComponent<BoxCollider> ();
			obj.transform.GetChild (1).gameObject.AddComponent<BoxCollider> ();
			field.SetValue (scene, obj);
		}
		Host.Step ();
		return scene;
	}

	static tk2dButton Next (MonoBehaviour scene)
	{
		var next = Button ("Next", scene.gameObject, "onNextClick").GetComponent<tk2dButton> ();
		Host.Tap (next.gameObject);
		Host.Step ();
		return next;
	}

	static GameObject Clock (MonoBehaviour scene) => (GameObject)scene.GetType ().GetField ("Clock").GetValue (scene);

	[Fact]
	public void LevelSceneShowsTheClockInExpertModeAndNextRecordsTheLevel ()
	{
		GameManager.Instance.isExpert = true;
		GameManager.Instance.NextLevel = 1;
		var scene = Scene (typeof (SkinCutting));
		Assert.True (Clock (scene).activeSelf);
		var next = Next (scene);
		// After one tap the Next button is disabled, which keeps a second tap from recording
		// twice.
		Assert.False (next.enabled);
		Assert.Equal (2, PlayerPrefs.GetInt ("GameLevel"));
		Assert.Equal (2, GameManager.Instance.NextLevel);
		Assert.True (GameManager.Instance.isFirstTime && GameManager.Instance.isFromLast);
		Assert.Equal ("LevelSelection", Application.loadedLevelName);

		GameManager.Instance.isExpert = false;
		Assert.False (Clock (Scene (typeof (SkinCutting))).activeSelf);
		Host.Tap (Button ("Back", Scene (typeof (MInternalSurgery)).gameObject, "onBackClick"));
		Host.Step ();
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void EachSceneRaisesTheSavedLevelToItsOwnAndNeverLowersIt ()
	{
		// Each scene type is paired with the level it records. MSkinCutting, for example, raises a
		// saved 6 to 7, while a saved 9 stays 9 for every type in the list.
		var levels = new [] { (typeof (CheckUpScript), 1), (typeof (SkinCutting), 2), (typeof (MSkinCutting), 7), (typeof (InternalSurgery), 3),
			(typeof (InternalSurgery1), 4), (typeof (StitchingScene), 5), (typeof (MInternalSurgery), 8), (typeof (MInternalSurgery2), 9) };
		foreach (var (type, level) in levels) {
			PlayerPrefs.SetInt ("GameLevel", level - 1);
			Next (Scene (type));
			Assert.Equal (level, PlayerPrefs.GetInt ("GameLevel"));
			PlayerPrefs.SetInt ("GameLevel", 9);
			Next (Scene (type));
			Assert.Equal (9, PlayerPrefs.GetInt ("GameLevel"));
		}
	}

	[Fact]
	public void CheckUpLocksTheFirstMasksShowsTheCharacterAndRecordsItsLevel ()
	{
		// With characterID 1 the check-up shows the second character and records level 6. The loop
		// above saw it record 1.
		GameManager.Instance.characterID = 1;
		var checkUp = (CheckUpScript)Scene (typeof (CheckUpScript));
		var masks = Enumerable.Range (0, 2).Select (i => checkUp.Masks.transform.GetChild (i).gameObject);
		Assert.All (masks, mask => Assert.Null (mask.GetComponent<BoxCollider> ()));
		Assert.True (checkUp.Characters.transform.GetChild (1).gameObject.activeSelf);
		Assert.False (checkUp.Clock.activeSelf);
		Next (checkUp);
		Assert.Equal (6, PlayerPrefs.GetInt ("GameLevel"));

		GameManager.Instance.isExpert = true;
		Host.Run (0.1f);
		Assert.True (Clock (Scene (typeof (CheckUpScript))).activeSelf);
	}

	[Fact]
	public void StitchingUnlocksExpertModeAndTheCrossPromotion ()
	{
		// Finishing stitching saves the expert flag and turns on the cross-promotion.
		Next (Scene (typeof (StitchingScene)));
		Assert.Equal (1, PlayerPrefs.GetInt ("isExpert"));
		Assert.True (GameManager.Instance.isCP);
	}

	[Fact]
	public void MaleStitchingCompletesTheGameAndResetsTheLevels ()
	{
		// Finishing the male stitching marks the game complete and sets both level numbers back to
		// 0.
		GameManager.Instance.CurrentLevel = GameManager.Instance.NextLevel = 9;
		Next (Scene (typeof (MStitchingScene)));
		Assert.Equal (1, PlayerPrefs.GetInt ("isGameComplete"));
		Assert.Equal (0, GameManager.Instance.CurrentLevel + GameManager.Instance.NextLevel);
		Assert.True (GameManager.Instance.isCP && GameManager.Instance.isFromLast);
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
	}
}
