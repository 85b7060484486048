/*
 * Runs a one-time tutorial. On first launch it opens the panel, limits WaypointRoute to one item
 * per route and shows texts[0]. Each NextFrame call from gameplay advances one text, and reaching
 * the last text closes the panel and restores the route count. The PlayerPrefs flag is cleared as
 * soon as the tutorial starts, so later launches skip it.
 */
using UnityEngine;

public class TutorialHelpScript : MonoBehaviour
{
    public static TutorialHelpScript Instance;
    public GameObject tutorialContainer;
    public TweenPosition tween_Open;
    public TweenPosition tween_Close;
    public string[] texts;
    
    public UILabel label;
    public int currentTextNum;
    public int _tempCountPerRoute;
    public bool isTutorialActive;

    void Awake()
    {
        Instance = this;
    }

	void Start ()
    {
        // The default of 1 means that a fresh install shows the tutorial.
        if (PlayerPrefs.GetInt("IsNeedTutorial", 1) == 1)
        {
            isTutorialActive = true;
            TutorialStart();
            PlayerPrefs.SetInt("IsNeedTutorial", 0);
        }
        else
        {
            isTutorialActive = false;
            tutorialContainer.SetActive(false);
            this.enabled = false;
        }
	}

    [ContextMenu("NF")]
    public void NextFrame()
    {
        // The component is disabled once the tutorial ends or is skipped, so later calls do
        // nothing.
        if(!this.enabled)
            return;

        currentTextNum++;
        label.text = texts[currentTextNum];
        // The last text is shown and ends the tutorial; with 5 texts, the fourth NextFrame shows
        // texts[4] and calls TutorialEnd.
        if (currentTextNum == texts.Length - 1)
        {
            TutorialEnd();
        }
    }

    public void TutorialStart()
    {
        tutorialContainer.SetActive(true);
        tween_Open.ResetToBeginning();
        tween_Open.PlayForward();
        // Saves the route's item count so that TutorialEnd can restore it.
        _tempCountPerRoute = WaypointRoute.Instance.itemPerRoute;
        WaypointRoute.Instance.itemPerRoute = 1;
        currentTextNum = 0;
        label.text = texts[currentTextNum];
    }

    public void TutorialEnd()
    {
        WaypointRoute.Instance.itemPerRoute = _tempCountPerRoute;
        tween_Close.ResetToBeginning();
        tween_Close.PlayForward();
        // The panel is destroyed 10 seconds after the close tween starts.
        Destroy(tutorialContainer, 10);
        this.enabled = false;
        isTutorialActive = false;
    }
}
