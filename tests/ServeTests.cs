/*
 * Walks a player through serving a car at pump 0 in a shift without bots: taking and accepting the
 * order, putting the hose in, paying at the till, filling and taking the hose out. It also checks
 * the pump icons and the shift timer. The constructor runs before each test, so every test starts
 * a fresh shift with the first car waiting for its order and the player at Pump1. HoseIn chains
 * the four commands that bring any pump from a waiting order to the till.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServeTests
{
	readonly Host host;
	readonly Game3d game;
	readonly HoseFuel pump;

	/// <summary>A shift without bots, the player standing at pump 1 with its car waiting.</summary>
	public ServeTests ()
	{
		host = Play.Shift (bots: false);
		game = Game3d.Instance;
		pump = game.hoseFuels_All[0];
		Play.Until (() => pump.state == StateHoseFuel.WaitTakingOrder);
		host.Do ("go Pump1");
	}

	void HoseIn (string pumpName)
	{
		host.Do ("go " + pumpName);
		host.Do ("tap BtnTakeOrder");
		host.Do ("tap BtnAcceptOrder");
		host.Do ("tap BtnHoseIn");
	}

	[Fact]
	public void TakingAnOrderShowsItAndAcceptingItWaitsForTheHose ()
	{
		Assert.True (game.BtnOpenWindowTakeOrderUI.activeSelf);
		int before = game.randomNumberOrder;
		host.Do ("tap BtnTakeOrder");
		Order order = pump.currentOrder;
		// numbersForScene[0] maps the pump's column to an index into gasTypes.
		GasTypes.GasType gas = GasTypes.Instance.gasTypes[GasTypes.Instance.numbersForScene[0].numbers[pump.currentColumn]];
		// Order numbers count on from randomNumberOrder.
		Assert.Equal ("# " + (before + 1), order.orderNum);
		Assert.InRange (order.liters, 20, 50);
		// Litres fall between 20 and 50 with at most two decimals.
		Assert.Equal (Mathf.Round (order.liters * 100), order.liters * 100, 3);
		Assert.Equal (gas.gasName, order.gasName);
		// The cost is litres times the price per litre, rounded to cents: 30 l at 1.25 costs 37.5.
		Assert.Equal (Mathf.Round (order.liters * gas.costForLiter * 100) / 100, order.cost);
		// The labels show the same values, with the floats in their default text form.
		Assert.Equal (new[] { order.orderNum, order.liters + "", gas.gasName, order.cost + "" },
			new[] { game.order_orderNumUI.text, game.order_LitersUI.text, game.order_GasName.text, game.order_CostUI.text });
		// While the order window is open the joystick is hidden; accepting the order restores it.
		Assert.True (game.windowTakeOrder.activeSelf && !Select3d.Instance.JoyStick.activeSelf);
		host.Do ("tap BtnAcceptOrder");
		Assert.False (game.windowTakeOrder.activeSelf);
		Assert.True (Select3d.Instance.JoyStick.activeSelf);
		Assert.Equal (StateHoseFuel.WaitHoseIn, pump.state);
	}

	[Fact]
	public void PuttingTheHoseInReachesTheFuelPointOpensTheCapAndEnablesTheTill ()
	{
		// The fuel point is read before the order starts so it can be compared once the hose is
		// in.
		Vector3 point = pump.CFC.pointForHose.position;
		host.Do ("tap BtnTakeOrder");
		host.Do ("tap BtnAcceptOrder");
		Assert.True (game.BtnHoseInUI.activeSelf);
		// The till sprite stays at half alpha until the hose is in, then turns opaque.
		Assert.Equal (0.5f, game.KassaSprite.color.a);
		host.Do ("tap BtnHoseIn");
		// 1.1 seconds is enough for the hose end to reach the fuel point and for the cap to turn
		// 90 degrees about y.
		Host.Wait (1.1f);
		Assert.True (Vector3.Distance (point, pump.hoses[pump.currentColumn].hoseEndTr.position) < 0.01f);
		Assert.Equal (90, pump.CFC.tweenRot.transform.localRotation.eulerAngles.y, 2);
		Assert.Equal (1, game.KassaSprite.color.a);
		Assert.True (Kassa.Instance.isKassaEnable);
	}

	[Fact]
	public void TheTillListsThePlayersPumpsAndEachPaymentStartsOneAndScores ()
	{
		// The test waits for pump 1's car as well, so that two orders can go to the till.
		Play.Until (() => game.hoseFuels_All[1].state == StateHoseFuel.WaitTakingOrder);
		HoseIn ("Pump1");
		HoseIn ("Pump2");
		host.Do ("go Kassa");
		host.Do ("tap BtnKassa");
		Assert.Equal (2, game.ordersGrid.childCount);
		Order first = pump.currentOrder;
		// The first listed order is pump 0's.
		Assert.Equal (first.orderNum, game.ordersGrid.GetChild (0).GetComponent<OrderInKassa> ().order_orderNumUI.text);
		host.Do ("tap OrderInKassa(Clone)");
		Assert.Equal (StateHoseFuel.Filling, pump.state);
		Assert.Equal (1, game.ordersGrid.childCount);
		// A payment starts that pump filling, removes the order from the till list and adds the
		// truncated cost to the score, to the currency (which starts at 2000) and to the saved
		// best score.
		Assert.Equal ((int)first.cost + "", game.scoreLabel.text);
		Assert.Equal (2000 + (int)first.cost, RewardedVideoController.Instance.currency);
		Assert.Equal ((int)first.cost, PlayerPrefs.GetInt ("BestScore"));
		host.Do ("tap OrderInKassa(Clone)");
		// Paying the last order closes the till and hides its button.
		Assert.False (game.kassaUI.activeSelf || game.BtnKassaBtnUI.activeSelf);
		Assert.Equal (StateHoseFuel.Filling, game.hoseFuels_All[1].state);
	}

	[Fact]
	public void GivingAllGasFillsAt20LitresASecondThenTheHoseComesOutAndTheCarGoes ()
	{
		// The rest positions of the hose ends are recorded before any hose moves.
		Vector3[] rest = pump.hoses.Select (h => h.hoseEndTr.localPosition).ToArray ();
		HoseIn ("Pump1");
		Host.Wait (1);
		host.Do ("go Kassa");
		host.Do ("tap BtnKassa");
		host.Do ("tap BtnGiveAllGas");
		Assert.Equal (StateHoseFuel.Filling, pump.state);
		Host.Wait (0.5f);
		// The tap's own frame and half a second.
		Assert.Equal (20 * (0.5f + 1 / 60f) / pump.currentOrder.liters, pump.filligImage.fillAmount, 3);
		// The fill must finish within litres / 20 seconds plus 0.1 of slack.
		Play.Until (() => pump.state == StateHoseFuel.WaitHoseOut, pump.currentOrder.liters / 20 + 0.1f);
		// The end-of-filling sound is playing 0.35 seconds later.
		Host.Wait (0.35f);
		Assert.True (pump.sound_FillingEnd.isPlaying);
		CarFuelController car = pump.CFC;
		HoseFuel.Hose hose = pump.hoses[pump.currentColumn];
		// The till is closed before the player walks back to the pump.
		host.Do ("tap BtnCloseKassa");
		host.Do ("go Pump1");
		host.Do ("tap BtnHoseOut");
		Host.Wait (1.1f);
		// Within 1.1 seconds the hose is back at rest, the cap is closed and the car is free to
		// drive.
		Assert.True (Vector3.Distance (rest[pump.currentColumn], hose.hoseEndTr.localPosition) < 0.01f);
		Assert.Equal (0, car.tweenRot.transform.localRotation.eulerAngles.y, 2);
		Assert.True (car.transform.parent.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl> ().canDrive);
	}

	[Fact]
	public void PumpIconsFollowTheStateEveryHalfSecond ()
	{
		// OrderAccepted is called directly, without going through the UI.
		pump.OrderAccepted ();
		Play.Until (() => game.hoseInfoSpritesUI[0].sprite2D.name == "WaitHoseIn", 0.55f);
		// The state is set directly. The icon still shows the old state after 0.45 seconds and the
		// new one by 0.55, so it refreshes every half second rather than on each change.
		pump.state = StateHoseFuel.WaitStartPourGas;
		Host.Wait (0.45f);
		Assert.Equal ("WaitHoseIn", game.hoseInfoSpritesUI[0].sprite2D.name);
		Host.Wait (0.1f);
		Assert.Equal ("WaitStartPourGas", game.hoseInfoSpritesUI[0].sprite2D.name);
	}

	[Fact]
	public void TheTimerCountsDownAndEndsTheGameAtZero ()
	{
		// The shift lasts 300 seconds of game time, less the Time.time already spent loading.
		float left = 300 - Time.time;
		Host.Wait (left - 125.5f);
		// With 125.5 seconds left the label reads 02:05, so part seconds are dropped.
		Assert.Equal ("02:05", game.timerLabel.text);
		Assert.True (game.isStarted);
		Host.Wait (126);
		Assert.Equal ("00:00", game.timerLabel.text);
		Assert.True (Select3d.Instance.endGameContainer.activeSelf);
		Assert.False (Select3d.Instance.JoyStick.activeSelf || game.isStarted);
		// At zero the end screen shows, the joystick hides, the shift stops and timeScale 0 pauses
		// the game.
		Assert.Equal (0, Time.timeScale);
	}
}

/// <summary>
/// Serves a car with the tutorial on and checks the text shown after each step.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void OnAFirstRunEachStepShowsTheNextTextAndTheLastEndsTheTutorial ()
	{
		Host host = Play.Shift (bots: false, tutorial: true);
		TutorialHelpScript tutorial = TutorialHelpScript.Instance;
		// Step sends a command and checks which tutorial text is shown afterwards.
		void Step (string command, int text)
		{
			host.Do (command);
			Assert.Equal (tutorial.texts[text], tutorial.label.text);
		}
		// One car a route, each to the first pump of its side: two arrivals.
		Play.Until (() => Game3d.Instance.hoseFuels_Right[0].CFC != null && Game3d.Instance.hoseFuels_Left[0].CFC != null);
		// Once both cars have arrived, the tutorial is at text 2.
		Assert.Equal (2, tutorial.currentTextNum);
		Step ("go Pump1", 2);
		Step ("tap BtnTakeOrder", 2);
		Step ("tap BtnAcceptOrder", 3);
		Assert.True (Game3d.Instance.BtnHoseInUI.activeSelf);
		Step ("go Kassa", 3);
		// Going to the till hides the hose-in button but keeps text 3.
		Assert.False (Game3d.Instance.BtnHoseInUI.activeSelf);
		Step ("go Pump1", 3);
		Step ("tap BtnHoseIn", 4);
		Step ("go Kassa", 4);
		Step ("tap BtnKassa", 4);
		Step ("tap OrderInKassa(Clone)", 5);
		// While the tutorial runs, each route holds one car.
		Assert.Equal (1, WaypointRoute.Instance.itemPerRoute);
		Play.Until (() => tutorial.currentTextNum == 6, 3);
		Assert.False (tutorial.enabled || tutorial.isTutorialActive);
		// Within 3 seconds of the last step the tutorial reaches text 6, switches itself off and
		// routes go back to three cars.
		Assert.Equal (3, WaypointRoute.Instance.itemPerRoute);
	}
}
