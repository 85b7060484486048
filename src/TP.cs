/*
 * When this object enters a trigger tagged TriggerTP, the assigned player is moved to the respawn
 * point.
 */
using UnityEngine;

public class TP : MonoBehaviour {

    public GameObject player;
    public GameObject respawn;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("TriggerTP"))
        {
            player.transform.position = respawn.transform.position;
        }
    }
}
