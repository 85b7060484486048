/// <summary>
/// Plain data for one fuel order: order label, litres, gas name and cost.
/// </summary>
public class Order
{
    public string orderNum;
    public float liters;
    public string gasName;
    public float cost;
}
