/*
 * Tests the timed visual scripts by adding each one to a bare object, running the stepped host,
 * and checking scale, colour, position, rotation or text at set times; the pop-up test also wires
 * in every object the bubble drives.
 */
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
	[Fact]
	public void PulseSwingsBetweenScaleDownAndScaleUp ()
	{
		var pulse = Make ("Button").AddComponent<ScaleTo> ();
		(pulse.ScaleDown, pulse.ScaleUp, pulse.Speed) = (0.8f, 1.2f, 0.01f);
		// Both extremes start at 1, the scale before any step. Over 150 steps they track the
		// smallest y and the largest x seen.
		float low = 1f, high = 1f;
		for (int i = 0; i < 150; i++) {
			Host.Step ();
			low = System.Math.Min (low, pulse.transform.localScale.y);
			high = System.Math.Max (high, pulse.transform.localScale.x);
		}
		Assert.InRange (low, 0.79f, 0.801f);
		Assert.InRange (high, 1.199f, 1.21f);
		// The test expects z to end at 0, not at the starting 1.
		Assert.Equal (0f, pulse.transform.localScale.z);
	}

	[Fact]
	public void FadingObjectFadesThenGoes ()
	{
		var fading = Make ("Effect").AddComponent<fadingoutobj> ();
		var sprite = fading.gameObject.AddComponent<tk2dSprite> ();
		Host.Run (0.4f);
		// After 0.4 s the alpha must be partway down, between 0.45 and 0.6.
		Assert.InRange (sprite.color.a, 0.45f, 0.6f);
		Host.Run (0.5f);
		// By 0.9 s the object is destroyed. Unity's overloaded == treats that as null, which
		// Assert.Null would miss.
		Assert.True (fading == null);
	}

	[Fact]
	public void HintBobsBalloonsRiseSwingPingPongsAndTheWheelTurnsOn ()
	{
		var hint = Make ("Hint", null, 0f, 1f).AddComponent<HandPointer> ();
		var balloons = Make ("Balloons").AddComponent<BaloonParticle> ();
		var swing = Make ("Swing").AddComponent<RotationItween> ();
		var wheel = Make ("Wheel").AddComponent<RotatLeft> ();
		// The Run calls add up, so the checks fall at 0.5, 1.25, 1.75, 3.05 and 5.05 seconds.
		Host.Run (0.5f);
		Assert.InRange (hint.transform.position.y, -0.6f, -0.4f);
		Assert.InRange (swing.transform.localRotation.eulerAngles.z, 85f, 95f);
		Host.Run (0.75f);
		Assert.InRange (hint.transform.position.y, 0.2f, 0.3f);
		Assert.InRange (swing.transform.localRotation.eulerAngles.z, 130f, 140f);
		Host.Run (0.5f);
		Assert.Equal (16.8f, balloons.transform.position.y);
		Assert.InRange (swing.transform.localRotation.eulerAngles.z, 40f, 50f);
		Host.Run (1.3f);
		Assert.InRange (wheel.transform.localRotation.eulerAngles.z, 265f, 275f);
		Host.Run (2f);
		Assert.InRange (wheel.transform.localRotation.eulerAngles.z, 85f, 95f);
	}

	[Fact]
	public void NursePopUpTypesTheTextThenTheNurseLeavesAndTheBackgroundFades ()
	{
		var popUp = Make ("Bubble").AddComponent<PopUpScript> ();
		popUp.Nurse = Make ("Nurse", null, -8f);
		popUp.LipAnim = Make ("LipAnim");
		popUp.LipAnim.AddComponent<Animator> ().enabled = false;
		popUp.Lip = Make ("Lip", active: false);
		popUp.Bg = Make ("Bg");
		popUp.Bg.AddComponent<BoxCollider> ();
		popUp.Bg.AddComponent<tk2dSprite> ();
		popUp.Bg.AddComponent<fadingoutobj> ().enabled = false;
		popUp.Text = Make ("Text").AddComponent<tk2dTextMesh> ();
		popUp.MyText = "Hello";
		// The bubble starts at zero x and y scale, and by 2.2 s it is at full scale.
		popUp.transform.localScale = new Vector3 (0f, 0f, 1f);
		Host.Run (1.05f);
		Assert.Equal (-0.89f, popUp.Nurse.transform.position.x);
		Host.Run (1.15f);
		Assert.Equal (1f, popUp.transform.localScale.x);
		Assert.True (popUp.LipAnim.GetComponent<Animator> ().enabled);
		Assert.InRange (popUp.Text.text.Length, 1, 4);
		// The expected prefix comes first, so the partly typed text must be a prefix of Hello.
		Assert.StartsWith (popUp.Text.text, "Hello");
		Host.Run (0.8f);
		Assert.Equal ("Hello", popUp.Text.text);
		Assert.True (popUp.Lip.activeSelf);
		Assert.False (popUp.LipAnim.activeSelf);
		Host.Run (1.6f);
		Assert.Null (popUp.Bg.GetComponent<BoxCollider> ());
		Assert.Equal (0f, popUp.transform.localScale.x);
		Host.Run (1f);
		Assert.Equal (-8f, popUp.Nurse.transform.position.x);
		Assert.True (popUp.Bg == null);
	}
}
