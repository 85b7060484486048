/*
 * An empty MonoBehaviour that declares no fields, methods or Unity callbacks.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class TriggerSpeedUp : MonoBehaviour
{

}
