// Stand-in for the Unity engine's object model (not Unity's code): Object with its fake null,
// GameObject, Component, Behaviour, MonoBehaviour and Transform, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => o != null;

		public static void Destroy (Object obj, float t = 0) => Engine.Destroy (obj, t);
		public static T Instantiate<T> (T original, Transform parent = null) where T : Object => Engine.Instantiate (original, parent);
		public static Object[] FindObjectsOfType (Type type) => Engine.FindObjectsOfType (type);
		public static void DontDestroyOnLoad (Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
		public override string ToString () => name;
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf_ = true, keep;
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add (this);
			transform = (Transform)Engine.Attach (this, new Transform ());
		}

		public GameObject gameObject => this;
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => activeSelf_ && !destroyed && (transform.parent_ == null || transform.parent_.go.activeInHierarchy);
		public void SetActive (bool value)
		{
			if (activeSelf_ == value)
				return;
			activeSelf_ = value;
			Engine.RefreshTree (this);
		}

		public static GameObject Find (string name) => Engine.objects.Find (g => g.name == name && g.activeInHierarchy);
		public T AddComponent<T> () where T : Component => (T)Engine.AddComponent (this, typeof (T));
		public Component GetComponent (Type type) => components.Find (type.IsInstanceOfType);
		public T GetComponent<T> () => (T)(object)components.Find (c => c is T);
		public T GetComponentInParent<T> () => GetComponent<T> () is T c ? c : transform.parent_ ? transform.parent_.go.GetComponentInParent<T> () : default;
		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				return default;
			if (GetComponent<T> () is T c)
				return c;
			foreach (Transform t in transform.children)
				if (t.go.GetComponentInChildren<T> (includeInactive) is T found)
					return found;
			return default;
		}
		public bool CompareTag (string t) => tag == t;
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ())
				if (c is Behaviour)
					Engine.Call (c, methodName, value);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T> () => go.GetComponent<T> ();
		public T GetComponentInParent<T> () => go.GetComponentInParent<T> ();
		public T GetComponentInChildren<T> (bool includeInactive = false) => go.GetComponentInChildren<T> (includeInactive);
		public bool CompareTag (string t) => go.CompareTag (t);
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true, live, started;
		public bool enabled { get => enabled_; set { enabled_ = value; Engine.Refresh (this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) => Engine.StartCoroutine (this, routine);
	}

	/// <summary>Position and rotation relative to the parent; no scale.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get => parent_; set => SetParent (value); }
		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parent_?.children.Remove (this);
			parent_ = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			Engine.RefreshTree (go);
		}
		public Vector3 position {
			get => parent_ == null ? localPosition : parent_.rotation * localPosition + parent_.position;
			set => localPosition = parent_ == null ? value : Quaternion.Inverse (parent_.rotation) * (value - parent_.position);
		}
		public Quaternion rotation {
			get => parent_ == null ? localRotation : parent_.rotation * localRotation;
			set => localRotation = parent_ == null ? value : Quaternion.Inverse (parent_.rotation) * value;
		}
		public Vector3 forward => rotation * new Vector3 (0, 0, 1);
		public Vector3 right => rotation * new Vector3 (1, 0, 0);
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		public Transform Find (string n) => children.Find (c => c.name == n);
		public Vector3 InverseTransformPoint (Vector3 p) => Quaternion.Inverse (rotation) * (p - position);
	}

	public sealed class Coroutine { }

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu (string itemName) { } }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent (Type type) { this.type = type; }
	}
}
