using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ShopTests
{
	readonly ITestOutputHelper m_output;
	public ShopTests(ITestOutputHelper output) { m_output = output; }

	static GUIElement_Base Prefab(Type type)
	{
		GameObject prefab = EngineLoop.CreatePrefab(type.Name, type);
		Fill(prefab.GetComponent(type), 0);
		return (GUIElement_Base)prefab.GetComponent(type);
	}

	static void Fill(Component target, int depth)
	{
		for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if ((typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)) && !(UnityEngine.Object)f.GetValue(target) && !f.FieldType.IsAbstract && depth < 3)
				{
					var child = new GameObject(f.Name);
					child.transform.SetParent(target.transform, false);
					if (f.FieldType == typeof(GameObject)) { f.SetValue(target, child); continue; }
					if (f.FieldType == typeof(Transform)) { f.SetValue(target, child.transform); continue; }
					var c = child.AddComponent(f.FieldType);
					Fill(c, depth + 1);
					f.SetValue(target, c);
				}
			}
	}

	[Fact]
	public void Probe()
	{
		Dictionary<Type, Component> scene = GameFixture.Start();
		GameFixture.RunUntil(() => GUIScreen_Launcher.LauncherDone);
		var shop = (GUIScreen_HubShop)scene[typeof(GUIScreen_HubShop)];
		ItemSet costumes = ItemManager.Instance.GetItemSet("costume");
		var itemObject = new GameObject("Item_Costume_Test");
		itemObject.transform.SetParent(costumes.transform, false);
		var item = itemObject.AddComponent<Item_Costume>();
		costumes.itemsList.Add(item);
		item.model = EngineLoop.CreatePrefab("model", typeof(GUIModel)).GetComponent<GUIModel>();
		ShopValueManager.instance.LoadData(new ShopValueData { Name = item.name, type = "costume", CoinCost = 300 });
		ItemManager.Instance.RefreshCurrentCosts();
		var tab = new GUIScreen_HubShop.Tab { iconName = "costume", itemSetNames = new[] { "costume" } };
		shop.tabs = shop.tabs_item = shop.tabs_product = new[] { tab };
		shop.tabList.elementPrefab = Prefab(typeof(GUIElement_ShopTab));
		shop.itemSetList.elementPrefab = Prefab(typeof(GUIElement_ShopItemSet));
		((GUIElement_ShopItemSet)shop.itemSetList.elementPrefab).itemList.elementPrefab = Prefab(typeof(GUIElement_ShopItem));
		SaveGameManager.AddCoins(1000);
		m_output.WriteLine("=== push shop");
		GUIScreen_HubShop.GoToItem(item.name);
		for (int i = 0; i < 120; i++) EngineLoop.RunFrame();
		m_output.WriteLine("screen " + GUIScreenManager.CurrentScreen + " open " + shop.IsOpen);
		var st = typeof(GUIShopItemPedestal).GetField("m_state", BindingFlags.Instance | BindingFlags.NonPublic);
		var cur = typeof(GUIShopItemPedestal).GetField("m_currentItem", BindingFlags.Instance | BindingFlags.NonPublic);
		m_output.WriteLine("pedestal " + st.GetValue(shop.itemPedestal) + " item " + cur.GetValue(shop.itemPedestal) + " active " + shop.itemPedestal.gameObject.activeInHierarchy);
		m_output.WriteLine("buy active " + shop.itemPedestal.buyButton.gameObject.activeInHierarchy);
		m_output.WriteLine("=== click buy");
		UICamera.Click(shop.itemPedestal.buyButton.gameObject);
		for (int i = 0; i < 300; i++) EngineLoop.RunFrame();
		m_output.WriteLine("coins " + SaveGameManager.Coins + " unlocked " + item.Unlocked + " equipped " + ItemManager.Instance.IsItemEquipped(item));
	}
}
