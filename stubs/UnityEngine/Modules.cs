// Stand-in for Unity's modules (not Unity's code): UnityEngine.UI (Image, Text), UnityEngine.AI
// (a NavMeshAgent that walks straight to its destination, no mesh), UnityEngine.EventSystems
// (pointer handler interfaces) and UnityEngine.SceneManagement (scenes built by the host's builders).
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool isStopped;
		Vector3 destination;
		bool hasPath;

		public Vector3 pathEndPosition => hasPath ? destination : transform.position;
		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return hasPath = true;
		}
		void Update ()
		{
			if (!isStopped && hasPath)
				transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Single destroys what was loaded before (but objects kept by DontDestroyOnLoad); Additive keeps it.</summary>
		public static void LoadScene (string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
			Engine.LoadScene (sceneName, mode == LoadSceneMode.Additive);
	}
}
