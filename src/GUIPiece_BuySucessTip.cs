/*
 * Reward confirmation popup. ShowText turns an item's reward JSON into two labels filled line by
 * line, names in one and amounts in the other, then shows the popup. OK or back hides it.
 */
using UnityEngine;

public class GUIPiece_BuySucessTip : GUIPiece
{

    public GUIButton OKButton;
    public UILabel contentLabel;
    public UILabel countLabel;
    #region OverRide
    protected override void Awake()
    {
        base.Awake();
        contentLabel.text = string.Empty;
        countLabel.text = string.Empty;
        OKButton.Clicked += Close;
    }

    public override bool OnBack()
    {
        Hide();
        return true;
    }
    #endregion

    void Close(GUIButton button)
    {
        Hide();
    }

    public void ShowText(Item item)
    {
		string str_count = string.Empty;
		string str_content = string.Empty;
		// Parses item.valueData.Rewards as ShopValueRewards. Plain items are listed first, then
		// every group of every pack in order.
		ShopValueRewards t_ValueReward = JsonUtility.FromJson<ShopValueRewards>(item.valueData.Rewards);

		for(int i =0;i<t_ValueReward.items.Count;i++)
		{
			string str_itemID = t_ValueReward.items[i].itemid;

			// Coin and token get a fixed name; any other ID is looked up and its translated
			// display name is used. For example, coin 100 followed by a pack group with 2 of an
			// item gives two name lines and the counts " x100" and " x2".
			if(str_itemID == "coin" || str_itemID == "token")
			{

				str_content +="[FFCD50FF]"+(str_itemID.Equals("token")? "游戏币" : "金币")+"[-]"+"\n";
				str_count +=" x"+t_ValueReward.items[i].count+"\n";
			}
			else
			{
				Item t_item = ItemManager.Instance.GetItem(str_itemID);
				str_content +="[FFCD50FF]"+GUIUtils.GetTermTranslation(t_item.DisplayName)+"[-]"+"\n";
				str_count +=" x"+t_ValueReward.items[i].count+"\n";
			}
		}

		for(int j =0;j<t_ValueReward.packs.Count;j++)
		{
			for(int h =0;h<t_ValueReward.packs[j].groups.Count;h++)
			{
				string str_itemID = t_ValueReward.packs[j].groups[h].itemid;

				if(str_itemID == "coin" || str_itemID == "token")
				{
					str_content +="[FFCD50FF]"+(str_itemID.Equals("token")? "游戏币" : "金币")+"[-]"+"\n";
					str_count +=" x"+t_ValueReward.packs[j].groups[h].count+"\n";
				}
				else
				{
					Item t_item = ItemManager.Instance.GetItem(str_itemID);
					str_content +="[FFCD50FF]"+GUIUtils.GetTermTranslation(t_item.DisplayName)+"[-]"+"\n";
					str_count +=" x"+t_ValueReward.packs[j].groups[h].count+"\n";
				}
			}
		}



        contentLabel.text = str_content;
        countLabel.text = str_count;
        Show();
    }
}
