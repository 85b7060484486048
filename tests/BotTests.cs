/*
 * Drives the first filling-worker bot and pump 0 through a shift that Play.Shift starts with bots
 * on and the random seed fixed at 1. Field initialisers run in the order they are written, so the
 * location is loaded before Game3d.Instance, its bots and its pumps are read. Each test sends host
 * commands such as "tap" and "go", then steps frames with Play.Until. Play.Until fails if its
 * condition is still false after the given seconds, counted at 60 frames a second.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class BotTests
{
	readonly Host host = Play.Shift ();
	readonly Game3d game = Game3d.Instance;
	readonly Bot_FillingWorker bot = Game3d.Instance.bots[0];
	readonly HoseFuel pump = Game3d.Instance.hoseFuels_All[0];

	/// <summary>
	/// A distance under 3 world units counts as being at a place; the tests use it for the pump and
	/// for the till.
	/// </summary>
	bool Near (Component place) => Vector3.Distance (bot.transform.position, place.transform.position) < 3;

	[Fact]
	public void AHiredBotServesACarAtItsPumpAlone ()
	{
		Animator animator = bot.GetComponentInChildren<Animator> ();
		host.Do ("tap BotInfo3");
		Play.Until (() => pump.state == StateHoseFuel.WaitTakingOrder);
		// The bot must start walking within 1.1 seconds (66 frames) of the car reaching the order
		// stage, then bring the pump to waiting-for-fuel within 20 seconds.
		Play.Until (() => animator.GetBool ("IsWalk"), 1.1f);
		Play.Until (() => pump.state == StateHoseFuel.WaitStartPourGas, 20);
		Assert.True (Near (pump));
		host.Do ("go Pump1");
		// The pump belongs to the bot, so the player at it is offered neither the take-order
		// button nor the hose-in button.
		Assert.False (game.BtnOpenWindowTakeOrderUI.activeSelf || game.BtnHoseInUI.activeSelf);
		game.BtnOpenKassa ();
		// A bot's order never reaches the player's till list.
		Assert.Equal (0, game.ordersGrid.childCount);
		game.BtnCloseKassa ();
		host.Do ("go Respawn");
		Play.Until (() => pump.state == StateHoseFuel.Filling, 30);
		Assert.True (Near (Kassa.Instance));
		// The bot pays at the till itself, and the score is the cost times the bot's
		// moneyMultiplier, truncated by the int cast: a cost of 37.5 with a multiplier of 0.8
		// scores 30.
		Assert.Equal ((int)(pump.currentOrder.cost * bot.moneyMultiplier), game.currentScore);
		// The car is captured now because pump.CFC can change once the pump waits for its next
		// car.
		CarFuelController car = pump.CFC;
		Play.Until (() => pump.state == StateHoseFuel.WaitCar, 30);
		Assert.True (Near (pump));
		Assert.True (car.transform.parent.GetComponent<CarAIControl> ().canDrive);
	}

	[Fact]
	public void AHigherLevelWalksFasterStandsShorterAndShowsItsModel ()
	{
		// Each level that has a model is set in turn.
		for (int level = 0; level < bot.models.Length; level++) {
			bot.SetLevel (level);
			// Speed is 1.4 plus 0.45 a level, and standing time is 4 less 0.9 a level. At level 2
			// that gives 2.3 and 2.2, checked to four decimals.
			Assert.Equal (1.4f + 0.45f * level, bot.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed, 4);
			Assert.Equal (4f - 0.9f * level, bot.standingTime, 4);
			// Both bool arrays have one entry per model, so they are equal only when the model at
			// index level is the single active one.
			Assert.Equal (Array.ConvertAll (bot.models, m => m == bot.models[level]), Array.ConvertAll (bot.models, m => m.activeSelf));
		}
	}

	[Fact]
	public void TappingABotsIconSendsItOffAndHiresItBack ()
	{
		// The first tap stops the bot, unbinds it from the pump and swaps its icon to
		// botInfoSprites[1].
		host.Do ("tap BotInfo1");
		Assert.False (bot.isBotActive);
		Assert.True (pump.bot == null);
		Assert.Same (game.botInfoSprites[1], game.botInfoSpritesUI[0].sprite2D);
		Play.Until (() => Vector3.Distance (bot.transform.position, game.smokingPoints[0].position) < 0.1f, 10);
		// The pump is the player's now: once its hose is in, the till waits for the player.
		Play.Until (() => pump.state == StateHoseFuel.WaitTakingOrder);
		foreach (string command in new[] { "go Pump1", "tap BtnTakeOrder", "tap BtnAcceptOrder", "tap BtnHoseIn" })
			host.Do (command);
		Assert.True (Kassa.Instance.isKassaEnable);
		// A second tap hires the bot back: it is bound to the pump again, the icon is restored,
		// and the till the player enabled is switched off.
		host.Do ("tap BotInfo1");
		Assert.True (bot.isBotActive && pump.bot == bot);
		Assert.Same (game.botInfoSprites[0], game.botInfoSpritesUI[0].sprite2D);
		Assert.False (Kassa.Instance.isKassaEnable);
	}

	[Fact]
	public void GivingGasStartsABotPumpAndOnlyLogsForAPumpWithoutBot ()
	{
		// In this shift workplace 1 is free, so pump 1 is served by the player.
		HoseFuel playerPump = game.hoseFuels_All[1];
		Play.Until (() => pump.state == StateHoseFuel.WaitStartPourGas && playerPump.state == StateHoseFuel.WaitTakingOrder);
		foreach (string command in new[] { "go Pump2", "tap BtnTakeOrder", "tap BtnAcceptOrder", "tap BtnHoseIn" })
			host.Do (command);
		// Console.Out is swapped for a StringWriter only around this tap, so the log holds just
		// what the tap writes.
		var log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		host.Do ("tap HoseInfo2");
		Console.SetOut (console);
		// Giving gas on a pump with no bot only writes an error line and leaves the pump's state
		// unchanged.
		Assert.StartsWith ("Error:", log.ToString ());
		Assert.Equal (StateHoseFuel.WaitStartPourGas, playerPump.state);
		int before = game.currentScore;
		host.Do ("tap HoseInfo1");
		Assert.Equal (StateHoseFuel.Filling, pump.state);
		// On the bot's pump the same tap starts filling and adds the cost, truncated, with no bot
		// multiplier applied.
		Assert.Equal (before + (int)pump.currentOrder.cost, game.currentScore);
	}
}
