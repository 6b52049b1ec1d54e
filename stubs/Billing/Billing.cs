// Stand-in for the app store's in-app billing (not available here): every purchase answers unpaid unless a test says otherwise.
using UnityEngine;

/// <summary>
/// In-app purchases. Nothing is ever charged: a request is logged and answered unpaid, unless
/// a test has called AnswerPaidForTests(true).
/// </summary>
public static class Billing
{
	static bool answerPaid;

	/// <summary>
	/// Asks to buy the product; true only when the purchase went through.
	/// </summary>
	public static bool Purchase(string productId)
	{
		Debug.Log("Billing: purchase of " + productId + (answerPaid ? " paid" : " not paid"));
		return answerPaid;
	}

	/// <summary>
	/// Asks for the product's details; true when the store knows it, and it knows every product asked for.
	/// </summary>
	public static bool RequestProduct(string productId)
	{
		Debug.Log("Billing: product request for " + productId);
		return true;
	}

	/// <summary>
	/// Tests only: makes later purchases answer paid (true) or unpaid (false).
	/// </summary>
	public static void AnswerPaidForTests(bool paid)
	{
		answerPaid = paid;
	}
}
