/*
 * Checks what loading the location sets up in a fresh host, and how the host answers bad input.
 * The first test loads without Play.Shift, so the tutorial shows at text 0 and each route holds
 * one car. After Play.Shift the tutorial counts as seen and each route holds three cars.
 */
using UnityEngine;
using Xunit;

// Static singletons (Instance fields, PlayerPrefs, the engine's lists) are shared, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ShiftTests
{
	[Fact]
	public void LoadingTheLocationStartsAShift ()
	{
		var host = new Host ();
		host.Do ("load Location");
		Assert.False (Select3d.Instance.selectContainer.activeSelf);
		Assert.True (Select3d.Instance.gameContainer.activeSelf && Select3d.Instance.JoyStick.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("0", Game3d.Instance.scoreLabel.text);
		TutorialHelpScript tutorial = TutorialHelpScript.Instance;
		Assert.True (tutorial.tutorialContainer.activeSelf);
		Assert.Equal (tutorial.texts[0], tutorial.label.text);
		Assert.Equal (1, WaypointRoute.Instance.itemPerRoute);

		// Workplaces: Busy level 1, free, Busy level 3, free.
		Bot_FillingWorker[] bots = Game3d.Instance.bots;
		Assert.Equal (new[] { true, false, true, false }, System.Array.ConvertAll (bots, b => b.gameObject.activeSelf));
		// The icon of the free workplace is hidden.
		Assert.False (Game3d.Instance.botInfoSpritesUI[1].gameObject.activeSelf);
		Assert.Equal (2, bots[2].botLevel);
		// The third bot is at level 2: speed 1.4 + 0.9 = 2.3 and standing time 4 - 1.8 = 2.2, and
		// its level-2 model is shown instead of model 0.
		Assert.Equal (1.4f + 0.9f, bots[2].speedWalk, 3);
		Assert.Equal (4f - 1.8f, bots[2].standingTime, 3);
		Assert.True (bots[2].models[2].activeSelf && !bots[2].models[0].activeSelf);
		Vector3 from = bots[0].transform.position;
		host.Do ("wait 1");
		Vector3 smoking = Game3d.Instance.smokingPoints[0].position;
		// After a second, bot 0 has moved closer to smoking point 0 and is walking.
		Assert.True (Vector3.Distance (bots[0].transform.position, smoking) < Vector3.Distance (from, smoking));
		Assert.True (bots[0].GetComponentInChildren<Animator> ().GetBool ("IsWalk"));
	}

	[Fact]
	public void ASeenTutorialStaysHiddenAndRoutesKeepTheirCount ()
	{
		Play.Shift ();
		Assert.False (TutorialHelpScript.Instance.tutorialContainer.activeSelf);
		Assert.False (TutorialHelpScript.Instance.isTutorialActive);
		Assert.Equal (3, WaypointRoute.Instance.itemPerRoute);
	}

	[Fact]
	public void AMisspeltCommandOrNameIsAnsweredAndTheGameGoesOn ()
	{
		var host = new Host ();
		// host.Do answers a misspelt command or name with a message and the game goes on, and its
		// answer to load includes the score label.
		Assert.StartsWith ("Unknown command", host.Do ("lod Location"));
		Assert.StartsWith ("Nothing named", host.Do ("tap BtnNowhere"));
		Assert.Contains ("ScoreLabel: 0", host.Do ("load Location"));
	}
}
