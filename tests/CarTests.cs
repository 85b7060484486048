/*
 * Checks car behaviour: queuing at pumps, leaving after fuelling, freezing while someone stands in
 * them, parking at spots and random colours. Car() reaches the CarAIControl on the parent of a
 * CarFuelController, the component the pumps keep. Most tests start a shift without bots, so every
 * workplace is free.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class CarTests
{
	static CarAIControl Car (CarFuelController cfc) => cfc.transform.parent.GetComponent<CarAIControl> ();

	[Fact]
	public void CarsComeToTheShortestQueueAndWaitBehindTheFirst ()
	{
		Play.Shift (bots: false);
		HoseFuel[] left = Game3d.Instance.hoseFuels_Left, right = Game3d.Instance.hoseFuels_Right;
		// Three cars a route: the first to pump 0 (ties go to the lowest index), the second to pump 1, the third behind the first.
		Play.Until (() => left[0].carsInQueue.Count == 2 && right[0].carsInQueue.Count == 2 && left[1].CFC != null);
		// Pump 1 on the left side holds a single car, while pump 0 on each side has two.
		Assert.Single (left[1].carsInQueue);
		Play.Until (() => left[0].state == StateHoseFuel.WaitTakingOrder && right[0].state == StateHoseFuel.WaitTakingOrder);
		Assert.Same (left[0].carsInQueue.Peek (), left[0].CFC);
		Assert.Equal (DirectionCar.Left, left[0].CFC.directionCar);
		Assert.False (Car (left[0].CFC).canDrive);
		// A car standing at a pump has its top speed capped at 20 and is not allowed to drive.
		Assert.Equal (20, Car (left[0].CFC).GetComponent<CarController> ().MaxSpeed);
		CarFuelController second = left[0].carsInQueue.Last ();
		// After ten seconds the second car has stopped even though canDrive is true: one more
		// second leaves its position unchanged.
		Host.Wait (10);
		Vector3 at = second.transform.position;
		Host.Wait (1);
		Assert.Equal (at, second.transform.position);
		Assert.True (Car (second).canDrive);
		// It stops 4 to 6 units behind the car at the pump, measured along x.
		Assert.InRange (left[0].CFC.transform.position.x - at.x, 4, 6);
	}

	[Fact]
	public void AFuelledCarDrivesOffAndTheNextOneComes ()
	{
		Play.Shift (bots: false);
		HoseFuel pump = Game3d.Instance.hoseFuels_Left[0];
		Play.Until (() => pump.carsInQueue.Count == 2 && pump.state == StateHoseFuel.WaitTakingOrder);
		CarFuelController first = pump.CFC, second = pump.carsInQueue.Last ();
		WaypointRoute.Route route = WaypointRoute.Instance.routes[0];
		// Calling HoseOut directly marks the car full, lets it drive, removes it from its route's
		// items and returns the pump to WaitCar.
		pump.HoseOut ();
		Assert.True (first.isFullFuel && Car (first).canDrive);
		Assert.DoesNotContain (first.transform.parent.gameObject, route.items);
		Assert.Equal (StateHoseFuel.WaitCar, pump.state);
		// The leaving car's top speed rises to 95 within 10 seconds.
		Play.Until (() => Car (first).GetComponent<CarController> ().MaxSpeed == 95, 10);
		Play.Until (() => pump.CFC == second && pump.state == StateHoseFuel.WaitTakingOrder, 10);
		// Without the tutorial, a route refills to three cars within 5 seconds.
		Play.Until (() => route.items.Count == 3, 5);
		// Unity's == null is true once the object has been destroyed, so this waits up to 15
		// seconds for the leaving car to be removed.
		Play.Until (() => first == null, 15);
	}

	[Fact]
	public void SomeoneInACarsTriggerFreezesItUntilTheyLeaveIfItMayDrive ()
	{
		var host = Play.Shift (bots: false);
		HoseFuel pump = Game3d.Instance.hoseFuels_Left[0];
		Play.Until (() => pump.carsInQueue.Count == 2 && pump.state == StateHoseFuel.WaitTakingOrder);
		// The wait lets both cars come to rest before the player is placed in them.
		Host.Wait (10);
		GameObject player = Game3d.Instance.player;
		// The queue is copied, so the loop does not depend on the queue staying the same while
		// commands run.
		foreach (CarFuelController cfc in pump.carsInQueue.ToArray ()) {
			Rigidbody body = Car (cfc).GetComponent<Rigidbody> ();
			player.transform.position = cfc.transform.position;
			// One frame with the player on the car lets its trigger fire.
			Engine.Step ();
			Assert.Equal (RigidbodyConstraints.FreezePosition, body.constraints & RigidbodyConstraints.FreezePosition);
			host.Do ("go Respawn");
			// The car at the pump may not drive, so it stays frozen; the one behind is freed.
			Assert.Equal (cfc != pump.CFC, body.constraints == RigidbodyConstraints.None);
		}
	}

	[Fact]
	public void AParkingSpotIsEmptyOnceInFourOtherwiseKeepsOneCar ()
	{
		// The host only supplies an empty scene; no shift is loaded.
		new Host ();
		var prefab = new GameObject ("Spot");
		// The template is kept inactive so that CarParking does not run on it; its copies start
		// inactive too and wake only when SetActive(true) is called.
		prefab.SetActive (false);
		CarParking template = prefab.AddComponent<CarParking> ();
		template.cars = new[] { "A", "B", "C" }.Select (n => new GameObject (n)).ToArray ();
		foreach (GameObject car in template.cars)
			car.transform.parent = prefab.transform;
		// Seed 7 makes the count of empty spots the same on every run.
		Random.InitState (7);
		CarParking[] spots = Enumerable.Range (0, 40).Select (i => Object.Instantiate (template)).ToArray ();
		foreach (CarParking spot in spots)
			spot.gameObject.SetActive (true);
		Engine.Step ();
		Engine.Step ();
		int empty = spots.Count (s => s == null);
		// An empty spot once in four gives about 10 out of 40, and the range 4 to 16 allows for
		// the random spread.
		Assert.InRange (empty, 4, 16);
		// Every spot left keeps exactly one child, the car it chose.
		Assert.All (spots.Where (s => s != null), s => Assert.True (s.transform.childCount == 1 && s.transform.GetChild (0) == s.car.transform));
	}

	[Fact]
	public void EachCarHasOneRandomColourOnAllItsParts ()
	{
		Play.Shift ();
		// The test waits until six cars are on the routes in total.
		Play.Until (() => WaypointRoute.Instance.routes.Sum (r => r.items.Count) == 6);
		Host.Wait (0.1f);
		var colours = WaypointRoute.Instance.routes.SelectMany (r => r.items).Select (car => {
			CarFuelController cfc = car.GetComponentInChildren<CarFuelController> ();
			// All coloured parts of a car share one material, and that material comes from its
			// carMaterials.
			Assert.Single (cfc.coloredParts.Select (p => p.sharedMaterial).Distinct ());
			Assert.Contains (cfc.coloredParts[0].sharedMaterial, cfc.carMaterials);
			return cfc.coloredParts[0].sharedMaterial;
		}).ToArray ();
		// Among the six cars, at least two colours differ.
		Assert.True (colours.Distinct ().Count () > 1);
	}
}
