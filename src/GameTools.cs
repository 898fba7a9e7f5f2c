using System;
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using Prime31;
using System.Collections.Generic;
public class GameTools
{
    /// <summary>
    /// get the leaderboard id of a mission
    /// </summary>
    /// <returns>ios leaderboard id / game center leaderboard id.</returns>
    /// <param name="missionID">Mission I.</param>
    public static string GetKTLeaderBoardID(string missionID)
    {
        if(!string.IsNullOrEmpty(missionID))
        {
            return "KT_leaderboard_"+missionID;
        }
        return null;
    }
	/// <summary>
	/// 通过rgb颜色设置color值
	/// </summary>
	/// <param name="r">红</param>
	/// <param name="g">绿</param>
	/// <param name="b">蓝</param>
	/// <returns>返回颜色值</returns>
	public static Color GetColor(float r,float g,float b)
	{
		Color c = GetColor(r,g,b,255);
		return c;
	}
	/// <summary>
	/// 通过rgba颜色设置color值
	/// </summary>
	/// <param name="r">红</param>
	/// <param name="g">绿</param>
	/// <param name="b">蓝</param>
	/// <returns>返回颜色值</returns>
	public static Color GetColor(float r,float g,float b,float a)
	{
		Color c = new Color(r/255,g/255,b/255,a/255);
		return c;
	}
    /// <summary>
    /// Pops the windows.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="des">Des.</param>
    /// <param name="CallSure">Call sure.</param>
    public static void PopWindows(string title, string des, GUIPiece_Tip.delegateDo CallSure = null)
    {
        GameTools.PopWindows(title, des, CallSure, null);
    }
    public static void PopWindows(string title, string des, GUIPiece_Tip.delegateDo CallSure, GUIPiece_Tip.delegateDo CallCancel, GUIPiece_Tip.ETipType type = GUIPiece_Tip.ETipType.singleButton)
    {
        if (title == "COIN2_NOT_ENOUGH")
        {
            GUIScreen_HubMain hubMain = GUIScreen.Get<GUIScreen_HubMainMissions>();
            hubMain.ShowGetCoins(null);
            GUIPiece_HubGetCoins getCoins = GUIPiece.Get<GUIPiece_HubGetCoins>();
            getCoins.ShowCoinOrToken(true, null, null);
        }
        else if (title == "COIN_NOT_ENOUGH")
        {
            GUIScreen_HubMain hubMain = GUIScreen.Get<GUIScreen_HubMainMissions>();
            hubMain.ShowGetCoins(null);
            GUIPiece_HubGetCoins getCoins = GUIPiece.Get<GUIPiece_HubGetCoins>();
            getCoins.ShowCoinOrToken(false, null, null);
        }
        else
        {
            GUIPiece_Tip tip = GUIPiece.Get<GUIPiece_Tip>();
            if (tip != null)
            {
                tip.Show(string.Empty);
                tip.ShowTip(title, des, CallSure, CallCancel, type);
            }
        }
    }
    /// <summary>
    /// Gets the name of the avatar icon.
    /// </summary>
    /// <returns>The avatar icon name.</returns>
    public static string GetAvatarIconName()
    {
        Item item = GetplayerAvatarItem();

        if (item)
        {
            return item.IconName;
        }
        return null;
    }
    private static Item GetplayerAvatarItem()
    {
        string currentAvatar = OnlineManager.Instance.PlayerAvatar;
        Item returnItem = null;
        ItemSet itemSet = ItemManager.Instance.GetItemSet("avatar");
        foreach (Item item in itemSet.itemsList)
        {
            if (item.name == currentAvatar)
            {
                returnItem = item;
                break;
            }
        }
        if (!returnItem)
        {
            returnItem = itemSet.itemsList[itemSet.defaultIndex];
            currentAvatar = returnItem.name;

			OnlineManager.Instance.PlayerAvatar = currentAvatar;
        }
        return returnItem;
    }
    public static string SetEncodeColor(string param,string encodeColor)
    {
        string decodeString = "[" + encodeColor + "]" + param + "[-]";
        return decodeString;
    }
	/// <summary>
	/// Sets the encode color.置顶编码中的某部分颜色（通过unity颜色值）
	/// </summary>
	/// <returns>The encode color.</returns>
	/// <param name="param">Parameter.</param>
	/// <param name="color">Color.</param>
    public static string SetEncodeColor(string param,Color color)
    {
        string encodeColor = NGUIText.EncodeColor(color);
        return SetEncodeColor(param,encodeColor);
    }
    /// <summary>
    ///  read file ,include www 
    /// </summary>
    public static byte[] ReadFile(string filename, out long file_size)
    {
        WWW www = new WWW(filename);
#if UNITY_ANDROID
		while (!www.isDone);
#else
		while (!www.isDone);
#endif
        file_size = www.size;
        return www.bytes;
    }
    /// <summary>
    /// Gets the m_string by byte.
    /// </summary>
    /// <returns>The m_string by byte.</returns>
    /// <param name="buffer">Buffer.</param>
    /// <param name="fSize">f size.</param>
    public static string GetStringByByte(byte[] buffer, long fSize)
    {
        return Encoding.UTF8.GetString(buffer, 0, (int)fSize);
    }
    /// <summary>
    /// Do match's name.
    /// </summary>
    /// <returns><c>true</c>, if Regix name was doed, <c>false</c> otherwise.</returns>
    /// <param name="msg">Message.</param>
    /// <param name="sbMod">Sb modifier.</param>
    public static bool RegixName(string msg, string sbMod)
    {
        string m_sb = string.Empty;
        string[] myString = sbMod.Split('\n');
        foreach (string c in myString)
        {
            if (c.Trim().Length > 0)
            {
                m_sb = m_sb + c + "|";
            }
        }
        if (m_sb.Length > 0)
            m_sb = m_sb.Remove(m_sb.Length - 1, 1);
        Regex reg = new Regex(m_sb);
        if (reg.IsMatch(msg))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Sets the render queue.
    /// </summary>
    /// <param name="t">T.</param>
    /// <param name="renderQueue">Render queue.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static void SetRenderQueue<T>(T t, int renderQueue) where T : UnityEngine.Component
    {
        if (!t)
        {
            return;
        }
        Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in renderers)
        {
            if (ren != null && ren.sharedMaterial != null)
            {
                ren.sharedMaterial.renderQueue = renderQueue;
                ren.material.renderQueue = renderQueue;
                foreach (Material mat in ren.materials)
                {
                    if (mat.renderQueue != renderQueue)
                    {
                        mat.renderQueue = renderQueue;
                    }
                }
            }
        }
        Renderer t_ren = t.GetComponent<Renderer>();
        if (t_ren != null && t_ren.sharedMaterial != null)
        {
            t_ren.sharedMaterial.renderQueue = renderQueue;
            t_ren.material.renderQueue = renderQueue;
            foreach (Material mat in t_ren.materials)
            {
                if (mat.renderQueue != renderQueue)
                {
                    mat.renderQueue = renderQueue;
                }
            }
        }
    }
    public static T GetEnum<T>(string name, T defaultValue)
    {
        string[] enumNames = Enum.GetNames(typeof(T));
        Array enumValues = Enum.GetValues(typeof(T));
        for (int i = 0; i < enumNames.Length; i++)
        {
            if (enumNames[i] == name)
            {
                return (T)enumValues.GetValue(i);
            }
        }
        return defaultValue;
    }
    /// <summary>
    /// Gets the name of the quality icon.从icon.altas找到对应icon图片
    /// </summary>
    /// <returns>The quality icon name.</returns>
    /// <param name="aQuality">A quality.</param>
    public static string GetQualityIconName(Item.EQuality aQuality)
    {
        return "icon_quality_" + aQuality.ToString();
    }
	public static string GetLockMapIconName(string str)
	{
		switch (str) {
		case "侏罗纪公园":
			return "gui_item_location_jurassic_lark_lock";
		case "鬼怪老山":
			return "gui_item_location_monster_mountain_lock";
		case "北极":
			return "gui_item_location_north_pole_lock";
		case "企鹅峰":
			return "gui_item_location_penguin_peaks_lock";
		case "西部峡谷":
			return "gui_item_location_twister_valley_lock";
			default:
			return "icon_lock_star";
		}
	}

    /// <summary>
    /// Gets the location circle icon.
    /// </summary>
    /// <returns>The location circle icon.</returns>
    /// <param name="m">Item.</param>
	public static string GetLocationCircleIcon(Item m)
	{
		if (m != null)
			return m.IconName + "_circle";
		return null;
	}
	//根据关卡名返回对应的图片名
	public static string GetGiftBagByMissionName(string str)
	{
		if(str == null) return string.Empty;
		string s = string.Empty;
		switch (str) {
		case "Mission_Main_Moon":
			s = "Item_Collection_Moon";
			break;
		case "Mission_Main_JurassicLark":
			s = "Item_Gift_Jurassic";
			break;
		case "Mission_Main_TwisterCanyon":
			s = "Item_Gift_Twister";
			break;
		case "Mission_Main_MonsterMountain":
			s = "Item_Collection_Halloween";
			break;
		case "Mission_Main_NorthPole":
			s = "Item_Collection_Xmas";
			break;
		default:
			s = "Item_Collection_Moon";
			break;
		}
		return s;
	}
}
