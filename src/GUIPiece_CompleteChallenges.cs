/*
 * Offers a paid product that completes challenges. It shows either one buy button or separate
 * message and other-pay buttons, depending on the SDK's pay settings. All four buttons go to one
 * click handler, which sets the pay type, starts the purchase and then hides the piece.
 */
using UnityEngine;

public class GUIPiece_CompleteChallenges : GUIPiece
{
		public GUIButton BuyButton;
		public GUIButton otherButton;
		public GUIButton messageButton;
		public GUIButton CloseButton;
		public GUITransition transition;

		/// <summary>
		/// Overrides Start without calling base.Start, so the base step that deactivates an unshown
		/// piece does not run for this piece.
		/// </summary>
		protected override void Start()
		{
				this.BuyButton.Clicked += this.OnButtonClicked;
				this.otherButton.Clicked += this.OnButtonClicked;
				this.messageButton.Clicked += this.OnButtonClicked;
				this.CloseButton.Clicked += OnButtonClicked;
		}

		protected override void OnShowing()
		{
				base.OnShowing();
				// The two pay buttons show only when third-party pay is open and the cost is not
				// limited to the other pay type; otherwise the single BuyButton shows.
				var isOpen = Yodo1SDKManager.instance.IsOpenThirdPay && !Yodo1SDKManager.CheckIfOtherPaytypeOnly(30);
				BuyButton.gameObject.SetActive(!isOpen);
				otherButton.gameObject.SetActive(isOpen);
				messageButton.gameObject.SetActive(isOpen);
				this.transition.Show();
		}

		public void OnButtonClicked(GUIButton button)
		{

				if (button == BuyButton)
				{
						Yodo1SDKManager.payType = Yodo1SDKManager.CheckIfOtherPaytypeOnly(30) ? Yodo1SDKManager.PayType.Other : Yodo1SDKManager.PayType.Message;
						PurchaseProduct();
				}
				else if (button == messageButton)
				{
						Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
						PurchaseProduct();
				}
				else if (button == otherButton)
				{

						Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
						PurchaseProduct();
				}

				// Runs for every button, so the close button only hides the piece, and a purchase
				// hides this piece while the loading piece stays up.
				this.Hide();


		}

		private void PurchaseProduct()
		{
        
				GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
				Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnAndroidBuySccess;
				Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnAndroidBuyFailed;
        
				Singleton<StoreManager>.Instance.PurchaseProduct(Item_Product_Func.PRODUCT_FUNC_COMPLETECHALLENGES);
		}

		/// <summary>
		/// Success and failure do the same thing here: both unsubscribe both handlers and hide the
		/// loading piece.
		/// </summary>
		void OnAndroidBuySccess(string s, string trainsitionId)
		{

        
				Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnAndroidBuySccess;
				Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnAndroidBuyFailed;
				GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

		}

		void OnAndroidBuyFailed(string s)
		{

        
				Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnAndroidBuySccess;
				Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnAndroidBuyFailed;
				GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

		}
}
