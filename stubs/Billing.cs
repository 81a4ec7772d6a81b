// Stand-in for the app-store billing service. Every purchase fails as unpaid; only the tests can
// switch it to succeed (internal, visible to the test project alone).
using System;

public static class Billing
{
	internal static bool paid;

	public static void Purchase (string productId, Action<string> onPurchased, Action<string, string> onFailed)
	{
		if (paid) onPurchased (productId);
		else onFailed (productId, "unpaid");
	}
}
