using UnityEngine;

public static class CommonFunc
{
	/// <summary>
	/// Sets the object's layer and, when bRecursive, the layer of every object below it.
	/// </summary>
	public static void SetObjectLayer(GameObject obj, int layer, bool bRecursive)
	{
		obj.layer = layer;
		if (!bRecursive)
		{
			return;
		}
		foreach (Transform child in obj.transform)
		{
			SetObjectLayer(child.gameObject, layer, true);
		}
	}

	/// <summary>
	/// A price for the store list, with its thousands grouped ("12,500").
	/// </summary>
	public static string FormatMoney(int money)
	{
		return money.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
	}
}
