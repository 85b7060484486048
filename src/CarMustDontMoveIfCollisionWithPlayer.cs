/*
 * While a Player- or Bot-tagged collider stays inside this object's trigger, the car's rigidbody
 * is locked in place. On exit, the lock is lifted only if the car's CarAIControl allows driving;
 * otherwise the car stays frozen.
 */
using UnityEngine;

public class CarMustDontMoveIfCollisionWithPlayer : MonoBehaviour {

	void OnTriggerStay(Collider coll){
		if(coll.CompareTag("Player")){
			// Freezing position plus all three rotation axes stops the car completely; this is
			// reapplied every frame the overlap lasts.
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
		if(coll.CompareTag("Bot")){
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
	}
	void OnTriggerExit(Collider coll){
		if(coll.CompareTag("Player") && GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl> ().canDrive){
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
		if(coll.CompareTag("Bot") && GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl> ().canDrive){
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}
}
