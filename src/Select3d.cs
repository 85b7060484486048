/*
 * Switches the scene's UI containers between item selection, control selection, gameplay and game
 * over, and cycles through selectItems showing one at a time. Awake shows item 0. Start shows the
 * select screen, then calls LoadGame straight away, so after Start the game view and joystick are
 * active and Game3d.Instance.Open has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Select3d : MonoBehaviour
{
    public static Select3d Instance;
    [Header("[Main Containers]")]
    public GameObject selectContainer;
    public GameObject gameContainer;
    public GameObject endGameContainer;

    [Header("[Select Items]")]
    public int itemIndex;
    public GameObject[] selectItems;

    private int maxIndex = 0;
    private int prevIndex = 0;

    [Header("[Controls]")]
    public GameObject controlContainer;
    public GameObject JoyStick;

    void Awake()
    {
        Instance = this;
        // The last valid index, used for wrap-around in SwitchLeft and SwitchRight.
        maxIndex = selectItems.Length - 1;
        if (selectItems.Length > 0) selectItems[0].SetActive(true);
    }

    void Start()
    {
        ShowSelect();
        JoyStick.SetActive(false);
        GyroChecker.Instance.SelectTouch();
        GyroChecker.Instance.SetGyroChecker();

        // SwitchLeft and SwitchRight then start from item 0, the one Awake shows. LoadGame replaces
        // the select screen in the same Start.
        itemIndex = 0;

        LoadGame();   
    }

    public void SwitchLeft()
    {
        prevIndex = itemIndex;

        // Wraps from the first item to the last; with 4 items, index 0 goes to 3.
        if (itemIndex == 0)
        {
            itemIndex = maxIndex;
        }
        else
        {
            itemIndex--;
        }
        // The previous item is hidden before the new one is shown, so with a single item both are
        // index 0 and it stays visible.
        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void SwitchRight()
    {
        prevIndex = itemIndex;
        // Wraps from the last item back to 0.
        if (itemIndex == maxIndex)
        {
            itemIndex = 0;
        }
        else
        {
            itemIndex++;
        }
        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void ShowSelect()
    {
        selectContainer.SetActive(true);
        gameContainer.SetActive(false);
        controlContainer.SetActive(false);
    }

    public void ShowSelectControls()
    {
        selectContainer.SetActive(false);
        gameContainer.SetActive(false);
        controlContainer.SetActive(true);
    }

    public void ShowGame()
    {
        selectContainer.SetActive(false);
        gameContainer.SetActive(true);
        controlContainer.SetActive(false);
    }

    /// <summary>
    /// Unlike the other Show methods, this leaves selectContainer as it is.
    /// </summary>
    public void ShowGameOver()
    {
        endGameContainer.SetActive(true);
        controlContainer.SetActive(false);
        gameContainer.SetActive(false);
        JoyStick.SetActive(false);
    }

    public void JoyStickOff()
    {
        JoyStick.SetActive(false);
    }

    public void LoadGame()
    {
        ShowGame();
        JoyStick.SetActive(true);
        Game3d.Instance.Open();
    }
}
