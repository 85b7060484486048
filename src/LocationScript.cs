/*
 * Saves this location's number in PlayerPrefs, then additively loads the GAME3D scene when the
 * object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LocationScript : MonoBehaviour {

    public int LocationNum;

    void Start()
    {
        PlayerPrefs.SetInt("LocationNum", LocationNum);
        SceneManager.LoadScene("GAME3D", LoadSceneMode.Additive);
    }
}
