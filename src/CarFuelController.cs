/*
 * Runs one car's visit to the fuel station: Start paints the car in a random color and stores the
 * tank cap's closed and open poses, and trigger hits then send the car to a hose queue, stop it at
 * the pump, or speed it up. OpenCap and CloseCap replay one rotation tween in opposite directions.
 */
using System;
using UnityEngine;

public class CarFuelController : MonoBehaviour
{

    public bool isFullFuel = false;
    public Transform pointForHose; //рот бака
    public DirectionCar directionCar; //Куда едет машина?
    [Header("Colors")]
    public MeshRenderer[] coloredParts;
    public Material[] carMaterials;
    [Header("Fuel Tank Settings")]
    public bool isHaveCap = false;
    public TweenRotation tweenRot;
    private Vector3 closeRotation;
    private Vector3 openRotation;
    

    void Start()
    {
        isFullFuel = false;
        // One index is drawn for all parts, so the whole body shares a single material.
        int rand = UnityEngine.Random.Range(0, carMaterials.Length);
        foreach (var part in coloredParts)
        {
            part.sharedMaterial = carMaterials[rand];
        }

        if (isHaveCap)
        {
            // The tween's from and to values set in the inspector are saved once as the closed and
            // open poses.
            closeRotation = tweenRot.from;
            openRotation = tweenRot.to;
        }
    }
    public void OpenCap()
    {
        tweenRot.from = closeRotation;
        tweenRot.to = openRotation;
        // Resetting first makes each call animate from its start pose, even if the tween already
        // finished.
        tweenRot.ResetToBeginning();
        tweenRot.PlayForward();
    }
	
	public void CloseCap()
    {
        tweenRot.from = openRotation;
        tweenRot.to = closeRotation;
        tweenRot.ResetToBeginning();
        tweenRot.PlayForward();
    }

    void OnTriggerEnter(Collider col)
    {
        if (!isFullFuel)
        {
            if(col.CompareTag("TriggerStay")){
                transform.parent.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().SetDriving(false);
                if(col.GetComponent<HoseFuel>()!=null){
                    
                    // Only the car at the front of the hose's queue is handed over; any other car
                    // stays stopped.
                    if(col.GetComponent<HoseFuel>().carsInQueue.Peek() == this){
                        col.GetComponent<HoseFuel>().CarDrove(this);
                    }
                    else{
                        Debug.LogError("ERROR");
                    }
                }
            }

             if (col.GetComponent<TriggerChoiceRoute>() != null)
            {
                // The car slows to 20 and follows the circuit of the hose chosen for its
                // direction.
                HoseFuel hoseFuel = Game3d.Instance.GetHoseFuel(directionCar);
                transform.parent.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().MaxSpeed = 20;
                transform.parent.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().SetCircuit(hoseFuel.circuit);
                hoseFuel.AddCarInQueue(this);
            }
           
        }
        // This check sits outside the fuel check, so it applies whether or not the tank is full.
        if (col.GetComponent<TriggerSpeedUp>() != null)
        {
            transform.parent.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().MaxSpeed = 95;
        }
    }

}
