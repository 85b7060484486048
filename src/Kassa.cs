/*
 * A checkout trigger that shows the player's kassa button while isKassaEnable is set, and makes a
 * bot press give-gas when its pump is waiting to start pouring. Instance holds the last Kassa to
 * run Awake.
 */
using UnityEngine;

public class Kassa : MonoBehaviour
{
    public static Kassa Instance;
    public bool isKassaEnable;
    private void Awake()
    {
        Instance = this;
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            if (isKassaEnable)
            {
                Game3d.Instance.BtnKassaBtnUI.SetActive(true);
            }
            else
            {
                Game3d.Instance.BtnKassaBtnUI.SetActive(false);
            }
        }

        // Both the Bot_FillingWorker component and its hoseFuelForThisBot are used without null
        // checks.
        if(col.CompareTag("Bot"))
        {
            Bot_FillingWorker _bot = col.GetComponent<Bot_FillingWorker>();
            if(_bot.hoseFuelForThisBot.state == StateHoseFuel.WaitStartPourGas)
            {
                _bot.BtnGiveGas_Bot();
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // On exit, the button is hidden only when the kassa is enabled; when it is disabled,
            // OnTriggerStay already keeps it hidden.
            if (isKassaEnable)
            {
                Game3d.Instance.BtnKassaBtnUI.SetActive(false);
            }
        }
    }
}
