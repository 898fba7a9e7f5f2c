// Stand-in for the publisher SDK's Yodo1U3dPaymentDelegate: the shapes of the billing callbacks.
using System.Collections.Generic;

public class Yodo1U3dPaymentDelegate
{
	public delegate void PurchaseDelegate(Yodo1U3dConstants.PayEvent status, string orderId, string productId, string extra, Yodo1U3dConstants.PayType payType);
	public delegate void RestorePurchasesDelegate(bool success, List<Yodo1U3dProductData> products);
	public delegate void LossOrderIdPurchasesDelegate(bool success, List<Yodo1U3dProductData> products);
	public delegate void RequestProductsInfoDelegate(bool success, List<Yodo1U3dProductData> products);
}
