/*
 * Starts with a one-in-four chance of removing this spot entirely; otherwise it keeps one random
 * car from the array and destroys the rest.
 */
using UnityEngine;

public class CarParking : MonoBehaviour {

	public GameObject[] cars;
	public GameObject car;

	void Start () {
		int rand = Random.Range (0, 4);
		if(rand==0)
			Destroy (gameObject);
		else{
			// The kept car is chosen before the loop, so exactly one array entry survives.
			car = cars [Random.Range (0, cars.Length)];
			foreach (GameObject c in cars) {
				if (c != car)
					Destroy (c);
			}
		}
	}
}
