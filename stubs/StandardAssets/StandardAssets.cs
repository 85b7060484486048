// Stand-in for Unity's Standard Assets (not their code): virtual input axes, a first-person
// controller moved by the Horizontal/Vertical axes, waypoint circuits with a progress tracker, and a
// car that drives to the tracker's waypoint without running into a car standing just ahead.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis> ();

		public class VirtualAxis
		{
			public string name { get; }
			float value;
			public VirtualAxis (string name) { this.name = name; }
			public float GetValue => value;
			public void Update (float v) => value = v;
			public void Remove () => UnRegisterVirtualAxis (name);
		}

		public static void RegisterVirtualAxis (VirtualAxis axis)
		{
			if (axes.ContainsKey (axis.name))
				Debug.LogError ("There is already a virtual axis named " + axis.name + " registered.");
			else
				axes[axis.name] = axis;
		}
		public static bool AxisExists (string name) => axes.ContainsKey (name);
		public static VirtualAxis VirtualAxisReference (string name) => axes.TryGetValue (name, out VirtualAxis a) ? a : null;
		public static void UnRegisterVirtualAxis (string name) => axes.Remove (name);
		public static float GetAxis (string name) => axes.TryGetValue (name, out VirtualAxis a) ? a.GetValue : 0;
	}
}

namespace UnityStandardAssets.Characters.FirstPerson
{
	using UnityStandardAssets.CrossPlatformInput;

	public class FirstPersonController : MonoBehaviour
	{
		public float m_WalkSpeed = 5, m_RunSpeed = 10;

		void Update ()
		{
			Vector3 move = transform.right * CrossPlatformInputManager.GetAxis ("Horizontal") + transform.forward * CrossPlatformInputManager.GetAxis ("Vertical");
			transform.position += move * (m_WalkSpeed * Time.deltaTime);
		}
	}
}

namespace UnityStandardAssets.Utility
{
	public class WaypointCircuit : MonoBehaviour
	{
		public Transform[] waypoints;
	}

	/// <summary>Follows a circuit from its first waypoint, moving on when near one, and stops at the last.</summary>
	public class WaypointProgressTracker : MonoBehaviour
	{
		public WaypointCircuit circuit;
		public float reachDistance = 1;
		int index;

		public void SetCircuit (WaypointCircuit c)
		{
			circuit = c;
			index = 0;
		}
		/// <summary>The waypoint being driven to, or null at the end of the circuit.</summary>
		public Transform target => circuit != null && index < circuit.waypoints.Length ? circuit.waypoints[index] : null;
		void Update ()
		{
			if (target != null && Vector3.Distance (transform.position, target.position) <= reachDistance)
				index++;
		}
	}
}

namespace UnityStandardAssets.Vehicles.Car
{
	using UnityStandardAssets.Utility;

	public class CarController : MonoBehaviour
	{
		/// <summary>Top speed in km/h.</summary>
		public float MaxSpeed = 40;
	}

	public class CarAIControl : MonoBehaviour
	{
		public bool canDrive = true;
		public float gap = 5;

		public void SetDriving (bool driving) => canDrive = driving;

		void Update ()
		{
			Transform target = GetComponent<WaypointProgressTracker> ().target;
			Rigidbody body = GetComponent<Rigidbody> ();
			if (!canDrive || target == null || body != null && (body.constraints & RigidbodyConstraints.FreezePosition) != 0)
				return;
			Vector3 ahead = target.position - transform.position;
			foreach (CarAIControl other in FindObjectsOfType (typeof (CarAIControl)) as CarAIControl[]) {
				Vector3 d = other.transform.position - transform.position;
				if (other != this && d.magnitude < gap && Vector3.Dot (d, ahead) > 0.7f * d.magnitude * ahead.magnitude)
					return;
			}
			float step = GetComponent<CarController> ().MaxSpeed / 3.6f * Time.deltaTime;
			transform.position = Vector3.MoveTowards (transform.position, target.position, step);
		}
	}
}
