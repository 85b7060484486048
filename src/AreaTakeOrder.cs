/*
 * Trigger zone around one fuel hose, found on a parent object in Start. While the player stays
 * inside, it makes this hose the player's current hose. It shows the take-order button only when
 * the hose is not rented to a bot, has a car order waiting, and the order window is closed. When
 * the bot that rents the hose is inside, the zone takes the order for it. When the player leaves,
 * the current hose is cleared and the button is hidden.
 */
using UnityEngine;

public class AreaTakeOrder : MonoBehaviour
{
    private HoseFuel hoseFuel;

    void Start()
    {
        // The hose must be on this object or a parent, because every trigger callback dereferences
        // it.
        hoseFuel = transform.GetComponentInParent<HoseFuel>();
    }

    void OnTriggerStay(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            if(hoseFuel.bot != null) // Если заправка сдана в аренду
            {
                Game3d.Instance.BtnOpenWindowTakeOrderUI.SetActive(false);
                return;
            }

            FillingWorker.Instance.SetCurHose(hoseFuel);
            // OnTriggerStay runs every physics step, so the button's visibility is re-checked
            // continuously while the player stays inside.
            if (hoseFuel.CFC != null && hoseFuel.state == StateHoseFuel.WaitTakingOrder)
            {
                // Keeps the button hidden while the order window is already open.
                if (!Game3d.Instance.windowTakeOrder.activeSelf)
                    Game3d.Instance.BtnOpenWindowTakeOrderUI.SetActive(true);
            }
            else
            {
                Game3d.Instance.BtnOpenWindowTakeOrderUI.SetActive(false);
            }
        }
        // Если это бот:
        if (col.CompareTag("Bot"))
        {
            if (hoseFuel.bot != col.GetComponent <Bot_FillingWorker>()) // проверяем что эта заправка пренадлежит боту, который сейчас приехал
                return;

            if (hoseFuel.state == StateHoseFuel.WaitTakingOrder)
            {
                col.GetComponent<Bot_FillingWorker>().BtnTakeOrderCar_Bot();
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // When a bot rents the hose, the player's current hose and the button are left as they
            // are.
            if(hoseFuel.bot != null)
            {
                return;
            }

            FillingWorker.Instance.SetCurHose(null);
            Game3d.Instance.BtnOpenWindowTakeOrderUI.SetActive(false);
        }
    }
}
