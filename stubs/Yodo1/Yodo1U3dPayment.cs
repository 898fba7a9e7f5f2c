// Stand-in for the publisher SDK's Yodo1U3dPayment: billing. Every purchase answers unpaid (failure) and restore/lost-order queries find nothing, unless a test sets purchases to pay.
using System;
using System.Collections.Generic;

public static class Yodo1U3dPayment
{
	static Yodo1U3dPaymentDelegate.PurchaseDelegate s_purchaseDelegate;
	static Yodo1U3dPaymentDelegate.RestorePurchasesDelegate s_restorePurchasesDelegate;
	static Yodo1U3dPaymentDelegate.LossOrderIdPurchasesDelegate s_lossOrderIdPurchasesDelegate;
	static Yodo1U3dPaymentDelegate.RequestProductsInfoDelegate s_requestProductsInfoDelegate;

	static bool s_testPurchasesPay;
	static int s_orderCount;

	/// <summary>
	/// For tests only (nothing in the game calls it): paid true makes later purchases succeed;
	/// false (the default) brings back the unpaid answer.
	/// </summary>
	public static void SetTestPurchaseResult(bool paid)
	{
		s_testPurchasesPay = paid;
	}

	public static void SetPurchaseDelegate(Yodo1U3dPaymentDelegate.PurchaseDelegate action)
	{
		s_purchaseDelegate = action;
	}

	public static void SetRestorePurchasesDelegate(Yodo1U3dPaymentDelegate.RestorePurchasesDelegate action)
	{
		s_restorePurchasesDelegate = action;
	}

	public static void SetLossOrderIdPurchasesDelegate(Yodo1U3dPaymentDelegate.LossOrderIdPurchasesDelegate action)
	{
		s_lossOrderIdPurchasesDelegate = action;
	}

	public static void SetRequestProductsInfoDelegate(Yodo1U3dPaymentDelegate.RequestProductsInfoDelegate action)
	{
		s_requestProductsInfoDelegate = action;
	}

	/// <summary>
	/// The answer reaches the purchase delegate on the next frame: PayFail without an order, or
	/// PaySuccess with a new order id when a test set purchases to pay.
	/// </summary>
	public static void Purchase(string productId, Yodo1U3dConstants.PayType payType, string extra)
	{
		bool paid = s_testPurchasesPay;
		string orderId = string.Empty;
		if (paid)
		{
			s_orderCount++;
			orderId = "order_" + s_orderCount;
		}
		Yodo1U3dConstants.PayEvent status = paid ? Yodo1U3dConstants.PayEvent.PaySuccess : Yodo1U3dConstants.PayEvent.PayFail;
		Yodo1U3dSDKCallbacks.Log("Purchase " + productId + " (" + payType + ") -> " + status);

		Yodo1U3dPaymentDelegate.PurchaseDelegate handler = s_purchaseDelegate;
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			if (handler != null)
			{
				handler(status, orderId, productId, extra, payType);
			}
		});
	}

	/// <summary>
	/// There is nothing to restore: (false, no list).
	/// </summary>
	public static void RestorePurchases()
	{
		Yodo1U3dSDKCallbacks.Log("RestorePurchases -> none");

		Yodo1U3dPaymentDelegate.RestorePurchasesDelegate handler = s_restorePurchasesDelegate;
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			if (handler != null)
			{
				handler(false, null);
			}
		});
	}

	/// <summary>
	/// There are never lost (paid but undelivered) orders: an empty list.
	/// </summary>
	public static void QueryLossOrder()
	{
		Yodo1U3dSDKCallbacks.Log("QueryLossOrder -> none");

		Yodo1U3dPaymentDelegate.LossOrderIdPurchasesDelegate handler = s_lossOrderIdPurchasesDelegate;
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			if (handler != null)
			{
				handler(true, new List<Yodo1U3dProductData>());
			}
		});
	}
}
