/*
 * One order card in the kassa list: WrieInOrder fills its labels and stores the pump, and BtnClick
 * starts that pump filling, removes the card, re-centres the grid and pays the order's cost.
 */
using UnityEngine;

public class OrderInKassa : MonoBehaviour
{
    public UILabel order_orderNumUI;
    public UILabel order_LitersUI;
    public UILabel order_GasName;
    public UILabel order_CostUI;

    /// <summary>
    /// Set by WrieInOrder, which must run before BtnClick.
    /// </summary>
    private HoseFuel hoseFuel;
    private Order order;

    /// <summary>
    /// Записать данные в окно визуализации
    /// </summary>
    public void WrieInOrder(Order _order, HoseFuel _hoseFuel)
    {
        order = _order;
        hoseFuel = _hoseFuel;

        order_orderNumUI.text = order.orderNum;
        order_LitersUI.text = order.liters + string.Empty;
        order_GasName.text = order.gasName;
        order_CostUI.text = order.cost + string.Empty;
    }

    // В Инспекторе
    public void BtnClick()
    {
        // StartPoutGas ignores the call unless the pump is in WaitStartPourGas, but the card is
        // removed and paid either way.
        hoseFuel.StartPoutGas();

        this.gameObject.SetActive(false);
        Destroy(this.gameObject);

        Game3d.Instance.ordersGrid.GetComponent<UIGrid>().enabled = true;
        Game3d.Instance.ordersGrid.GetComponent<UICenterOnClick>().Run_OnClick();

        Game3d.Instance.CheckIsLastOrderInKassa();
        // The cost is truncated to an int, so 45.99 pays 45.
        Game3d.Instance.AddScore((int)order.cost);
    }
}
