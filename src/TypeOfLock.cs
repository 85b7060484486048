/// <summary>
/// Simple items unlock by a rewarded video, Shop items are bought with the currency.
/// </summary>
public enum TypeOfLock {
	Simple,
	Shop
}
