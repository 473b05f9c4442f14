/*
 * Drives the surgery tools and scene scripts with presses, drags, releases and taps on the stepped
 * host, then checks positions, scales, active flags and components at set times. Tool builds each
 * tool with the parts it looks up. Fill gives its unset object fields hidden placeholders, and
 * each test switches on the placeholders it expects to move. Run advances the host by seconds, so
 * each check depends on the time added up since the last interaction.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InternalToolTests : GameTest
{
	// Press on the tool, drag it to a point and release.
	static void DragTo (MonoBehaviour tool, Vector3 point)
	{
		Host.Press (tool.gameObject);
		Host.Drag (point);
		Host.Step ();
		Host.Release ();
	}

	/// <summary>
	/// Row makes bare children. This adds a BoxCollider to each and returns the same row, so it can
	/// wrap a Row call.
	/// </summary>
	static GameObject WithColliders (GameObject row)
	{
		for (int i = 0; i < row.transform.childCount; i++)
			Child (row, i).AddComponent<BoxCollider> ();
		return row;
	}

	[Fact]
	public void LaserShrinksEachGermInOrderThenHandsOver ()
	{
		var laser = Tool<DragLazer> (0f, -4.24f);
		// Fill only fills GameObject fields that are still null, so the children and rows set
		// before it are kept.
		Make ("Beam", laser.gameObject).AddComponent<BoxCollider> ();
		Make ("Effect", laser.gameObject, active: false);
		laser.germs = WithColliders (Row ("Germs", 2, spacing: 2f));
		laser.Gpointers = Row ("Pointers", 2);
		foreach (var i in new [] { 0, 1 })
			Child (laser.Gpointers, i).AddComponent<MeshRenderer> ();
		Fill (laser);
		var germs = laser.germs;
		Host.Press (laser.gameObject);
		// Lasing germ 1 first leaves it at full scale after 0.5 s, so germ 0 has to go first.
		Host.Drag (Child (germs, 1).transform.position);
		Host.Run (0.5f);
		Assert.Equal (1f, Child (germs, 1).transform.localScale.x);
		Host.Drag (Child (germs, 0).transform.position);
		Host.Run (0.5f);
		Assert.True (Child (germs, 0).transform.localScale.x < 0.8f);
		// 0.5 + 0.8 = 1.3 s of lasing hides germ 0, so germ 1 is also given 1.3 s.
		Host.Run (0.8f);
		Assert.False (Child (germs, 0).activeSelf);
		Assert.False (Child (laser.Gpointers, 0).GetComponent<MeshRenderer> ().enabled);
		Host.Drag (Child (germs, 1).transform.position);
		Host.Run (1.3f);
		Host.Release ();
		Assert.False (Child (germs, 1).activeSelf);
		Assert.True (laser.NextTool.activeSelf && laser.StarParticles.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (0f, laser.NextTool.transform.position.x);
		// Destroyed objects compare equal to null through Unity's overloaded ==, so these checks
		// use == rather than Assert.Null.
		Assert.True (laser == null && germs == null);
	}

	[Fact]
	public void TappedGermsShrinkAwayAndOnlyAllEightBringTheHook ()
	{
		var germs = Row ("Germs", 8);
		var hook = Make ("Hook", null, 8f);
		var stars = Make ("Stars", active: false);
		var sound = Make ("GermSound");
		sound.AddComponent<AudioSource> ();
		foreach (var i in Enumerable.Range (0, 8)) {
			Child (germs, i).AddComponent<AudioSource> ();
			var smash = Child (germs, i).AddComponent<GermSmashing> ();
			(smash.Germs, smash.Hook, smash.StarParticle, smash.GermSound) = (germs, hook, stars, sound);
		}
		Host.Step ();
		// Seven taps and 0.6 s hide the seventh germ but leave the stars off; only the eighth tap
		// brings them.
		for (int i = 0; i < 7; i++)
			Host.Tap (Child (germs, i));
		Host.Run (0.6f);
		Assert.False (Child (germs, 6).activeSelf);
		Assert.False (stars.activeSelf);
		Host.Tap (Child (germs, 7));
		Host.Run (0.3f);
		Assert.InRange (Child (germs, 7).transform.localScale.x, 0.01f, 0.6f);
		Host.Run (0.8f);
		Assert.True (stars.activeSelf);
		Assert.False (sound.GetComponent<AudioSource> ().enabled);
		// 1.1 s after the last tap the stars show, the sound is off, and the hook has come from x
		// 8 to 0.
		Assert.Equal (0f, hook.transform.position.x);
	}

	[Fact]
	public void GermsWanderAndTurnBackAtEachBound ()
	{
		// Bound markers named xMin, xMax, yMin and yMax sit at x ±3 and y ±2 around the germ's
		// start.
		foreach (var (name, x, y) in new [] { ("xMin", -3f, 0f), ("xMax", 3f, 0f), ("yMin", 0f, -2f), ("yMax", 0f, 2f) })
			Make (name, null, x, y);
		var germ = Make ("Germ").AddComponent<Germ> ();
		Host.Run (0.5f);
		Assert.NotEqual (new Vector3 (0f, 0f), germ.transform.position);
		// Each case puts the germ half a unit past one bound. For example, at x 3.5 past xMax 3,
		// one step must lower x, so moved times -1 is positive.
		foreach (var (x, y, inward) in new [] { (3.5f, 0f, -1f), (-3.5f, 0f, 1f), (0f, 2.5f, -1f), (0f, -2.5f, 1f) }) {
			germ.transform.localPosition = new Vector3 (x, y);
			Host.Step ();
			var moved = x != 0f ? germ.transform.localPosition.x - x : germ.transform.localPosition.y - y;
			Assert.True (moved * inward > 0f);
		}
	}

	[Fact]
	public void SyringeDrainsEachWoundOnceAndLeavesAfterTheFourth ()
	{
		var syringe = Tool<DragInjSuck> (0f, -4f);
		(syringe.InjectionCollider = Make ("Tip", syringe.gameObject)).AddComponent<BoxCollider> ();
		syringe.Wounds = WithColliders (Row ("Wounds", 4, spacing: 2f));
		foreach (var i in Enumerable.Range (0, 4))
			Make ("Hint", Child (syringe.Wounds, i), active: false).AddComponent<MeshRenderer> ();
		Fill (syringe);
		foreach (var shown in new [] { syringe.Pullar, syringe.Filler, syringe.NextTool })
			shown.SetActive (true);
		syringe.NextTool.transform.position = new Vector3 (8f, 0f);
		// The tip touches wounds 0 and 1 at once, yet one drag drains one wound.
		Child (syringe.Wounds, 1).transform.localPosition = new Vector3 (0.3f, -0.5f);
		// Each pair is the wound dragged to and the drained count after it. Wound 1 appears twice
		// with the count staying at 2, which shows that a drained wound does not drain another.
		foreach (var (i, drained) in new [] { (0, 1), (1, 2), (1, 2), (2, 3) }) {
			DragTo (syringe, Child (syringe.Wounds, i).transform.position);
			Host.Run (1.4f);
			Assert.Equal (0f, Child (syringe.Wounds, i).transform.localScale.x);
			Assert.Equal (drained, Enumerable.Range (0, 4).Count (w => Child (syringe.Wounds, w).transform.localScale.x == 0f));
		}
		Assert.Equal (new Vector3 (0f, -4f), syringe.transform.position);
		DragTo (syringe, Child (syringe.Wounds, 3).transform.position);
		// The fourth drain brings the stars after 1.1 s. Half a second later the next tool is at x
		// 0 and the syringe is destroyed.
		Host.Run (1.1f);
		Assert.True (syringe.StarParticles.activeSelf);
		Host.Run (0.5f);
		Assert.Equal (0f, syringe.NextTool.transform.position.x);
		Assert.True (syringe == null);
	}

	[Fact]
	public void RetractorPlacedTwiceSpreadsBothAndBringsTheNextTool ()
	{
		var retractor = Tool<DragRetracter> (0f, -4.05f);
		retractor.openers = Row ("Openers", 2, active: false, spacing: 2f);
		Fill (retractor);
		retractor.NextTool.SetActive (true);
		retractor.NextTool.transform.position = new Vector3 (8f, 0f);
		// Dropping on opener 1 first leaves it hidden; the first real placement then shows opener
		// 0.
		DragTo (retractor, Child (retractor.openers, 1).transform.position);
		Assert.False (Child (retractor.openers, 1).activeSelf);
		Host.Run (0.3f);
		DragOnto (retractor.gameObject, retractor.pointer);
		Assert.True (Child (retractor.openers, 0).activeSelf);
		// After the first placement the sprite's x scale is -1, mirrored.
		Assert.Equal (-1f, retractor.GetComponent<tk2dSprite> ().scale.x);
		Host.Run (0.3f);
		Assert.Equal (new Vector3 (0f, -4.05f), retractor.transform.position);
		DragOnto (retractor.gameObject, retractor.pointer);
		Assert.True (Child (retractor.openers, 1).activeSelf && retractor.SkinOpening.activeSelf);
		Host.Run (1.05f);
		// 1.05 s after the second drop, opener 0 is at (-2.19, 0.1899) and the stars show. 0.8 s
		// later the next tool is at x 0.
		Assert.Equal (new Vector3 (-2.19f, 0.1899f), Child (retractor.openers, 0).transform.position);
		Assert.True (retractor.StarParticles.activeSelf);
		Host.Run (0.8f);
		Assert.Equal (0f, retractor.NextTool.transform.position.x);
	}

	[Fact]
	public void OpenersPlacedFourTimesSpreadStopTheClockAndBringTheNextButton ()
	{
		var opener = Tool<DragOpener> (2f, -4f);
		opener.openers = Row ("Openers", 4, active: false, spacing: 2f);
		foreach (var i in Enumerable.Range (0, 4))
			Child (opener.openers, i).AddComponent<tk2dSprite> ();
		opener.Clock = Clock ();
		(opener.posx, opener.posy) = (2f, -4f);
		Fill (opener);
		opener.NextButton.SetActive (true);
		// Opener 1 out of turn stays hidden. The loop then places openers 0 to 3 in order, 0.2 s
		// apart, and the opener is back at posx, posy right after each drop.
		DragTo (opener, Child (opener.openers, 1).transform.position);
		Assert.False (Child (opener.openers, 1).activeSelf);
		for (int i = 0; i < 4; i++) {
			Host.Run (0.2f);
			DragOnto (opener.gameObject, opener.Pointer);
			Assert.True (Child (opener.openers, i).activeSelf);
			Assert.Equal (new Vector3 (2f, -4f), opener.transform.position);
		}
		Assert.True (Stopped (opener.Clock) && opener.SkinOpening.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (2.41f, Child (opener.openers, 0).transform.localPosition.x);
		// Euler angles are read back from a quaternion, so the angle is compared to three
		// decimals.
		Assert.Equal (26.9f, Child (opener.openers, 3).transform.localRotation.eulerAngles.z, 3);
		Assert.True (opener.Baloons.activeSelf);
		Host.Run (1f);
		Assert.Equal (2.57f, opener.NextButton.transform.position.x);
		Assert.True (opener == null);
	}

	[Fact]
	public void StentPlacedClosesTheSkinAndArmsTheFirstOpener ()
	{
		var stent = Tool<DragStent> (0f, -4.24f);
		// The opener buttons send onOpenerClick to the stent. Opener 0's button starts disabled so
		// the test can see it being enabled.
		stent.Openers = Row ("Openers", 2, target: stent.gameObject, message: "onOpenerClick");
		Child (stent.Openers, 0).GetComponent<tk2dButton> ().enabled = false;
		Fill (stent);
		stent.SkinOpening.SetActive (true);
		DragOnto (stent.gameObject, stent.Pointer);
		// The drop snaps the stent to (-0.79, 0.33). 1.1 s later the skin swaps to closing, and
		// the pointer sits on opener 0, whose button is now enabled.
		Assert.Equal (new Vector3 (-0.79f, 0.33f), stent.transform.position);
		Host.Run (1.1f);
		Assert.False (stent.SkinOpening.activeSelf || stent.gameObject.activeSelf);
		Assert.True (stent.SkinClosing.activeSelf && stent.Pointer.activeSelf);
		Assert.True (Child (stent.Openers, 0).GetComponent<tk2dButton> ().enabled);
		Assert.Equal (Child (stent.Openers, 0).transform.position, stent.Pointer.transform.position);
	}

	[Fact]
	public void SkinCutterPlaysItsCutThenTheSkinSlidesOffAndSuctionComes ()
	{
		var cutter = Tool<DragSkinCutter> (0f, -4.28f);
		Make ("Blade", cutter.gameObject).AddComponent<BoxCollider> ();
		cutter.GetComponent<Animator> ().enabled = false;
		Fill (cutter);
		foreach (var moved in new [] { cutter.SkinLayer, cutter.Hook, cutter.SkinToHold, cutter.Suction })
			moved.SetActive (true);
		DragOnto (cutter.gameObject, cutter.Pointer);
		Assert.True (cutter.GetComponent<Animator> ().enabled);
		Host.Run (4.1f);
		// At 4.1 s the sorting order is 14 and the skin layer is still at x 0. By 8.1 s the skin
		// and hook are at x 9, the suction at 0, the cutter at -8, and the animator is off.
		Assert.Equal (14, cutter.GetComponent<tk2dSprite> ().SortingOrder);
		Assert.Equal (0f, cutter.SkinLayer.transform.position.x);
		Host.Run (4f);
		Assert.Equal (9f, cutter.SkinLayer.transform.position.x);
		Assert.Equal (9f, cutter.Hook.transform.position.x);
		Assert.Equal (0f, cutter.Suction.transform.position.x);
		Assert.Equal (-8f, cutter.transform.position.x);
		Assert.False (cutter.GetComponent<Animator> ().enabled);
	}

	static DragPicker Picker (bool isInternal2)
	{
		var picker = Tool<DragPicker> (-2.11f, -4.67f);
		Make ("Pulled", picker.gameObject, active: false).AddComponent<tk2dSprite> ();
		picker.isInternal2 = isInternal2;
		picker.layers = Row ("Layers", 2);
		picker.lungs = Row ("Lungs", 2);
		picker.Clock = Clock ();
		Fill (picker);
		foreach (var moved in new [] { picker.ribstray, picker.rib, picker.NextButton })
			moved.SetActive (true);
		return picker;
	}

	// One pull: press, drop on the pointer, then the tool's slide.
	static void Pull (DragPicker picker)
	{
		// The picker is reactivated first because some pulls leave it hidden, as the second pull
		// does.
		picker.gameObject.SetActive (true);
		DragOnto (picker.gameObject, picker.Pointer);
		Host.Run (1.6f);
	}

	[Fact]
	public void PickerPullsTheLayersAndEachSecondPullBringsTheNextStage ()
	{
		var picker = Picker (false);
		Pull (picker);
		Assert.Equal (5.75f, picker.layers.transform.GetChild (1).position.x, 4);
		Pull (picker);
		// Pull two brings the cutter with its button pulsing and hides the picker and the scissor.
		// The picker's x scale stays -1 until pull three.
		Assert.True (picker.Cutter.activeSelf && picker.CutterButton.GetComponent<ScaleTo> ().enabled);
		Assert.False (picker.gameObject.activeSelf || picker.Scissor.activeSelf);
		Assert.Equal (-1f, picker.GetComponent<tk2dSprite> ().scale.x);
		Pull (picker);
		Assert.Equal (1f, picker.GetComponent<tk2dSprite> ().scale.x);
		Pull (picker);
		// Pull four brings the scissor. Pulls five and six, plus 1 s, move the rib tray to x -2
		// and lung 0 to -2.22.
		Assert.True (picker.Scissor.activeSelf && picker.ScissorButton.GetComponent<ScaleTo> ().enabled);
		Pull (picker);
		Pull (picker);
		Host.Run (1f);
		Assert.Equal (-2f, picker.ribstray.transform.position.x);
		Assert.Equal (-2.22f, picker.lungs.transform.GetChild (0).position.x);
		Pull (picker);
		Pull (picker);
		// Pulls seven and eight end the run: the clock stops and the balloons show. After 1 s the
		// next button is at x 2.57 and layer 0 at -3.19.
		Assert.True (Stopped (picker.Clock) && picker.Baloons.activeSelf);
		Host.Run (1f);
		Assert.Equal (2.52f, picker.NextButton.transform.position.x);
		Assert.Equal (-3.19f, picker.layers.transform.GetChild (0).position.x);
	}

	[Fact]
	public void TheSecondScenesPickerStartsAtTheFifthPull ()
	{
		var picker = Picker (true);
		// Pressing puts the pointer at (3, 0). Releasing without a drop and waiting 0.3 s leaves
		// the picker at (-1.54, -4.67), not at its built x of -2.11.
		Host.Press (picker.gameObject);
		Assert.Equal (new Vector3 (3f, 0f), picker.Pointer.transform.position);
		Host.Release ();
		Host.Run (0.3f);
		Assert.Equal (new Vector3 (-1.54f, -4.67f), picker.transform.position);
		// Four pulls finish this run. After two, the rib is at x -2 and neither the cutter nor the
		// scissor has appeared.
		Pull (picker);
		Pull (picker);
		Host.Run (1f);
		Assert.Equal (-2f, picker.rib.transform.position.x);
		Assert.False (picker.Cutter.activeSelf || picker.Scissor.activeSelf);
		Pull (picker);
		Pull (picker);
		Assert.True (Stopped (picker.Clock) && picker.Baloons.activeSelf);
	}

	[Fact]
	public void CutterCutsEachPointerInOrderWithItsPoseThenTheRibsDropIntoTheTray ()
	{
		var cutter = Tool<DragCutter> (0.09f, -4.77f);
		// Eight pointers 0.5 apart, in a row placed at (-1.75, 1), span x -1.75 to 1.75. The first
		// drag goes to pointer 7, out of turn, so the animation stays hidden.
		cutter.Pointers = WithColliders (Row ("Pointers", 8, active: false, spacing: 0.5f));
		cutter.Pointers.transform.position = new Vector3 (-1.75f, 1f);
		Fill (cutter);
		foreach (var moved in new [] { cutter.Tray, cutter.Ribs })
			moved.SetActive (true);
		var anim = cutter.CutterAnim.transform;
		DragTo (cutter, new Vector3 (1.75f, 1f));
		Assert.False (cutter.CutterAnim.activeSelf);
		Host.Run (0.3f);
		for (int i = 0; i < 8; i++) {
			var spot = Child (cutter.Pointers, i).transform.position;
			DragOnto (cutter.gameObject, Child (cutter.Pointers, i));
			Assert.True (cutter.CutterAnim.activeSelf);
			// The pose depends on the pointer. Pointers 0 and 6 use fixed spots. Pointers 1 to 5
			// sit 0.5 left and 0.6 below at 322°, and pointer 7 sits 0.5 right and 0.6 below at
			// 38°. For example, pointer 3 at (-0.25, 1) gives (-0.75, 0.4).
			var (rotation, x, y) = i == 0 ? (90f, -0.02f, -2.12f) : i == 6 ? (0f, -0.72f, 2.95f) : i < 6 ? (322f, spot.x - 0.5f, spot.y - 0.6f) : (38f, spot.x + 0.5f, spot.y - 0.6f);
			Assert.Equal (rotation, anim.localRotation.eulerAngles.z, 3);
			Assert.Equal (new Vector3 (x, y), anim.position);
			Host.Run (1.6f);
		}
		Assert.True (cutter.StarParticles.activeSelf);
		// 1 s after the stars the next tool shows and the ribs draw at order 15. 1.1 s later the
		// ribs and the cutter are destroyed and tray child 0 shows.
		Host.Run (1f);
		Assert.True (cutter.NextTool.activeSelf);
		Assert.Equal (15, cutter.Ribs.GetComponent<tk2dSprite> ().SortingOrder);
		Host.Run (1.1f);
		Assert.True (cutter.Ribs == null && cutter == null);
		Assert.True (Child (cutter.Tray, 0).activeSelf);
	}

	[Fact]
	public void ScissorsCutFourTimesThenTheHeartDropsAndTheVeinsTrayComes ()
	{
		var scissors = Tool<DragScissor> (1.82f, -4.16f);
		Make ("Blade", scissors.gameObject).AddComponent<BoxCollider> ();
		scissors.Pointers = WithColliders (Row ("Pointers", 4, active: false, spacing: 2f));
		Fill (scissors);
		foreach (var moved in new [] { scissors.Tray, scissors.VeinsTray, scissors.Heart, scissors.Buttons })
			moved.SetActive (true);
		DragTo (scissors, Child (scissors.Pointers, 1).transform.position);
		Assert.False (scissors.ScissorAnim.activeSelf);
		Host.Run (0.3f);
		for (int i = 0; i < 4; i++) {
			DragOnto (scissors.gameObject, Child (scissors.Pointers, i));
			// Each cut puts the animation 0.4 below its pointer, and each cut is given 2.2 s.
			Assert.Equal (Child (scissors.Pointers, i).transform.position - new Vector3 (0f, 0.4f), scissors.ScissorAnim.transform.position);
			Host.Run (2.2f);
		}
		Assert.True (scissors.StarParticle.activeSelf);
		Host.Run (1f);
		// 1 s after the stars the tray is at x -1.69 and the buttons at y -2.51. 1.1 s later the
		// heart and scissors are destroyed, and 1 s after that the veins tray is at x -1.32.
		Assert.Equal (-1.69f, scissors.Tray.transform.position.x);
		Assert.Equal (-2.51f, scissors.Buttons.transform.position.y);
		Host.Run (1.1f);
		Assert.True (scissors.Heart == null && scissors == null);
		Host.Run (1f);
		Assert.Equal (-1.32f, scissors.VeinsTray.transform.position.x);
	}

	[Fact]
	public void RibFittedBringsThePinAndTheNextButtonPulse ()
	{
		var rib = Fill (Tool<DragRibs> (-2f, -2.6f));
		rib.tray.SetActive (true);
		DragOnto (rib.gameObject, rib.Pointer);
		// The drop snaps the rib to (0.08, 0.67) at sorting order 6. 1.1 s later the pin shows and
		// the next button pulses, and after another second the tray is at x -10.
		Assert.Equal (new Vector3 (0.08f, 0.67f), rib.transform.position);
		Assert.Equal (6, rib.GetComponent<tk2dSprite> ().SortingOrder);
		Host.Run (1.1f);
		Assert.True (rib.pin.activeSelf && rib.nextbutton.GetComponent<ScaleTo> ().enabled);
		Host.Run (1f);
		Assert.Equal (-10f, rib.tray.transform.position.x);
	}

	[Fact]
	public void HeartFittedStopsTheClockAndBringsTheBalloons ()
	{
		var heart = Tool<DragHeart> (1.57f, -3.69f);
		Make ("Held", heart.gameObject, active: false).AddComponent<tk2dSprite> ();
		heart.Clock = Clock ();
		Fill (heart);
		foreach (var moved in new [] { heart.ecg, heart.tray, heart.veins, heart.nextbutton })
			moved.SetActive (true);
		DragOnto (heart.gameObject, heart.Pointer);
		Assert.Equal (new Vector3 (0.67f, 1.24f), heart.transform.position);
		// 1.1 s after the drop the clock is stopped but the balloons wait. They come with the tray
		// at x 10 one second later.
		Host.Run (1.1f);
		Assert.True (Stopped (heart.Clock));
		Assert.False (heart.Baloons.activeSelf);
		Host.Run (1f);
		Assert.Equal (10f, heart.tray.transform.position.x);
		Assert.True (heart.Baloons.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (2.57f, heart.nextbutton.transform.position.x);
	}

	[Fact]
	public void FourVeinsPlacedBringTheEcgAndHeartAndResetTheCounter ()
	{
		// Left by an earlier visit that ended before the fourth vein.
		GameManager.Instance.veinCounter = 2;
		var veins = new DragVein [4];
		for (int i = 0; i < 4; i++) {
			// Vein i starts at (i, -4), which is also its PosX, PosY, and aims at (i - 1.5, 1);
			// vein 2, for example, aims at (0.5, 1).
			var vein = veins [i] = Tool<DragVein> (i, -4f);
			(vein.PosX, vein.PosY, vein.pointposx, vein.pointposy) = (i, -4f, i - 1.5f, 1f);
			// Veins 1 to 3 reuse vein 0's pointer, trays, ECG, heart and stars. Fill skips fields
			// that are set, so these six objects are built once, for vein 0.
			if (i > 0)
				(vein.Pointer, vein.veintray, vein.ecg, vein.hearttray, vein.heart, vein.StarParticles) = (veins [0].Pointer, veins [0].veintray, veins [0].ecg, veins [0].hearttray, veins [0].heart, veins [0].StarParticles);
			Fill (vein);
		}
		var first = veins [0];
		foreach (var moved in new [] { first.veintray, first.ecg, first.hearttray, first.heart })
			moved.SetActive (true);
		// A drop off the pointer sends vein 1 straight back to (1, -4), with no wait.
		DragTo (veins [1], new Vector3 (3f, 3f));
		Assert.Equal (new Vector3 (1f, -4f), veins [1].transform.position);
		for (int i = 0; i < 3; i++) {
			DragOnto (veins [i].gameObject, first.Pointer);
			Assert.False (veins [i].gameObject.activeSelf);
		}
		// After three drops the counter reads 3 rather than building on the 2 set at the start,
		// and the ECG has not moved.
		Assert.Equal (3, GameManager.Instance.veinCounter);
		Assert.Equal (0f, first.ecg.transform.position.x);
		DragOnto (veins [3].gameObject, first.Pointer);
		Assert.True (veins [3].heartvein.activeSelf);
		// 1.1 s after the fourth drop the ECG is at x -1.69 with child 0 shown, and the counter is
		// 0. A second later the vein tray is destroyed.
		Host.Run (1.1f);
		Assert.Equal (-1.69f, first.ecg.transform.position.x);
		Assert.True (Child (first.ecg, 0).activeSelf);
		Assert.Equal (0, GameManager.Instance.veinCounter);
		Host.Run (1f);
		Assert.True (first.veintray == null);
	}

	[Fact]
	public void TongsOnTheHeartClampItThenTheHeartBeatsAndTheButtonsSwap ()
	{
		var tongs = Tool<DragTong> (1.03f, -3.96f);
		Make ("Tip", tongs.gameObject).AddComponent<BoxCollider> ();
		tongs.buttons = Make ("Buttons");
		for (int i = 0; i < 6; i++)
			TrayButton (i.ToString ()).transform.SetParent (tongs.buttons.transform);
		Fill (tongs);
		tongs.Heart.transform.position = new Vector3 (0.5f, 1.5f);
		// A release off the heart first: the tongs go back and can still clamp.
		Host.Press (tongs.gameObject);
		Host.Drag (new Vector3 (-3f, 0f));
		Host.Step ();
		Host.Release ();
		Host.Run (0.3f);
		// The clamp shows the tong-on-heart object, and its animator starts 1.1 s later. By 3.1 s
		// the heart beats with sound and the clamp object is hidden.
		DragOnto (tongs.gameObject, tongs.Pointer);
		Assert.True (tongs.TongonHeart.activeSelf);
		Host.Run (1.1f);
		Assert.True (tongs.TongonHeart.GetComponent<Animator> ().enabled);
		Host.Run (2f);
		Assert.True (tongs.Heart.GetComponent<Animator> ().enabled && tongs.Heart.GetComponent<AudioSource> ().enabled);
		Assert.False (tongs.TongonHeart.activeSelf);
		Host.Run (2.1f);
		// By 5.2 s buttons 4 and 0 are at y -8.25 and -4.12, the pin shows, and the tongs are
		// hidden.
		Assert.Equal (-8.25f, Child (tongs.buttons, 4).transform.position.y);
		Assert.Equal (-4.12f, Child (tongs.buttons, 0).transform.position.y);
		Assert.True (tongs.pin.activeSelf);
		Assert.False (tongs.gameObject.activeSelf);
	}

	static T Retractors<T> (int count) where T : MonoBehaviour
	{
		var scene = Make ("Scene").AddComponent<T> ();
		// InternalSurgery1's handler is onRetracterClick and the other scenes' is
		// OnRetracterClick. Only button 0 starts enabled.
		var retractors = Row ("Retracters", count, target: scene.gameObject, message: typeof (T) == typeof (InternalSurgery1) ? "onRetracterClick" : "OnRetracterClick");
		for (int i = 1; i < count; i++)
			Child (retractors, i).GetComponent<tk2dButton> ().enabled = false;
		// The field is set by name through reflection because T is only known to be a
		// MonoBehaviour.
		typeof (T).GetField ("Retracters").SetValue (scene, retractors);
		return Fill (scene);
	}

	[Fact]
	public void RetractorTapsClearTheWoundInOrder ()
	{
		var scene = Retractors<StitchingScene> (4);
		scene.Buttons.SetActive (true);
		scene.Buttons.transform.position = new Vector3 (0f, -8f);
		Assert.True (scene.pointer.activeSelf);
		// The out-of-turn taps leave the pin hidden, and the pointer ends on retracter 3, whose
		// tap finishes the clearing.
		foreach (var i in new [] { 2, 0, 3, 1, 3, 2 })
			Host.Tap (Child (scene.Retracters, i));
		Assert.False (scene.Pin.activeSelf);
		Assert.Equal (Child (scene.Retracters, 3).transform.position, scene.pointer.transform.position);
		Host.Tap (Child (scene.Retracters, 3));
		Assert.False (scene.pointer.activeSelf);
		Assert.True (scene.Pin.activeSelf && scene.pinbutton.GetComponent<ScaleTo> ().enabled);
		Assert.True (scene.woundanim.GetComponent<Animator> ().enabled);
		// 1.1 s after the last tap the buttons rise from y -8 to 0, and the retracters go to x 9
		// and -9 in turn.
		Host.Run (1.1f);
		Assert.Equal (0f, scene.Buttons.transform.position.y);
		Assert.Equal (new [] { 9f, -9f, 9f, -9f }, Enumerable.Range (0, 4).Select (i => Child (scene.Retracters, i).transform.position.x));
	}

	[Fact]
	public void RetractorTapsKeepTheirOrderInTheOtherTwoScenes ()
	{
		var male = Retractors<MStitchingScene> (4);
		foreach (var i in new [] { 3, 0, 1, 2, 3 })
			Host.Tap (Child (male.Retracters, i));
		Assert.True (male.Pin.activeSelf);

		var first = Retractors<InternalSurgery1> (2);
		first.Needle.SetActive (true);
		// With two retracters, tapping 1 first does not start the skin closing. Tapping 0 moves
		// the pointer to (0.6, 0.41), and tapping 1 after that does start it.
		Host.Tap (Child (first.Retracters, 1));
		Assert.False (first.SkinClosing.GetComponent<Animator> ().enabled);
		Host.Tap (Child (first.Retracters, 0));
		Assert.Equal (new Vector3 (0.6f, 0.41f), first.pointer.transform.position);
		Host.Tap (Child (first.Retracters, 1));
		Assert.True (first.SkinClosing.GetComponent<Animator> ().enabled);
		// 1.1 s later the needle is at x 0, and the retracters have gone to x -8 and 8.
		Host.Run (1.1f);
		Assert.Equal (0f, first.Needle.transform.position.x);
		Assert.Equal (-8f, Child (first.Retracters, 0).transform.position.x);
		Assert.Equal (8f, Child (first.Retracters, 1).transform.position.x);
	}
}
