/*
 * Builds and runs a list of purchasable gifts. On each show, Init destroys the old grid entries,
 * spawns a featured entry for the first gift of the current set, then one entry per remaining
 * eligible gift, and records every entry in giftPrefabList. Button clicks are mapped back to their
 * entry through that list. Real-money purchases go through the store manager, with success and
 * failure callbacks subscribed per click, while token and daily gifts complete locally. The paths
 * share buyPrefabGift and EventEnd to build the success analytics event and to mark one-time gifts
 * as bought.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Yodo1;

public class GUIPiece_GiftList : GUIPiece
{
	public GUITransition transition;
	
	public GUIButton CloseButton;

	public Transform entryTransform;
	public CostRMBGift GiftPrefab;


	public UIGrid grid;


	//Token goto
	public Item_TokenPack tokenPack;

	public Transform GiftTransfrom;
    public UIScrollView scrollView;

	/// <summary>
	/// Featured entry under GiftTransfrom, replaced on each Init.
	/// </summary>
	private CostRMBGift FirstCostRMBGift;
	/// <summary>
	/// Entry of the purchase in progress, set on click and read by the success handlers.
	/// </summary>
	private CostRMBGift buyPrefabGift;

	/// <summary>
	/// All live entries, featured first, used as the lookup source for FindGiftButton and
	/// FindGiftName. Created in Awake.
	/// </summary>
	private List<CostRMBGift> giftPrefabList;
	private Item_Product m_FirstGift;
	/// <summary>
	/// Channel suffix for the success event: empty for the buy and token paths, _MESSAGE or _OTHER
	/// for the forced pay paths, so the success name matches the click's channel.
	/// </summary>
	private string EventEnd;

	protected override void OnShowing()
	{
		base.OnShowing ();

		Init ();
		transition.Show ();

		// The open event is only sent when the base-class m_from is non-empty.
		if (!string.IsNullOrEmpty (m_from)) {
			Yodo1SDKManager.EventWithJson("OPEN_GIFT_LIST", m_from);			
		}
        StartCoroutine(ResetScrollView());
    }

    /// <summary>
    /// Delays the reset by 0.1 s so it runs after Init has repositioned the freshly built grid.
    /// </summary>
    private IEnumerator ResetScrollView()
    {
        yield return new WaitForSeconds(0.1f);
        scrollView.ResetPosition();
    }

	public void InitFirstGift()
	{
		// Because of the break, only the first gift of the current set is used. It becomes the
		// featured entry, and any previous featured object is destroyed first. An empty set leaves
		// the featured fields unchanged.
		foreach (Item_Product gift in GiftManager.Instance.GetCurrentGiftSet ()) {
			if(!SaveGameManager.GetGiftItemStatus(gift.name) || gift.BuyMultiTimes)
			{
				m_FirstGift = gift;
			}
			else
			{
				m_FirstGift = GiftManager.Instance.GetCurrentGiftSet()[0];
			}

			if(FirstCostRMBGift!=null)
			{
				Destroy(FirstCostRMBGift.gameObject);
			}
			FirstCostRMBGift = InstantGiftPrefab (m_FirstGift, GiftTransfrom);
			FirstCostRMBGift.init (m_FirstGift);
			FirstCostRMBGift.setFirstTexture ();
			
			
			//firstitem only one type
			break;
		}
	}
	
	public void Init()
	{
		DeleteList ();
		InitFirstGift ();

		// InstantGiftPrefab already added the featured entry. Clearing also drops entries from the
		// previous show, so re-adding leaves the featured entry once, first, ahead of the regular
		// entries Instantiate adds.
		if (giftPrefabList.Count > 0) {
			giftPrefabList.Clear ();
		}
		
		giftPrefabList.Add (FirstCostRMBGift);
		
		//Instantiate
		Instantiate (GiftManager.Instance.GetCurrentGiftSet ());
		
		//对第三方礼包进行判冚
		string thridDiscounts=Yodo1SDKManager.ShowThirdDiscount();
		
		// Lays out the grid after all entries are spawned.
		grid.Reposition ();
		
	}

	private void DeleteList()
	{
		// Children are collected first and detached before Destroy, since Destroy only takes
		// effect later in the frame. Detaching keeps the dying objects out of the grid's next
		// Reposition.
		List<Transform> childTransforms = new List<Transform> ();
		foreach (Transform childTransform in grid.transform) {
			if (childTransform != null) {
				childTransforms.Add (childTransform);
			}
		}
		
		grid.transform.DetachChildren ();
		foreach (Transform childTransform in childTransforms) {
			Destroy (childTransform.gameObject);
		}
		
		StartCoroutine (WaitForFrame (1));
	}

	IEnumerator WaitForFrame(int frames)  
	{  
		for (int i=0; i<frames; ++i) {  
			yield return new WaitForEndOfFrame();  
		}  
	}
	
	public void OnCloseButtonClick(GUIButton button)
	{
		Hide ();
	}
	
	/// <summary>
	/// Money purchase through the main button. The loading piece stays up until one of the store
	/// callbacks hides it.
	/// </summary>
	public void OnBuyButtonClick(GUIButton button)
	{
		//purchase item
		CostRMBGift gift = FindGiftButton (button);
		if (gift == null) {
			return;
		}
		
		GUIPiece.Get<GUIPiece_Yodo1Loading> ().Show (string.Empty);
		// Subscribe to success callback
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += this.ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += this.ProductFailed;
		
		buyPrefabGift = gift;
		// Pay type is forced to Other when the money cost can only be paid that way, otherwise
		// Message.
		Yodo1SDKManager.payType = Yodo1SDKManager.CheckIfOtherPaytypeOnly (gift.item.MoneyCost) ? Yodo1SDKManager.PayType.Other : Yodo1SDKManager.PayType.Message;
		Singleton<StoreManager>.Instance.PurchaseProduct(gift.item.ProductID);
		
		
		// The click event is BUY_ plus EventId plus the source. EventEnd is emptied so the success
		// name carries no channel suffix.
		string buyString = "BUY_" + gift.item.EventId + "_" + m_from;
		EventEnd=string.Empty;
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);

		Yodo1SDKManager.EventWithSwitchScreenAndType(gift.item.EventId, Yodo1SDKManager.EventKind.CLICK_PURCHASE, m_from);
	}
	
	public void OnDailyButtonClick(GUIButton button)
	{
		CostRMBGift gift = FindGiftButton (button);
		if (gift == null) {
			return;
		}	

		// Daily gifts skip the store. The welfare gift records the current time as text, then the
		// item's OnPurchase is called directly and the entry is finished. No bought flag is saved
		// here.
		if (gift.item.name == "Item_Gift_Welfare") {
			SaveGameManager.GiftTime=System.DateTime.Now.ToString();
		}
		gift.item.OnPurchase (string.Empty);	
		
		buyPrefabGift = gift;
		
		string buyString = "BUY_" + gift.item.EventId + "_" + m_from;
		EventEnd=string.Empty;
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);
		Yodo1SDKManager.EventWithSwitchScreenAndType(gift.item.EventId, Yodo1SDKManager.EventKind.CLICK_PURCHASE, m_from);
		buyPrefabGift.finishPurchase ();

		GUIPiece.Get<GUIPiece_BuySucessTip> ().ShowText (gift.item);
	}
	
	private void GoToTokenItem()
	{
		GUIPiece.Get<GUIPiece_BuyGift> ().Hide ();
		Hide ();

		GUIScreen_HubShop.GoToItem (tokenPack.name);
	}
	
	private void CancelTokenItem()
	{
		
	}
	
	private void showLakeOfToken()
	{
		Singleton<StoreManager>.Instance.PurchaseProduct (tokenPack.ProductID,true, "COIN2_NOT_ENOUGH");
	}
	
	public void OnBuyTokenButtonClick(GUIButton button)
	{
		CostRMBGift gift = FindGiftButton (button);
		if (gift == null) {
			return;
		}
		
		string buyString = "BUY_" + gift.item.EventId + "_" + m_from;
		EventEnd=string.Empty;
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);
		Yodo1SDKManager.EventWithSwitchScreenAndType(gift.item.EventId, Yodo1SDKManager.EventKind.CLICK_PURCHASE, m_from);
		
		buyPrefabGift = gift;
		
		// Example: a cost of 50 with 30 tokens opens the token-pack purchase and grants nothing,
		// while a cost of 50 with 80 tokens deducts to 30, grants the item and runs the shared
		// success handling.
		if (buyPrefabGift.item.TokenCost > SaveGameManager.Tokens) {
			showLakeOfToken ();
		} else {
			
			SaveGameManager.RemoveTokens (buyPrefabGift.item.TokenCost);
			
			buyPrefabGift.item.OnPurchase (string.Empty);	
			
			TokenSucceeded ();
		}
	}
	
	/// <summary>
	/// Same flow as the main buy path, but with the pay type fixed to Message and a _MESSAGE suffix
	/// in both the click and success event names.
	/// </summary>
	public void OnMessageButtonClick(GUIButton button)
	{
		//purchase item
		CostRMBGift gift = FindGiftButton (button);
		if (gift == null) {
			return;
		}
		
		GUIPiece.Get<GUIPiece_Yodo1Loading> ().Show (string.Empty);
		
		// Subscribe to success callback
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += this.ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += this.ProductFailed;
		
		buyPrefabGift = gift;
		Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
		Singleton<StoreManager>.Instance.PurchaseProduct(gift.item.ProductID);
		
		string buyString = "BUY_" + gift.item.EventId + "_MESSAGE" + "_" + m_from;
		EventEnd="_MESSAGE";
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);
	}
	
	/// <summary>
	/// Same flow as the main buy path, but with the pay type fixed to Other and an _OTHER suffix in
	/// both the click and success event names.
	/// </summary>
	public void OnOtherButtonClick(GUIButton button)
	{
		//purchase item
		CostRMBGift gift = FindGiftButton (button);
		if (gift == null) {
			return;
		}
		
		GUIPiece.Get<GUIPiece_Yodo1Loading> ().Show (string.Empty);
		
		// Subscribe to success callback
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += this.ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += this.ProductFailed;
		
		buyPrefabGift = gift;
		Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
		Singleton<StoreManager>.Instance.PurchaseProduct(gift.item.ProductID);
		
		string buyString = "BUY_" + gift.item.EventId + "_OTHER" + "_" + m_from;
		EventEnd="_OTHER";
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);
	}
	
	/// <summary>
	/// The details page opens for a single-purchase gift not yet bought, or for a multi-purchase
	/// gift while GiftManager.DailyGift() returns true. Every other combination returns early.
	/// </summary>
	public void OnPictureButtonClick(GUIButton button)
	{
		CostRMBGift gift = FindGiftButton (button);
		if (gift == null) {
			return;
		}

		//如果已经买过而且不能複购，不能查看详情页面
        if (SaveGameManager.GetGiftItemStatus(gift.item.name))
		{
			if (gift.Gift.BuyMultiTimes && !GiftManager.Instance.DailyGift())
			{
				return;
			}
			if (!gift.Gift.BuyMultiTimes)
			{
				return;
			}
		}
		else if (gift.Gift.BuyMultiTimes && !GiftManager.Instance.DailyGift())
		{
			return;
		}

		string EventName = gift.item.EventId + "_DETAIL" + "_" + m_from;
		
		Yodo1SDKManager.EventWithJson (EventName, string.Empty);
		
		GUIPiece_GiftPack piece = GUIPiece.Get<GUIPiece_GiftPack>();
		if (piece != null) {
			piece.Init (gift.item, GUIPiece_GiftPack.GiftType.CommonGift);
		}
	}

	/// <summary>
	/// Returns the first entry, in list order, that owns the clicked button among its six buttons,
	/// or null when none does.
	/// </summary>
	public CostRMBGift FindGiftButton(GUIButton button)
	{
		foreach (CostRMBGift gift in giftPrefabList) {
			if (gift.messageButton == button)	
			{
				return gift;
			}
			if (gift.otherButton == button)	
			{
				return gift;
			}
			if (gift.pictureButton == button)
			{
				return gift;
			}
			if (gift.BuyButton == button)
			{
				return gift;
			}
			if (gift.BuyTokenButton == button)
			{
				return gift;
			}
			
			if (gift.DailyButton == button)
			{
				return gift;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Matches the item name exactly, and the first match wins.
	/// </summary>
	public CostRMBGift FindGiftName(string itemName)
	{
		foreach (CostRMBGift gift in giftPrefabList) {
			if (string.Equals(gift.item.name, itemName))
			{
				return gift;
			}
		}
		
		return null;
	}
	
	// Callback for recieving the product
	public void ProductSucceeded(string parm,string transitionId)
	{	
		
		GUIPiece.Get<GUIPiece_Yodo1Loading> ().Hide ();
		
		// Removing success callback
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= this.ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= this.ProductFailed;
		
		// The success name is BUY_SUCCESS joined directly to EventId, then EventEnd and the
		// source; e.g. a message purchase gives BUY_SUCCESS + EventId + _MESSAGE_ + source. A
		// second event appends _WITH_<total stars>_STARS to EventId.
		string buyString = "BUY_SUCCESS" + buyPrefabGift.item.EventId + EventEnd + "_" + m_from;
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);
		Yodo1SDKManager.EventWithSwitchScreenAndType(buyPrefabGift.item.EventId, Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, m_from);
		string withStars="_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
		Yodo1SDKManager.EventWithSwitchScreenAndType (buyPrefabGift.item.EventId + withStars, Yodo1SDKManager.EventKind.NONE, string.Empty);

		GUIPiece.Get<GUIPiece_BuySucessTip> ().ShowText (buyPrefabGift.item);
		
		// Multi-purchase gifts return here, so they are neither finished nor saved as bought and
		// stay on sale.
		if (buyPrefabGift.Gift.BuyMultiTimes) {
			return;
		}
		
		buyPrefabGift.finishPurchase ();
		
		SaveGameManager.AddGiftItemBought (buyPrefabGift.item.name);
	}

	/// <summary>
	/// Token-path counterpart of ProductSucceeded, without the loading piece or store unsubscribes.
	/// EventEnd is empty here because the token click cleared it.
	/// </summary>
	public void TokenSucceeded()
	{
		string buyString = "BUY_SUCCESS" + buyPrefabGift.item.EventId + EventEnd + "_" + m_from;
		Yodo1SDKManager.EventWithJson (buyString, string.Empty);
		Yodo1SDKManager.EventWithSwitchScreenAndType(buyPrefabGift.item.EventId, Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, m_from);
		string withStars="_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
		Yodo1SDKManager.EventWithSwitchScreenAndType (buyPrefabGift.item.EventId + withStars, Yodo1SDKManager.EventKind.NONE, string.Empty);

		GUIPiece.Get<GUIPiece_BuySucessTip> ().ShowText (buyPrefabGift.item);
		
		if (buyPrefabGift.Gift.BuyMultiTimes) {
			return;
		}
		
		buyPrefabGift.finishPurchase ();
		
		SaveGameManager.AddGiftItemBought (buyPrefabGift.item.name);
	}
	
	/// <summary>
	/// Shows a failure popup and detaches both store callbacks, leaving buyPrefabGift as it was.
	/// </summary>
	public void ProductFailed(string parm)
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading> ().Hide ();
		
		GameTools.PopWindows("GIFT_FAIL","GIFT_FAIL_DES");
		
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= this.ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= this.ProductFailed;
	}

	/// <summary>
	/// Lets other code finish an entry by item name. Unity's bool conversion skips a missing or
	/// destroyed entry.
	/// </summary>
	public void finishPurchase(string itemName)
	{
		CostRMBGift gift = FindGiftName (itemName);
		if (gift) {
			gift.finishPurchase ();
		}
	}

	//Instantiate item
	public void Instantiate(List<Item_Product> giftList)
	{
		// Skips the featured gift, Item_Gift_Fresh, and Item_Gift_Daily unless
		// SaveGameManager.QGiftBag is true. Every other gift is spawned under entryTransform.
		foreach (Item_Product item in giftList) {
			if(item.name.Equals(m_FirstGift.name))	
				continue;

			if(item.name.Equals("Item_Gift_Fresh"))
				continue;

			if( item.name.Equals("Item_Gift_Daily") && !SaveGameManager.QGiftBag)
				continue;


			InstantGiftPrefab(item,entryTransform);
		}
	}

	/// <summary>
	/// Spawns an entry at the local origin with unit scale, wires its buttons and records it in
	/// giftPrefabList. The message, other, daily and picture buttons are wired on every entry.
	/// </summary>
	private CostRMBGift InstantGiftPrefab(Item_Product gift,Transform posTransform)
	{
		CostRMBGift costRMDGift = TransformUtils.Instantiate (GiftPrefab, posTransform, true);
		costRMDGift.transform.localPosition = new Vector3 (0,0,0);
		costRMDGift.transform.localScale = Vector3.one;
		costRMDGift.init (gift);
		
		// Token-priced gifts buy with tokens through their token button. Money-priced gifts buy
		// through the main button.
		if (costRMDGift.item.TokenCost > 0) {
			costRMDGift.BuyTokenButton.Clicked += OnBuyTokenButtonClick;
		} else {
			costRMDGift.BuyButton.Clicked += OnBuyButtonClick;
		}
		costRMDGift.messageButton.Clicked += OnMessageButtonClick;
		costRMDGift.otherButton.Clicked += OnOtherButtonClick;
		
		costRMDGift.DailyButton.Clicked += OnDailyButtonClick;
		
		costRMDGift.pictureButton.Clicked += OnPictureButtonClick;
		
		giftPrefabList.Add (costRMDGift);
		
		return costRMDGift;
	}

	protected override void Awake ()
	{
		base.Awake ();
		
		// The list must exist before the first OnShowing calls Init.
		giftPrefabList = new List<CostRMBGift> ();
		
		CloseButton.Clicked += OnCloseButtonClick;
	}

	/// <summary>
	/// Back hides the list and reports true.
	/// </summary>
	public override bool OnBack ()
	{
		Hide ();
		return true;
	}
}
