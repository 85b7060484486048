/*
 * Holds the list of fuel types with their price per litre and per-scene number lists, set up in
 * the inspector and reached through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GasTypes : MonoBehaviour {

	public static GasTypes Instance;

	[System.Serializable]
	public class GasType{
		public string gasName;
		public float costForLiter;

		public float GenerateCost(float _liters){
			// The cost is linear: 30 litres at 1.5 per litre gives 45.
			return _liters * costForLiter;
		}
	}
	public List<GasType> gasTypes;

	[System.Serializable]
	public class NumbersForScene{
		public int[] numbers;
	}
	public List<NumbersForScene> numbersForScene;

	void Awake () {
		Instance = this;
	}
}
