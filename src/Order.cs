using System;

/// <summary>
/// Data for one order. GenerateOrder rounds liters and cost to hundredths.
/// </summary>
public class Order
{
    public String orderNum;
    public float liters;
    public String gasName;
    public float cost;
}
