/*
 * Checks input in a shift: the choice between gyroscope and touch joystick on the select screen,
 * touch buttons that drive the shared Vertical axis, the teleport trigger, and item cycling on the
 * select screen. GyroChecker reads and sets Input.gyro.enabled, so the first test sets it back to
 * false at the end.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ControlTests
{
	readonly Host host = Play.Shift ();
	readonly GyroChecker gyro = GyroChecker.Instance;

	[Fact]
	public void WithoutAGyroscopeTouchIsTheChoiceAndTheGyroIsOnlyUsedWhenChosen ()
	{
		Input.gyro.enabled = false;
		Assert.True (gyro.gyroLabel.activeSelf);
		host.Do ("tap BtnSelect");
		host.Do ("tap BtnControls");
		// host.Do returns a message; here it shows that the gyro button is blocked while there is
		// no gyroscope.
		Assert.Equal ("BtnGyro can't be touched.", host.Do ("tap BtnGyro"));
		Assert.True (gyro.joystick2.activeSelf && !gyro.gyroScript.enabled);
		// SelectGyro is called directly because its button cannot be tapped; calling it switches
		// the gyro on.
		gyro.SelectGyro ();
		Assert.True (Input.gyro.enabled);
		host.Do ("tap BtnPlay");
		// The choice takes effect on Play: the gyro script is enabled and the joystick hidden.
		Assert.True (gyro.gyroScript.enabled && !gyro.joystick2.activeSelf);
		host.Do ("quit");
		// Quitting after choosing the gyro switches it off again.
		Assert.False (Input.gyro.enabled);
		foreach (string command in new[] { "tap BtnSelect", "tap BtnControls", "tap BtnTouch", "tap BtnPlay" })
			host.Do (command);
		Assert.True (gyro.joystick2.activeSelf);
		Input.gyro.enabled = true;
		host.Do ("quit");
		// Quitting after choosing touch leaves Input.gyro.enabled as it was.
		Assert.True (Input.gyro.enabled);
		Input.gyro.enabled = false;
	}

	[Fact]
	public void HoldingATouchButtonStepsItsSharedAxisAndWalksThePlayer ()
	{
		Transform player = Game3d.Instance.player.transform;
		Vector3 from = player.position;
		GameObject forward = GameObject.Find ("TouchForward"), back = GameObject.Find ("TouchBack");
		// A press steps the axis by the last frame's time; load returns after the game's first frame.
		forward.SendMessage ("OnPress", true);
		Assert.Equal (0.05f, CrossPlatformInputManager.GetAxis ("Vertical"), 4);
		host.Do ("wait 1");
		// Holding the button for one second moves the player 0.05 * 4 = 0.2 units along z, checked
		// to three decimals.
		Assert.Equal (0.05f * 4, player.position.z - from.z, 3);
		forward.SendMessage ("OnPress", false);
		Assert.Equal (0, CrossPlatformInputManager.GetAxis ("Vertical"));
		forward.SendMessage ("OnPress", true);
		back.SendMessage ("OnPress", true);
		// Forward and back held together cancel to 0.
		Assert.Equal (0, CrossPlatformInputManager.GetAxis ("Vertical"));
		forward.SetActive (false);
		// Disabling the button removes the Vertical axis altogether.
		Assert.False (CrossPlatformInputManager.AxisExists ("Vertical"));
	}

	[Fact]
	public void WalkingIntoTheTeleportPutsThePlayerOnTheRespawnPoint ()
	{
		host.Do ("go TriggerTP");
		Assert.Equal (GameObject.Find ("Respawn").transform.position, Game3d.Instance.player.transform.position);
	}

	[Fact]
	public void TheSelectScreenCyclesItsItemsAndTheScreensSwitch ()
	{
		Select3d select = Select3d.Instance;
		host.Do ("tap BtnSelect");
		Assert.True (select.selectContainer.activeSelf && !select.gameContainer.activeSelf && !select.controlContainer.activeSelf);
		// The item shown at first is the one the buttons step from: one item is shown at a time.
		host.Do ("tap BtnPrevItem");
		// Stepping back from item 0 wraps to 6, and the wrap to 0 below shows that 6 is the last
		// index.
		Assert.Equal (6, select.itemIndex);
		Assert.Equal (select.selectItems[6], Assert.Single (select.selectItems, i => i.activeSelf));
		host.Do ("tap BtnNextItem");
		Assert.Equal (0, select.itemIndex);
		host.Do ("tap BtnNextItem");
		Assert.Equal (select.selectItems[1], Assert.Single (select.selectItems, i => i.activeSelf));
		host.Do ("tap BtnControls");
		Assert.True (select.controlContainer.activeSelf && !select.selectContainer.activeSelf && !select.gameContainer.activeSelf);
		// ShowGame is called directly and switches to the game container alone.
		select.ShowGame ();
		Assert.True (select.gameContainer.activeSelf && !select.selectContainer.activeSelf && !select.controlContainer.activeSelf);
	}
}
