/*
 * Drives each surgery tool through a drag from its tray spot and checks the timed results. Tool
 * places a tool at its tray spot, and Fill supplies its object fields. Each test then presses,
 * drags and releases, or drops the tool on its target with DragOnto. Host.Run advances the clock
 * between asserts on fades, progress bars, stages, next tools and button slides.
 */
using UnityEngine;
using Xunit;

public class SkinToolTests : GameTest
{
	static DragSpray Spray (bool isStitching)
	{
		// (-1.99, -3.95) is the tray spot of the plain spray. The stitching spray returns to (0,
		// -3.95), as the drop test shows.
		var spray = Tool<DragSpray> (-1.99f, -3.95f);
		spray.isStitching = isStitching;
		spray.SprayAfterPick = Make ("InHand", spray.gameObject, active: false);
		spray.SprayAfterPick.AddComponent<BoxCollider> ();
		spray.SprayAfterPick.AddComponent<AudioSource> ();
		Fill (spray);
		// The effect starts visible but fully clear, and its fading component is off, so any rise
		// in alpha comes from spraying.
		spray.SprayEffect.SetActive (true);
		spray.SprayEffect.transform.position = new Vector3 (0.5f, 0.5f);
		spray.SprayEffect.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 0f);
		spray.SprayEffect.AddComponent<fadingoutobj> ().enabled = false;
		return spray;
	}

	static float Alpha (GameObject sprite) => sprite.GetComponent<tk2dSprite> ().color.a;

	[Fact]
	public void SprayingFillsTheBarThenUnlocksTheInjection ()
	{
		var spray = Spray (false);
		Host.Press (spray.gameObject);
		Host.Drag (spray.SprayEffect.transform.position);
		Host.Run (1.2f);
		// At 1.2 s of spraying the effect is partly visible and the bar's fill has grown past 1.5
		// on y, but the injection isn't shown yet. By 1.8 s, on release, the injection appears,
		// the bar hides and the spray leaves 0.6 s later.
		Assert.InRange (Alpha (spray.SprayEffect), 0.5f, 0.9f);
		Assert.True (spray.pbar.transform.GetChild (0).localScale.y > 1.5f);
		Assert.False (spray.Injection.activeSelf);
		Host.Run (0.6f);
		Host.Release ();
		Assert.True (spray.Injection.activeSelf);
		Assert.False (spray.pbar.activeSelf);
		Host.Run (0.6f);
		Assert.False (spray.gameObject.activeSelf);

		var stitching = Spray (true);
		Host.Press (stitching.gameObject);
		Host.Drag (stitching.SprayEffect.transform.position);
		Host.Run (1.8f);
		// The stitching spray leaves at once on release, and its effect object is destroyed within
		// 1 s.
		Host.Release ();
		Assert.False (stitching.gameObject.activeSelf);
		Host.Run (1f);
		Assert.True (stitching.SprayEffect == null);
	}

	static DragBandage Bandage ()
	{
		var bandage = Tool<DragBandage> (1.92f, -4.01f);
		bandage.Clock = Clock ();
		Fill (bandage);
		bandage.BanApply.SetActive (true);
		bandage.BanApply.transform.position = new Vector3 (0f, 1f);
		bandage.NextButton.SetActive (true);
		return bandage;
	}

	[Fact]
	public void ToolsReleasedOffTargetGoBackToTheirTraySpotAndCanBeUsedAgain ()
	{
		var thermometer = CheckUpToolTests.Thermometer ();
		var bandage = Bandage ();
		var syringes = new [] { CheckUpToolTests.Syringe (false), CheckUpToolTests.Syringe (true) };
		var sprays = new [] { Spray (false), Spray (true) };
		var tools = new (MonoBehaviour, GameObject, Vector3) [] {
			(thermometer, thermometer.button, new Vector3 (-1.95f, -3.8f)), (bandage, bandage.button, new Vector3 (1.92f, -4.01f)),
			(syringes [0], syringes [0].button, new Vector3 (0.08f, -4.08f)), (syringes [1], syringes [1].button, new Vector3 (-1.54f, -4.08f)),
			(sprays [0], sprays [0].button, new Vector3 (-1.99f, -3.95f)), (sprays [1], sprays [1].button, new Vector3 (0f, -3.95f)) };
		foreach (var (tool, button, spot) in tools) {
			Host.Press (tool.gameObject);
			// (4, 3) is off every target. While dragging, the tray button's renderer is hidden; on
			// release the tool is back on its spot within 0.3 s, with the button shown, its
			// ScaleTo on and its first child hidden.
			Host.Drag (new Vector3 (4f, 3f));
			Host.Step ();
			Assert.False (button.GetComponent<MeshRenderer> ().enabled);
			Host.Release ();
			Host.Run (0.3f);
			Assert.Equal (spot, tool.transform.position);
			Assert.True (button.GetComponent<MeshRenderer> ().enabled && button.GetComponent<ScaleTo> ().enabled);
			Assert.False (button.transform.GetChild (0).gameObject.activeSelf);
		}
		// A drop on the target snaps the tool to a fixed spot, for the thermometer (-1.05, 0.76).
		DragOnto (thermometer.gameObject, thermometer.Pointer);
		Assert.Equal (new Vector3 (-1.05f, 0.76f), thermometer.transform.position);
		DragOnto (bandage.gameObject, bandage.Pointer);
		Assert.Equal (new Vector3 (-0.39f, 3.35f), bandage.transform.position);
	}

	[Fact]
	public void MarkerDrawsTheLinesThenBringsTheNextToolAndButtons ()
	{
		var marker = Tool<DragMarker> (1.12f, -4.12f);
		Make ("Tip", marker.gameObject).AddComponent<BoxCollider> ();
		marker.Buttons = Row ("Buttons", 4);
		Fill (marker);
		marker.Lines.SetActive (true);
		// The lines start at zero width so their drawing can be read from x.
		marker.Lines.transform.localScale = new Vector3 (0f, 0f, 1f);
		DragOnto (marker.gameObject, marker.Pointer);
		// After 1.5 s the lines are about half drawn. The next tool appears by 3.1 s, and 1.1 s
		// later buttons 1 and 3 reach y -6.77 and -4.02 and the marker is gone.
		Host.Run (1.5f);
		Assert.InRange (marker.Lines.transform.localScale.x, 0.3f, 0.7f);
		Assert.False (marker.NextTool.activeSelf);
		Host.Run (1.6f);
		Assert.True (marker.NextTool.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (-6.77f, marker.Buttons.transform.GetChild (1).position.y);
		Assert.Equal (-4.02f, marker.Buttons.transform.GetChild (3).position.y);
		Assert.False (marker.gameObject.activeSelf);
	}

	[Fact]
	public void ScalpelsCutAlongTheWoundThenHandOver ()
	{
		var scalpel = Tool<DragScalpel> (-1.34f, -4.18f);
		(scalpel.ScalCollider = Make ("Blade", scalpel.gameObject)).AddComponent<BoxCollider> ();
		Fill (scalpel);
		foreach (var shown in new [] { scalpel.Cut, scalpel.Blood, scalpel.Lines })
			shown.SetActive (true);
		// Cut and blood start at zero width. By 4.2 s the blood is fully drawn, the lines hide and
		// the next tool takes over.
		scalpel.Cut.transform.localScale = scalpel.Blood.transform.localScale = new Vector3 (0f, 1f, 1f);
		DragOnto (scalpel.gameObject, scalpel.Pointer);
		Host.Run (1.5f);
		Assert.InRange (scalpel.Cut.transform.localScale.x, 0.3f, 0.7f);
		Assert.True (scalpel.transform.position.y < -2f);
		Host.Run (2.7f);
		Assert.True (scalpel.NextTool.activeSelf);
		Assert.False (scalpel.Lines.activeSelf || scalpel.gameObject.activeSelf);
		Assert.Equal (1f, scalpel.Blood.transform.localScale.x);

		var intScalpel = Tool<DragIntScalpel> (0f, -4.24f);
		(intScalpel.ScalCollider = Make ("Blade", intScalpel.gameObject)).AddComponent<BoxCollider> ();
		Fill (intScalpel);
		intScalpel.Cut.SetActive (true);
		intScalpel.Cut.transform.localScale = new Vector3 (0f, 0f, 1f);
		intScalpel.NextTool.SetActive (true);
		// The inner scalpel's next tool waits at x 8. It slides to 0 while the scalpel leaves to x
		// -8, with the star particle shown.
		intScalpel.NextTool.transform.position = new Vector3 (8f, 0f);
		DragOnto (intScalpel.gameObject, intScalpel.Pointer);
		Host.Run (1f);
		Assert.InRange (intScalpel.Cut.transform.localScale.x, 0.3f, 0.7f);
		Host.Run (1.7f);
		Assert.True (intScalpel.StarParticle.activeSelf);
		Assert.Equal (0f, intScalpel.NextTool.transform.position.x);
		Assert.Equal (-8f, intScalpel.transform.position.x);
	}

	[Fact]
	public void WipingFadesTheBloodAndFillsTheBarThenTheNextToolComes ()
	{
		var tissue = Tool<DragTissue> (1.15f, -3.81f);
		tissue.Buttons = Row ("Buttons", 5);
		Fill (tissue);
		tissue.Blood.transform.position = new Vector3 (0.5f, 0.5f);
		Host.Press (tissue.gameObject);
		Host.Drag (tissue.Blood.transform.position);
		// After 1 s of wiping, the sound plays, the blood is about 0.3 to 0.5 opaque and the bar
		// is past 1.5. At 1.8 s, on release, the next tool comes, the bar hides and the button's
		// ScaleTo stops.
		Host.Run (1f);
		Assert.True (tissue.GetComponent<AudioSource> ().enabled);
		Assert.InRange (Alpha (tissue.Blood), 0.3f, 0.5f);
		Assert.True (tissue.pbar.transform.GetChild (0).localScale.y > 1.5f);
		Assert.False (tissue.NextTool.activeSelf);
		Host.Run (0.8f);
		Host.Release ();
		Assert.True (tissue.NextTool.activeSelf);
		Assert.False (tissue.pbar.activeSelf);
		Assert.False (tissue.button.GetComponent<ScaleTo> ().enabled);
		Host.Run (1.1f);
		Assert.Equal (-6.77f, tissue.Buttons.transform.GetChild (2).position.y);
		Assert.Equal (-4.02f, tissue.Buttons.transform.GetChild (4).position.y);
		Assert.False (tissue.gameObject.activeSelf);
	}

	static NeedelScript Needle (bool isInternal)
	{
		var needle = Tool<NeedelScript> (-1.87f, -4f);
		needle.isInternal = isInternal;
		needle.WoundS = Row ("WoundS", 3, active: false);
		// Only the first wound stage starts shown. Each stitch moves on to the next of the three.
		needle.WoundS.transform.GetChild (0).gameObject.SetActive (true);
		Fill (needle);
		needle.Cut.transform.position = new Vector3 (0f, 2f);
		return needle;
	}

	static GameObject Stage (NeedelScript needle, int i) => needle.WoundS.transform.GetChild (i).gameObject;

	[Fact]
	public void EachStitchOutsideAddsAStageAndTheLastShowsTheBandage ()
	{
		var needle = Needle (false);
		DragOnto (needle.gameObject, needle.NeedelPoint);
		// An outside stitch swaps stage 0 for stage 1, sends the needle back to its tray spot and
		// moves the needle point from y 2 to y 1. The second stitch shows stage 2 and the bandage.
		Host.Run (1.3f);
		Assert.True (Stage (needle, 1).activeSelf);
		Assert.False (Stage (needle, 0).activeSelf || needle.Bandage.activeSelf);
		Assert.Equal (new Vector3 (-1.87f, -4f), needle.transform.position);
		Assert.Equal (new Vector3 (0f, 1f), needle.NeedelPoint.transform.position);
		DragOnto (needle.gameObject, needle.NeedelPoint);
		Host.Run (1.3f);
		Assert.True (Stage (needle, 2).activeSelf && needle.Bandage.activeSelf);
		Assert.False (needle.gameObject.activeSelf);
		Assert.True (needle.nextButton.GetComponent<ScaleTo> ().enabled);
	}

	[Fact]
	public void InternalStitchesFollowTheWoundPointsKeepEachStageAndEndWithTheChildren ()
	{
		var needle = Needle (true);
		Host.Press (needle.gameObject);
		// Inside, pressing the needle puts its point on the next stage. Stages stay shown, and
		// count records stitches made, 1 after the first.
		Assert.Equal (Stage (needle, 1).transform.position, needle.NeedelPoint.transform.position);
		Host.Release ();
		DragOnto (needle.gameObject, needle.NeedelPoint);
		Host.Run (1.3f);
		Assert.True (Stage (needle, 0).activeSelf && Stage (needle, 1).activeSelf);
		Assert.False (needle.Bandage.activeSelf);
		Assert.Equal (1, needle.count);
		DragOnto (needle.gameObject, needle.NeedelPoint);
		Assert.Equal (Stage (needle, 2).transform.position, needle.NeedelPoint.transform.position);
		Host.Run (1.3f);
		Assert.True (needle.Bandage.activeSelf);
		Assert.False (needle.gameObject.activeSelf);
	}

	[Fact]
	public void SixSkinStitchesStopTheClockAndBringTheBalloons ()
	{
		var needle = Tool<KSNeedelScript> (0f, -4.35f);
		needle.WoundS = Row ("WoundS", 7, active: false);
		needle.Clock = Clock ();
		Fill (needle);
		needle.NeedelPoint.transform.position = new Vector3 (0f, 2f);
		needle.Next.SetActive (true);
		// Six stitches show children 1 to 6 of the seven wound stages. The balloons appear only
		// after the sixth, when the clock stops.
		for (int i = 0; i < 6; i++) {
			Assert.False (needle.Baloons.activeSelf);
			DragOnto (needle.gameObject, needle.NeedelPoint);
			Host.Run (0.7f);
			Assert.True (needle.WoundS.transform.GetChild (i + 1).gameObject.activeSelf);
		}
		Assert.True (needle.Baloons.activeSelf && Stopped (needle.Clock));
		Assert.False (needle.gameObject.activeSelf);
		Host.Run (1.1f);
		// 1.1 s after the last stitch the next button reaches x 2.52.
		Assert.Equal (2.52f, needle.Next.transform.position.x);
	}

	[Fact]
	public void NeedleSewsEachStitchThenTheTongsCome ()
	{
		var needle = Tool<DragNeedle> (-1.32f, -4.63f);
		needle.stitches = Row ("Stitches", 2, active: false);
		Fill (needle);
		DragOnto (needle.gameObject, needle.Pointer);
		// The first stitch shows stitches child 0 and returns the needle to its tray. The tongs
		// come only 2.1 s after the second.
		Host.Run (1.2f);
		Assert.True (needle.stitches.transform.GetChild (0).gameObject.activeSelf);
		Assert.Equal (new Vector3 (-1.32f, -4.63f), needle.transform.position);
		DragOnto (needle.gameObject, needle.Pointer);
		Host.Run (1.1f);
		Assert.True (needle.stitches.transform.GetChild (1).gameObject.activeSelf);
		Assert.False (needle.Tongs.activeSelf);
		Host.Run (1f);
		Assert.True (needle.Tongs.activeSelf && needle.NextButton.GetComponent<ScaleTo> ().enabled);
		Assert.False (needle.gameObject.activeSelf);
	}

	[Fact]
	public void BandageAppliedStopsTheClockAndItsAdOpensThePopUp ()
	{
		var bandage = Bandage ();
		DragOnto (bandage.gameObject, bandage.Pointer);
		// The clock is still running at 1.4 s and stopped by 1.6 s. It is then moved off to x 15
		// while the balloons show.
		Host.Run (1.4f);
		Assert.False (Stopped (bandage.Clock));
		Host.Run (0.2f);
		Assert.True (Stopped (bandage.Clock) && bandage.Baloons.activeSelf);
		Assert.Equal (15f, bandage.Clock.transform.position.x);
		Host.Run (1f);
		Assert.Equal (2.53f, bandage.NextButton.transform.position.x);
		Assert.Equal (new Vector3 (1.92f, -4.01f), bandage.transform.position);
		// ShowAd logs the bandage event, opens the popup after 0.6 s and removes the DragBandage
		// component.
		Host.Tap (Button ("Next", bandage.gameObject, "ShowAd"));
		Assert.Contains ("Event drag_bandage", Printed);
		Host.Run (0.6f);
		Assert.True (bandage.PopUp.activeSelf);
		Assert.Null (bandage.GetComponent<DragBandage> ());
	}

	[Fact]
	public void CreamOnTheWoundFadesItThenTheStepEnds ()
	{
		var cream = Tool<DragCreame> (0f, -4.04f);
		Make ("Drops", cream.gameObject, active: false);
		cream.Clock = Clock ();
		Fill (cream);
		cream.Wound.transform.position = new Vector3 (0.5f, 1f);
		cream.Wound.SetActive (true);
		cream.NextButton.SetActive (true);
		// On the drop the cream's first child, the drops, shows at once. The wound is about half
		// faded at 1 s, and the clock stops by 2.2 s.
		DragOnto (cream.gameObject, cream.Wound);
		Assert.True (cream.transform.GetChild (0).gameObject.activeSelf);
		Host.Run (1f);
		Assert.InRange (Alpha (cream.Wound), 0.4f, 0.6f);
		Assert.False (Stopped (cream.Clock));
		Host.Run (1.2f);
		Assert.True (Stopped (cream.Clock) && cream.Baloons.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (2.56f, cream.NextButton.transform.position.x);
		// By 3.3 s the next button is at x 2.56 and the cream component has been destroyed.
		Assert.True (cream == null);
	}
}
