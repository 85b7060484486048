// Stand-in for the NGUI asset (not NGUI's code): labels, 2D sprites, a grid that lays out its
// active children in a column, position and rotation tweens, and NGUITools.DestroyChildren.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
}

/// <summary>When enabled, lays its active children out in a column, then disables itself.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 60;

	void OnEnable ()
	{
		int row = 0;
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild (i).gameObject.activeSelf)
				transform.GetChild (i).localPosition = new Vector3 (0, -cellHeight * row++, 0);
		enabled = false;
	}
}

public class UICenterOnClick : MonoBehaviour
{
	/// <summary>No scroll view exists in the stand-in, so there is nothing to centre.</summary>
	public void Run_OnClick () { }
}

/// <summary>Animates from `from` to `to` over `duration` seconds while enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1;
	float factor;

	public void ResetToBeginning ()
	{
		factor = 0;
		Sample (0);
	}
	public void PlayForward () => enabled = true;
	void Update ()
	{
		factor = Mathf.MoveTowards (factor, 1, Time.deltaTime / duration);
		Sample (factor);
		if (factor >= 1)
			enabled = false;
	}
	protected abstract void Sample (float factor);
}

public class TweenPosition : UITweener
{
	protected override void Sample (float f) => transform.localPosition = Vector3.Lerp (from, to, f);
}

public class TweenRotation : UITweener
{
	protected override void Sample (float f) => transform.localRotation = Quaternion.Euler (Vector3.Lerp (from, to, f));
}

public static class NGUITools
{
	/// <summary>Detaches each child and destroys it.</summary>
	public static void DestroyChildren (Transform t)
	{
		while (t.childCount > 0) {
			GameObject child = t.GetChild (0).gameObject;
			child.transform.parent = null;
			Object.Destroy (child);
		}
	}
}
