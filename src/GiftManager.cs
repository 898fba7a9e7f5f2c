/*
 * Manages the gift product list and the gift popups. ShowCollection and ShowPendingRewards store a
 * callback and subscribe to the gift GUI's finish event. When that event fires,
 * OnFinishedShowingGifts unsubscribes, destroys the dynamic rewards and reports true.
 * GetCurrentGiftSet rebuilds SortedSet on every call: visible products from the "gift" item set,
 * filtered by online switches, with buyable ones sorted by Order ahead of bought ones.
 * ShowPushGift is gated by online parameters, elapsed play time and purchase state, then prepares
 * the buy-gift GUI and shows it after a delay through a coroutine on GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class GiftManager {
	/// <summary>
	/// Replaced with a new list by each order calculation; GetCurrentGiftSet returns this same
	/// instance.
	/// </summary>
	private List<Item_Product> SortedSet;

	/// <summary>
	/// Each entry is destroyed with Object.Destroy when the gift GUI reports it is finished, then
	/// the list is cleared.
	/// </summary>
	private List<Reward> m_dynamicRewards = new List<Reward>();

	/// <summary>
	/// Holds only the latest Show call's callback; an earlier one is overwritten.
	/// </summary>
	private Action<bool> m_giftCallback;

	private static GiftManager _instance;

	public string formatTime;

	public GiftManager() {
	}

	public void ShowCollection(Item_Collection collection, Action<bool> callback) {
		m_giftCallback = callback;

		// The handler is subscribed before showing, so a finish event raised during the show call
		// is still caught.
		GUIPiece.Get<GUIPiece_Gift>().FinishedShowingGifts += OnFinishedShowingGifts;
		GUIPiece.Get<GUIPiece_Gift>().ShowCollection(collection);
	}

	public void ShowPendingRewards(List<PendingReward> pendingRewards, Action<bool> callback) {
		m_giftCallback = callback;

		GUIPiece.Get<GUIPiece_Gift>().FinishedShowingGifts += OnFinishedShowingGifts;
		GUIPiece.Get<GUIPiece_Gift>().ShowGiftsForPendingRewards(pendingRewards);
	}

	void OnFinishedShowingGifts() {
		// Unsubscribing first means each subscription is handled once.
		GUIPiece.Get<GUIPiece_Gift>().FinishedShowingGifts -= OnFinishedShowingGifts;
		
		for (int i = 0; i < m_dynamicRewards.Count; ++i) {
			UnityEngine.Object.Destroy(m_dynamicRewards[i]);
		}
		m_dynamicRewards.Clear();

		m_giftCallback(true);
	}

	public static GiftManager Instance {
		// Created on first access.
		get {
			if (_instance == null)
				_instance = new GiftManager ();
			
			return _instance;
		}
	}

	/// <summary>
	/// Names in the comma-separated online parameter are trimmed and matched exactly; each name
	/// adds its first matching gift, and unmatched names add nothing. For "A, B", A comes before B.
	/// An empty parameter keeps the item set's order. SortOwnGift then moves bought gifts back.
	/// </summary>
	public void CalculateGiftOrder() {
		SortedSet = new List<Item_Product>();
		List<Item> itemList = ItemManager.Instance.GetItemSet("gift").itemsList;

		string giftOrderString = Yodo1SDKManager.GetUMOnlineParams("GIFTLIST_ORDER");
		if(string.IsNullOrEmpty(giftOrderString))
		{
			foreach (Item_Product gift in itemList)
				AddGift(ref SortedSet, gift);
		}
		else
		{
			string[] nameList = giftOrderString.Split(',');

			for(int index=0;index < nameList.Length; index++)
			{
				foreach(Item_Product gift in itemList)
				{
					if(nameList[index].Trim().Equals(gift.name))
					{
						AddGift(ref SortedSet, gift);
						break;
					}
				}

			}
		}

		SortOwnGift();
	}

	public void CalculateAndroidGiftOrder() {
		SortedSet = new List<Item_Product>();
		List<Item_Product> list = new List<Item_Product>();
        List<Item_Product> bought = new List<Item_Product>();
        List<Item> collection = ItemManager.Instance.GetItemSet("gift").itemsList;
        for (int i = 0; i < collection.Count; i++) {
            if (collection[i] != null && collection[i] is Item_Product) {
                if (collection[i].Hidden) continue;
                Item_Product item = collection[i] as Item_Product;
                // A bought gift counts as buyable again if it allows multiple purchases and
                // DailyGift is true, meaning no gift time is saved or a calendar day has passed.
                if (!SaveGameManager.GetGiftItemStatus(item.name) || (item.BuyMultiTimes && Instance.DailyGift())) {
                    list.Add(item);
                } else {
                    bought.Add(item);
                }
            }
        }

        if (list.Count > 0) {
            // List.Sort is unstable, so gifts with equal Order may swap places.
            list.Sort(delegate (Item_Product A, Item_Product B) {
                if (A.Order == B.Order) return 0;
                return A.Order.CompareTo(B.Order);
            });
        }

        // Bought gifts follow in item set order and are not sorted.
        list.AddRange(bought);

        foreach (Item_Product item in list) {
            AddGift(ref SortedSet, item);
        }
    }

	void SortOwnGift() {
		// Bought status becomes 0 or 1, so unbought gifts (0) sort before bought ones (1).
		SortedSet.Sort(delegate (Item_Product a, Item_Product b) {
			if (!SaveGameManager.GetGiftItemStatus(b.name) && !SaveGameManager.GetGiftItemStatus(a.name))
				return 0;

			return Convert.ToInt32(SaveGameManager.GetGiftItemStatus(a.name)).CompareTo(Convert.ToInt32(SaveGameManager.GetGiftItemStatus(b.name)));
		});
	}

	/// <summary>
	/// A gift with a control parameter is added only while that online switch is on; a gift without
	/// one is always added.
	/// </summary>
	void AddGift(ref List<Item_Product> sortedSet, Item_Product gift) {
		if(!String.IsNullOrEmpty(gift.onlineControlParam))	
		{
			if(UmengOnlineConfig.GetSwitchByKey(gift.onlineControlParam))
				sortedSet.Add(gift);
		}
		else
			sortedSet.Add(gift);
	}
	

	public List<Item_Product> GetCurrentGiftSet() {
		// Recomputed on each call, so lookups see the current saved purchase state.
		CalculateAndroidGiftOrder();
		return SortedSet;
	}

	public Item_Product GetGiftByItemName(string itemName)
	{
		foreach (Item_Product gift in GetCurrentGiftSet()) 
		{
			if (string.Equals(gift.name, itemName))
				return gift;
		}
		return null;
	}

    public Item_Product GetPushGiftByName(string giftName)
    {
        foreach (Item_Product gift in GetCurrentGiftSet())
        {
            if (string.Equals(gift.name, giftName))
                return gift;
        }
        return null;
    }

	public bool GetDailyGiftStatus()
	{
        // True only when QGiftBag is set and either no purchase time is stored or a calendar day
        // has passed since it.
        if (SaveGameManager.QGiftBag)
        {
            if (string.IsNullOrEmpty(SaveGameManager.HasBoughtedNewPlayerGift))
                return true;

            return IsPassDay(SaveGameManager.HasBoughtedNewPlayerGift);
        }
        return false;
    }

	/// <summary>
	/// Only dates are compared: a time of 23:59 yesterday gives true at 00:00 today.
	/// Convert.ToDateTime throws on text it cannot parse.
	/// </summary>
	public bool IsPassDay(string time)
	{
		DateTime Timer = Convert.ToDateTime(time);
		
		return DateTime.Now.Date>Timer.Date;
	}

	public bool DailyGift()
	{
		if(string.IsNullOrEmpty(SaveGameManager.GiftTime))
			return true;
		else
			return IsPassDay(SaveGameManager.GiftTime);
	}

	public IEnumerator DoCountDown(UILabel label,int timer)
	{
		while (timer >= 1)
		{
			// The count is decremented before the wait. For a timer of 3, the label shows 2, 1 and
			// 0, one value per second, and nothing before the first second.
			timer--;
			
			yield return new WaitForSeconds(1f);
			
			label.text = GetformatTime(timer);
		}
	}
	
	public string GetformatTime(int timer)
	{
		formatTime = string.Empty;
		
		int hours, minutes, seconds;
		// Example: 3725 gives hours 1 and minutes 125 / 60 = 2, so the text is "01" and "02" with
		// their separators. The result is also kept in formatTime.
		hours = timer/ 3600;
		
		minutes = timer % 3600 / 60;
		
		seconds = timer% 3600 % 60;
		
		string formathour,formatminutes,formatseconds;
		formathour=hours.ToString("d2");
		formatminutes=minutes.ToString("d2");
		formatseconds=seconds.ToString("d2");		
		
		formatTime += formathour;
		formatTime+=" 时 ";
		formatTime += formatminutes;
		formatTime+=" 分 ";
		
		return formatTime;
	}

	public void ShowPushGift(float delaytime)
	{
		if(!Yodo1SDKManager.GetUMOnlineParams("SWITCH_PUSH_GIFT").Equals("on"))
			return;

		float delayTime;
		string t = Yodo1SDKManager.GetUMOnlineParams("DelayPushTime");

		// Defaults to 300 seconds; float.Parse throws on non-numeric text. Time.time counts
		// seconds since startup.
		if(t.Equals(string.Empty))
			delayTime=300f;
		else
			delayTime=float.Parse(t);

		if(Time.time <=delayTime )
			return;

		string giftname = Yodo1SDKManager.GetUMOnlineParams("GetCurrentGift");
		Item_Product gift = GetPushGiftByName(giftname);

		// Unity's Object bool conversion is false for null, so an unknown name stops here.
		if(!gift)
		{
			Debug.LogError("----Yodo1 Log: error key ["+giftname+"]");
			return;
		}

		if(SaveGameManager.GetGiftItemStatus(gift.name) && !gift.BuyMultiTimes)
		{
			Debug.LogError("----Yodo1 Log: already has bought gift ["+gift.name+"]");
			return;
		}

		GUIPiece.Get<GUIPiece_BuyGift>().init (gift.name);
		
		string eventid="PUSH_GIFT_"+gift.name;
		
		Yodo1SDKManager.EventWithJson (eventid, string.Empty);
		
		// The GUI is initialised now and shown after delaytime. StopGiftManagerCoroutines stops
		// every GameManager coroutine, this one included.
		GameManager.Instance.StartCoroutine(delayShow(delaytime));
		
		Yodo1SDKManager.EventWithSwitchScreenAndType ("PUSH_GIFT",Yodo1SDKManager.EventKind.NONE,string.Empty);

	}

	public IEnumerator delayShow(float time)
	{
		
		yield return new WaitForSeconds (time);
		GUIPiece.Get<GUIPiece_BuyGift>().Show ("Gift_Push");
	}

	public void StopGiftManagerCoroutines()
	{
		GameManager.Instance.StopAllCoroutines();
	}
}
