/*
 * Checks each check-up tool in turn. Each test builds the tool and the objects it drives in code,
 * drags the tool onto its pointer, runs timed frames with Host, and asserts positions, readings
 * and which objects are shown or destroyed. Pairs of Host.Run calls often bracket a timed event:
 * the first asserts it has not happened, the second that it has. Thermometer and Syringe are
 * internal builders; BpMachine and Mask also make the first drag, and Electrodes wires the two
 * electrodes together.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CheckUpToolTests : GameTest
{
	/// <summary>
	/// Each call makes a new button, named after its message and aimed at the script's object, and
	/// taps it, so the script gets the message as if a scene button had been pressed.
	/// </summary>
	static void Tap (MonoBehaviour script, string message) => Host.Tap (Button (message, script.gameObject, message));

	static bool Restored (GameObject button) =>
		button.GetComponent<MeshRenderer> ().enabled && button.GetComponent<ScaleTo> ().enabled && !button.transform.GetChild (0).gameObject.activeSelf;

	internal static DragThermometer Thermometer ()
	{
		var thermometer = Tool<DragThermometer> (-1.95f, -3.8f);
		Text (thermometer.gameObject);
		Make ("1", thermometer.gameObject, active: false);
		Make ("2", thermometer.gameObject, active: false);
		return Fill (thermometer);
	}

	[Fact]
	public void ThermometerReadsZeroToHundredThenTheStethoscopeComes ()
	{
		var thermometer = Thermometer ();
		var reading = thermometer.transform.GetChild (0).GetComponent<tk2dTextMesh> ();
		DragOnto (thermometer.gameObject, thermometer.Pointer);
		// Vector3 has no tolerance here: Equals compares each float exactly, so the drag must
		// leave the thermometer on exactly (-1.05, 0.76).
		Assert.Equal (new Vector3 (-1.05f, 0.76f), thermometer.transform.position);
		// The reading is not yet 100 at 4.9 s but is 100 at 5.7 s, so the count must end between
		// those times.
		Host.Run (4.9f);
		Assert.NotEqual ("100", reading.text);
		Assert.False (thermometer.StethoScop.activeSelf);
		Host.Run (0.8f);
		Assert.Equal ("100", reading.text);
		Assert.True (thermometer.StethoScop.activeSelf && thermometer.StarParticle.activeSelf);
		Assert.True (thermometer.nextButton.GetComponent<ScaleTo> ().enabled);
		Assert.False (thermometer.gameObject.activeSelf);
	}

	[Fact]
	public void StethoscopeOnTheChestBringsTheMonitorAndTheHeartbeatThenTheBpMachine ()
	{
		var stethoscope = Fill (Tool<StethoScript> (-0.2f, -3.78f));
		var monitor = stethoscope.StethoMachine;
		monitor.SetActive (true);
		monitor.transform.position = new Vector3 (8f, 0f);
		DragOnto (stethoscope.gameObject, stethoscope.StethoPoint);
		Assert.Equal (new Vector3 (0.41f, -0.99f), stethoscope.transform.position);
		Host.Run (0.9f);
		Assert.Equal (2.13f, monitor.transform.position.x);
		Assert.True (monitor.transform.GetChild (0).GetComponent<AudioSource> ().enabled);
		// The BP machine is hidden at 5.7 s and shown at 5.9 s, which brackets its arrival; by
		// then the monitor's sound must be off.
		Host.Run (4.8f);
		Assert.False (stethoscope.BPMachine.activeSelf);
		Host.Run (0.2f);
		Assert.True (stethoscope.BPMachine.activeSelf);
		Assert.False (monitor.transform.GetChild (0).GetComponent<AudioSource> ().enabled);
		Host.Run (0.6f);
		Assert.False (stethoscope.gameObject.activeSelf);
	}

	/// <summary>
	/// Sets up six buttons and a text mesh on the machine's first child, drags the cuff on and runs
	/// 0.6 s, so both blood-pressure tests start with the cuff placed.
	/// </summary>
	static DragBpMachine BpMachine ()
	{
		var cuff = Tool<DragBpMachine> (2.06f, -3.92f);
		cuff.Buttons = Row ("Buttons", 6);
		Fill (cuff);
		cuff.Machine.SetActive (true);
		cuff.Machine.transform.GetChild (0).gameObject.AddComponent<tk2dTextMesh> ();
		DragOnto (cuff.gameObject, cuff.Pointer);
		Host.Run (0.6f);
		return cuff;
	}

	[Fact]
	public void EightPumpsEndTheBloodPressureReading ()
	{
		var cuff = BpMachine ();
		Assert.Equal (-2.28f, cuff.Machine.transform.position.x);
		Assert.True (cuff.BpMachine.activeSelf);
		// Seven pumps 0.6 s apart must keep the reading open; the eighth, given 1.7 s, must end
		// it.
		for (int i = 0; i < 7; i++) {
			Tap (cuff, "ShowBpAnim");
			Host.Run (0.6f);
		}
		Assert.True (cuff.BpMachine.activeSelf);
		Tap (cuff, "ShowBpAnim");
		Host.Run (1.7f);
		Assert.Equal (-15f, cuff.Machine.transform.position.x);
		Assert.False (cuff.BpMachine.activeSelf || cuff.Pointer.activeSelf || cuff.gameObject.activeSelf);
		Assert.True (cuff.Cotton.activeSelf && cuff.button.GetComponent<MeshRenderer> ().enabled);
		Assert.Equal (-10f, cuff.Buttons.transform.GetChild (0).position.y);
		Assert.Equal (-4f, cuff.Buttons.transform.GetChild (5).position.y);
		// GetComponent skips destroyed components, so this is null only after the script has
		// destroyed its DragBpMachine and a frame end has passed.
		Assert.Null (cuff.GetComponent<DragBpMachine> ());
	}

	[Fact]
	public void TheDisplaysEighthRunAlsoEndsTheReading ()
	{
		var cuff = BpMachine ();
		for (int i = 0; i < 7; i++) {
			Tap (cuff, "ShowAnim");
			Host.Run (1f);
		}
		Assert.True (cuff.BpMachine.activeSelf);
		Tap (cuff, "ShowAnim");
		Host.Run (1.5f);
		Assert.Equal ("119", cuff.Machine.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text);
		Assert.False (cuff.BpMachine.activeSelf);
		Assert.True (cuff.Cotton.activeSelf);
	}

	/// <summary>
	/// The two electrodes name each other as ElectrodeAfterPick2, and only the first goes through
	/// Fill. Each public field of the second that is still null then takes the first's field of the
	/// same name, so the two share those objects.
	/// </summary>
	static (DragElectrode1, DragElectrode2) Electrodes ()
	{
		var one = Tool<DragElectrode1> (-0.9f, -3.67f);
		var two = Tool<DragElectrode2> (0.32f, -3.67f);
		one.ElectrodeAfterPick2 = two.gameObject;
		two.ElectrodeAfterPick2 = one.gameObject;
		Fill (one);
		foreach (var field in typeof (DragElectrode2).GetFields ().Where (f => f.GetValue (two) == null))
			field.SetValue (two, typeof (DragElectrode1).GetField (field.Name).GetValue (one));
		foreach (var shown in new [] { one.Machine, one.Background, one.Bottle, one.Picker, one.Cotton })
			shown.SetActive (true);
		// The machine waits at x 8 and the background starts fully transparent. Later checks of x
		// -0.3 and of alpha above 0.5 then show that it moved and faded in.
		one.Machine.transform.position = new Vector3 (8f, 0f);
		one.Background.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 0f);
		return (one, two);
	}

	[Fact]
	public void BothElectrodesPlacedBringTheMachineAndXrayThenTheNextTools ()
	{
		var (one, two) = Electrodes ();
		DragOnto (one.gameObject, one.Pointer);
		Assert.Equal (new Vector3 (-1.02f, 0.6f), one.transform.position);
		DragOnto (two.gameObject, two.Pointer);
		Host.Run (1.1f);
		Assert.Equal (-0.3f, one.Machine.transform.position.x);
		Assert.True (one.Xray.activeSelf);
		Assert.True (one.Background.GetComponent<tk2dSprite> ().color.a > 0.5f);
		Host.Run (1.1f);
		Assert.True (one.XrayPointer.activeSelf);
		Host.Run (3.6f);
		Assert.True (one.ToolParticle.activeSelf);
		Assert.False (one.Background.activeSelf);
		Assert.Equal (-8f, one.Machine.transform.position.x);
		Assert.Equal (-8f, one.transform.position.x);
		Assert.Equal (-2.09f, one.Bottle.transform.position.x);
		Assert.Equal (1.66f, one.Picker.transform.position.x);
		Assert.Equal (-0.33f, one.Cotton.transform.position.x);
	}

	[Fact]
	public void TheFirstElectrodePlacedOnlyLocksAndTheSecondWhicheverStartsTheMachine ()
	{
		var (one, two) = Electrodes ();
		// Placing the second electrode first must leave the machine at x 8. A drag toward (3, 3)
		// must then leave that electrode at (0.82, 0.89), and only placing the first starts the
		// machine.
		DragOnto (two.gameObject, two.Pointer);
		Host.Run (1.2f);
		Assert.Equal (8f, one.Machine.transform.position.x);
		Host.Press (two.gameObject);
		Host.Drag (new Vector3 (3f, 3f));
		Host.Step ();
		Assert.Equal (new Vector3 (0.82f, 0.89f), two.transform.position);
		Host.Release ();
		DragOnto (one.gameObject, one.Pointer);
		Host.Run (1.1f);
		Assert.Equal (-0.3f, one.Machine.transform.position.x);
		Assert.True (one.Xray.activeSelf);
	}

	[Fact]
	public void TappingTheBottleCapOpensThePicker ()
	{
		var cap = Make ("Cap");
		cap.AddComponent<BoxCollider> ();
		cap.AddComponent<AudioSource> ().enabled = false;
		var picker = Fill (cap.AddComponent<BottleCap> ()).Picker;
		// The picker's collider and the cap's sound are both off beforehand, so the asserts show
		// the tap turning them on.
		picker.GetComponent<BoxCollider> ().enabled = false;
		Host.Tap (cap);
		Assert.True (picker.GetComponent<BoxCollider> ().enabled && picker.GetComponent<ScaleTo> ().enabled);
		Assert.True (cap.GetComponent<AudioSource> ().enabled);
		Assert.False (cap.activeSelf);
	}

	internal static DragInjection Syringe (bool isSkincutting)
	{
		var syringe = Tool<DragInjection> (0.08f, -4.08f);
		syringe.isSkincutting = isSkincutting;
		for (int i = 0; i < 3; i++)
			Make (i.ToString (), syringe.gameObject).AddComponent<MeshRenderer> ();
		(syringe.InjectionCollider = Make ("Needle", syringe.gameObject)).AddComponent<BoxCollider> ();
		Fill (syringe);
		syringe.Pullar.SetActive (true);
		syringe.Filler.SetActive (true);
		syringe.DetEffect.transform.position = new Vector3 (0.5f, 0.5f);
		return syringe;
	}

	[Fact]
	public void InjectionTiltsInEmptiesThenTheMaskStepComes ()
	{
		var syringe = Syringe (false);
		DragOnto (syringe.gameObject, syringe.Pointer);
		Host.Run (1.1f);
		Assert.Equal (new Vector3 (1.5f, 1.3f), syringe.transform.position);
		// eulerAngles wraps into 0 to 360, so a rotation made as -236 also reads 124.
		Assert.Equal (124f, syringe.transform.localRotation.eulerAngles.z);
		Assert.True (syringe.GetComponent<AudioSource> ().enabled);
		Host.Run (1f);
		// Alpha between 0.2 and 0.8 after 2.1 s means the effect is partway, neither clear nor
		// solid.
		Assert.InRange (syringe.DetEffect.GetComponent<tk2dSprite> ().color.a, 0.2f, 0.8f);
		Assert.False (syringe.Mask.activeSelf);
		Host.Run (0.7f);
		Assert.True (syringe.Mask.activeSelf && syringe.StarParticle.activeSelf);
		Assert.False (syringe.DetEffect.activeSelf || syringe.gameObject.activeSelf);
		Assert.True (syringe.nextButton.GetComponent<ScaleTo> ().enabled);
	}

	/// <summary>
	/// Also drags the mask onto its pointer, so callers start with it placed; the oxygen machine
	/// waits at x 8.
	/// </summary>
	static DragMask Mask ()
	{
		var mask = Tool<DragMask> (2f, -4.25f);
		(mask.MaskCollider = Make ("Edge", mask.gameObject)).AddComponent<BoxCollider> ();
		Fill (mask);
		mask.OxyMachine.SetActive (true);
		mask.OxyMachine.transform.position = new Vector3 (8f, 0f);
		DragOnto (mask.gameObject, mask.Pointer);
		return mask;
	}

	[Fact]
	public void MaskOnTheFaceBringsOxygenAndTheMachineTapEndsTheStep ()
	{
		var mask = Mask ();
		Assert.Equal (new Vector3 (0.06f, 0.19f), mask.transform.position);
		Assert.True (mask.Steam.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (-1.76f, mask.OxyMachine.transform.position.x);

		// OxiScript is added only now, after the mask is placed, with the clock, the mask's steam
		// and a row of three hidden screens.
		var oxygen = mask.OxyMachine.AddComponent<OxiScript> ();
		oxygen.Clock = Clock ();
		oxygen.Steam = mask.Steam;
		oxygen.OxiScreen = Row ("OxiScreen", 3, active: false);
		Fill (oxygen);
		oxygen.NextButton.SetActive (true);
		Host.Tap (mask.OxyMachine);
		Assert.True (oxygen.OxiScreen.transform.GetChild (0).gameObject.activeSelf);
		// The clock must still run 2.9 s after the tap and be stopped by 3.1 s, with the balloons
		// shown and the steam off.
		Host.Run (2.9f);
		Assert.False (Stopped (oxygen.Clock));
		Host.Run (0.2f);
		Assert.True (Stopped (oxygen.Clock) && oxygen.Baloons.activeSelf);
		Assert.False (mask.Steam.activeSelf);
		Host.Run (1.1f);
		Assert.Equal (2.5f, oxygen.NextButton.transform.position.x);
		// == null is also true for a destroyed object, so this passes once both are destroyed, as
		// well as when they are unset.
		Assert.True (oxygen.OxiScreen == null && oxygen.OxiMask == null);
	}

	[Fact]
	public void TheSecondCharactersMaskSitsOnItsOwnFaceSpot ()
	{
		// With character 1, the same drag must end at (0.08, 0.12) instead of (0.06, 0.19).
		GameManager.Instance.characterID = 1;
		Assert.Equal (new Vector3 (0.08f, 0.12f), Mask ().transform.position);
	}
}
