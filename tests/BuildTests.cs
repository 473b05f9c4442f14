/*
 * Builds two game steps in code and drives them with Host to check timing and order. The first
 * lets the expert clock count down from 60, expects the replay panel at zero, then expects it to
 * hold while stopped. The second drags the tube over the dirt spots and expects only the next spot
 * in child order to start, then the next tool to come in and the tube to leave.
 */
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
	[Fact]
	public void ExpertClockCountsDownToTheReplayPopUpUnlessAStepStopsIt ()
	{
		GameManager.Instance.isExpert = true;
		var popUp = Make ("ReplayPopUp");
		var replay = Make ("Panel", popUp, active: false);
		var clock = Make ("Clock", active: false);
		var timer = Make ("Time", clock).AddComponent<Timer> ();
		var scene = Make ("Scene").AddComponent<SkinCutting> ();
		scene.Clock = clock;

		Host.Run (30f);
		Assert.True (clock.activeSelf);
		Assert.InRange (timer.time, 29.5f, 30.5f);
		// 31 s more pass zero, so Timer clamps time to exactly 0 and shows child 0 of ReplayPopUp,
		// the Panel made inactive above.
		Host.Run (31f);
		Assert.True (replay.activeSelf);
		Assert.Equal (0f, timer.time);

		replay.SetActive (false);
		timer.time = 10f;
		timer.stop = true;
		Host.Run (11f);
		Assert.False (replay.activeSelf);
		Assert.Equal (10f, timer.time);
	}

	[Fact]
	public void TubeCleansEachDirtSpotInOrderThenBringsTheNextTool ()
	{
		var tube = Make ("Tube", null, 0f, -4.17f);
		Make ("Effect", tube, active: false);
		Make ("Nozzle", tube).AddComponent<BoxCollider> ();
		var drag = tube.AddComponent<DragTube> ();
		tube.AddComponent<ScaleTo> ();
		var dirt = Make ("Dirt");
		var spots = new ScaleUpDownNew [2];
		for (int i = 0; i < 2; i++) {
			var spot = Make (i.ToString (), dirt, 2f * i, 1f);
			Make ("Effect", spot, active: false);
			spots [i] = spot.AddComponent<ScaleUpDownNew> ();
			spots [i].ScaleUp = 1.5f;
			// At 0.05 a frame from a scale of 1, the spot passes 1.5 in about 10 frames and falls
			// to 0 in about 30 more, well inside the 2.2 s run before 0 is checked.
			spots [i].Speed = 0.05f;
			spots [i].enabled = false;
		}
		drag.Pointer = Target ("Pointer");
		drag.Dirt = dirt;
		drag.NextTool = Make ("NextTool", null, 8f);
		drag.StarParticles = Make ("Stars", active: false);
		Host.Step ();

		// The second spot is not taken before the first.
		Host.Press (tube);
		Host.Drag (dirt.transform.GetChild (1).position);
		Host.Step ();
		Assert.False (spots [1].enabled);
		Host.Drag (dirt.transform.GetChild (0).position);
		Host.Step ();
		Host.Release ();
		Assert.True (spots [0].enabled);
		Assert.True (dirt.transform.GetChild (0).GetChild (0).gameObject.activeSelf);
		Host.Run (0.2f);
		Assert.True (spots [0].transform.localScale.x > 1.4f);
		Host.Run (2f);
		Assert.Equal (0f, spots [0].transform.localScale.x);
		Assert.False (spots [0].enabled);

		DragOnto (tube, dirt.transform.GetChild (1).gameObject);
		Assert.True (spots [1].enabled);
		Host.Run (3.5f);
		Assert.Equal (0f, drag.NextTool.transform.position.x);
		Assert.Equal (-10f, tube.transform.position.x);
	}
}
