using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// The car spawner. Keeps at most itemPerRoute cars on each route: when a route has fewer, a new car
/// is made from itemPrefab at the route's first waypoint, once the last car has cleared it.
/// </summary>
public class WaypointRoute : MonoBehaviour {

	public static WaypointRoute Instance;

	[System.Serializable]
	public class Route {
		public WaypointCircuit circuit;
		public DirectionCar direction;
		public List<GameObject> items = new List<GameObject> ();
	}
	public Route[] routes;
	public GameObject itemPrefab;
	public int itemPerRoute = 3;
	public float spawnDistance = 6;
	/// <summary>
	/// A car taken off its route is destroyed this many seconds later, when it has driven off.
	/// </summary>
	public float timeToDriveOff = 10;

	void Awake () {
		Instance = this;
	}

	void Update () {
		foreach (Route route in routes) {
			Vector3 start = route.circuit.waypoints [0].position;
			int count = route.items.Count;
			if (count < itemPerRoute && (count == 0 || Vector3.Distance (route.items [count - 1].transform.position, start) > spawnDistance))
				route.items.Add (Spawn (route, start));
		}
	}

	GameObject Spawn (Route route, Vector3 start) {
		GameObject car = Instantiate (itemPrefab);
		car.transform.position = start;
		car.GetComponentInChildren<CarFuelController> ().directionCar = route.direction;
		car.GetComponent<WaypointProgressTracker> ().SetCircuit (route.circuit);
		return car;
	}

	public void RemoveItem (GameObject item) {
		foreach (Route route in routes)
			if (route.items.Remove (item))
				Destroy (item, timeToDriveOff);
	}
}
