// Stand-in for the app store's in-app billing. It answers unpaid (failure) always; only a test's own call
// to AnswerPaidForTests may make it answer paid.
using UnityEngine;

public static class InAppBilling
{
	static bool answerPaid;

	public static void AnswerPaidForTests(bool paid) => answerPaid = paid;

	// Buys one product and tells whether it was paid.
	public static bool BuyProduct(string productId)
	{
		Debug.Log("InAppBilling: " + productId + (answerPaid ? " paid" : " not paid"));
		return answerPaid;
	}
}
