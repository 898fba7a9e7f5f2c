/*
 * Routes store purchases through the Yodo1 SDK singleton. PurchaseProduct looks up the item, and
 * ConfirmePurchase records a pending order and subscribes PurchaseCallBack before calling Pay.
 * PurchaseCallBack then unsubscribes and reports success or failure to the StoreManager base.
 * After a failed purchase an interstitial ad may be shown, limited by the isShowAD flag, which a
 * coroutine clears after the SDK's interval. Price lookups and RestoreTransactions also go
 * straight to the SDK instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class StoreManager_Yodo1 : StoreManager
{
		private Item purchasingProduct;
		private string orderId;
		bool isShowAD;
		bool m_billingSupported = true;

		private void Start ()
		{
				QueryLossOrder ();
		}

		/// <summary>
		/// Retries once per second through Invoke until the SDK singleton exists, then asks it for
		/// lost orders.
		/// </summary>
		void QueryLossOrder ()
		{
				if (Yodo1SDKManager.instance) {
						Yodo1SDKManager.instance.QueryLossOrder ();
				} else {
						Invoke ("QueryLossOrder", 1f);
				}
		}

		public override void RestoreTransactions ()
		{
				Yodo1SDKManager.instance.restorePurchases ();
		}

		public override bool GetProductFormattedCost (Item product, ref string cost, ref string currency)
		{

				float priceFloat = Yodo1SDKManager.instance.GetPrice (product.ProductID);
				// A price of -1 means the SDK has no price, so this returns false and leaves cost
				// and currency unchanged.
				if (priceFloat == -1) {
						return false;
				}

				cost = priceFloat.ToString ();
				currency = "元";

				return true;
		}

		public override bool CanPurchaseProduct (Item product)
		{
				return true;
		}

		public override void LoadProductList (string[] productIds)
		{
		}

		void ConfirmePurchase ()
		{
				// Items that are not gifts use 1; gift items use their reward coin count.
				double rewardCoins = 1.0;
				if (purchasingProduct is Item_Product_Gift) {
						Item_Product_Gift gift = (Item_Product_Gift)purchasingProduct;
						rewardCoins = gift.Reward.coin;
				}

				if (purchasingProduct) {
						// The id is built from local time to the second and kept in the field so
						// PurchaseCallBack can report the same id on success.
						orderId = "Yodo1" + DateTime.Now.ToString ("yyyyMMddHHmmss");
						TalkingDataPurchaseingWaitConfirmCallBack (orderId, purchasingProduct.ProductID, purchasingProduct.MoneyCost, "CNY", rewardCoins, Yodo1U3dUtils.GetPublishChannelCode ());

						// The handler is added here and removed in PurchaseCallBack, so each
						// purchase attempt has one subscription.
						Yodo1SDKManager.PurchaseCallBack += PurchaseCallBack;
						Yodo1SDKManager.Pay (purchasingProduct.ProductID);
				} else {
						HandlePurchaseProductFailed ("error");
				}
		}

		void CancelPurchase ()
		{
				HandlePurchaseProductFailed ("__cancel");
		}

		public override void PurchaseProduct (string productId, bool showConfirm = false, string title = "")
		{
				purchasingProduct = ItemManager.Instance.FindProduct (productId);
				ConfirmePurchase ();
		}

		public void PurchaseCallBack (Yodo1U3dConstants.PayEvent result)
		{
				GUIPiece.Get<GUIPiece_Yodo1Loading> ().Hide ();
				Yodo1SDKManager.PurchaseCallBack -= PurchaseCallBack;
				if (result == Yodo1U3dConstants.PayEvent.PaySuccess) {
						SaveGameManager.RemoveAd = true;
						SaveGameManager.Synchronise (false);
						HandlePurchaseProductSucceeded (purchasingProduct.ProductID,purchasingProduct.MoneyCost.ToString(),null,null,null,null);

						TalkingDataPurchaseSuccessfulCallBack (orderId);
				} else {
						// isShowAD stays true until LockTime finishes, so at most one ad shows per
						// interval.
						if (!isShowAD && Yodo1SDKManager.instance.IsOpenIapAdvert) {
								Yodo1SDKManager.showInterstitialAd (Yodo1SDKManager.VideoStatus.RELIVE);
								isShowAD = true;
								StartCoroutine (LockTime ());
						}
						HandlePurchaseProductFailed ("fail");
				}
		}

		IEnumerator LockTime ()
		{
				yield return new WaitForSeconds (Yodo1SDKManager.instance.PEIAdvertIntervalTime);
				isShowAD = false;
		}

		void OnApplicationFocus (bool focused)
		{
				if (focused) {
						// Hides the loading overlay whenever the application regains focus.
						GUIPiece.Get<GUIPiece_Yodo1Loading> ().Hide ();
				}
		}

		#region implemented abstract members of StoreManager

		public override bool IsBillingSupported {
				get { return m_billingSupported; }
		}

		public override bool IsRestoreTransactionsSupported {
				get { return true; }
		}

		public override void RestorePayment ()
		{

		}

		#endregion
}
