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

	[Fact]
	public void Probe()
	{
		Dictionary<Type, Component> scene = GameFixture.Start();
		GameFixture.RunUntil(() => GUIScreen_Launcher.LauncherDone, 3000);
		m_output.WriteLine("items " + ItemManager.Instance + " store " + Singleton<StoreManager>.Instance + " sdk " + Yodo1SDKManager.instance);
		Item pack = ItemManager.Instance.FindProduct("product_token_1");
		m_output.WriteLine("pack " + pack + " token " + pack.Reward.token);
		var shop = (GUIScreen_HubShop)scene[typeof(GUIScreen_HubShop)];
		m_output.WriteLine("pedestal " + shop.itemPedestal + " tabs " + (shop.tabs == null ? "null" : shop.tabs.Length.ToString()));
		m_output.WriteLine("screen " + GUIScreenManager.GetScreen(GUIScreenManager.ScreenCount - 1));
	}
}
