using System;
using UnityEngine;

/// <summary>
/// The store facade. A platform store asks its billing service to pay for a product and reports
/// the answer through the Handle* methods: a paid product is given to the player (its item's
/// OnPurchase) before the listeners hear of it.
/// </summary>
public abstract class StoreManager : Singleton<StoreManager>
{
	public Action<string, string> OnPurchaseProductSucceeded;

	public Action<string> OnPurchaseProductFailed;

	public Action OnRestoreTransactionsSucceeded;

	public Action<string> OnRestoreTransactionsFailed;

	public abstract bool IsBillingSupported { get; }

	public abstract bool IsRestoreTransactionsSupported { get; }

	public abstract void RestorePayment();

	public virtual bool CanPurchaseProduct(Item product)
	{
		return IsBillingSupported && product != null && product.Purchasable;
	}

	/// <summary>
	/// Fills the product's price as the store shows it; false when the store has none.
	/// </summary>
	public virtual bool GetProductFormattedCost(Item product, ref string cost, ref string currency)
	{
		return false;
	}

	public virtual void LoadProductList(string[] productIds)
	{
	}

	public virtual void PurchaseProduct(string productId, bool showConfirm = false, string title = "")
	{
		HandlePurchaseProductFailed("billing not supported");
	}

	public virtual void RestoreTransactions()
	{
		HandleRestoreTransactionsFailed("restore not supported");
	}

	/// <summary>
	/// Gives the paid product to the player, saves, then tells the listeners.
	/// </summary>
	public void HandlePurchaseProductSucceeded(string productId, string price, string currency, string transactionId, string receipt, string signature)
	{
		Item product = ItemManager.Instance != null ? ItemManager.Instance.FindProduct(productId) : null;
		if (product != null)
		{
			product.OnPurchase(transactionId);
			SaveGameManager.Save();
		}
		if (OnPurchaseProductSucceeded != null)
		{
			OnPurchaseProductSucceeded(productId, transactionId);
		}
	}

	public void HandlePurchaseProductFailed(string reason)
	{
		if (OnPurchaseProductFailed != null)
		{
			OnPurchaseProductFailed(reason);
		}
	}

	public void HandleRestoreTransactionsSucceeded()
	{
		if (OnRestoreTransactionsSucceeded != null)
		{
			OnRestoreTransactionsSucceeded();
		}
	}

	public void HandleRestoreTransactionsFailed(string reason)
	{
		if (OnRestoreTransactionsFailed != null)
		{
			OnRestoreTransactionsFailed(reason);
		}
	}

	/// <summary>
	/// Reports an order sent to billing and waiting for its answer.
	/// </summary>
	public void TalkingDataPurchaseingWaitConfirmCallBack(string orderId, string productId, double money, string currencyType, double virtualCurrency, string channel)
	{
		Yodo1U3dConstants.PayType payType = Yodo1SDKManager.payType == Yodo1SDKManager.PayType.Other ? Yodo1U3dConstants.PayType.PayTypeChannel : Yodo1U3dConstants.PayType.PayTypeSMS;
		Yodo1DataAnalytics.TalkingDataOnChargeRequest(orderId, productId, money, virtualCurrency, productId, payType);
	}

	public void TalkingDataPurchaseSuccessfulCallBack(string orderId)
	{
		Yodo1DataAnalytics.TalkingDataOnChargeSuccess(orderId);
	}
}
