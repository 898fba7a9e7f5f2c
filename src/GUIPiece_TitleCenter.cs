/*
 * Builds a row of title-screen buttons, one for each entry in a map from button key to click
 * action. Start first creates or empties the button list and the action map, then fills the map,
 * with some entries added only when the SDK reports the feature. It then creates one button prefab
 * per entry and moves the required GUITransition so that the row sits centered. ClearTarget must
 * prepare the shared map and list before either of the other steps runs.
 */
using System;
using System.Collections.Generic;
using ArabicSupport;
using UnityEngine;

[RequireComponent(typeof(GUITransition))]
public class GUIPiece_TitleCenter : GUIPiece
{
	private int wide = 200;

	private Dictionary<string, Action> centerButtonActions;

	private List<Title_Button> centernButtons;

	public GameObject TitleButton;

	private float height = -480f;

	protected override void Start()
	{
		// This must run first, because on the first call it creates the list and the map that
		// AddActions and InitCenterButton use.
		this.ClearTarget();
		this.AddActions();
		this.InitCenterButton();
	}

	private void InitCenterButton()
	{
		int buttonCount = 0;
		foreach (KeyValuePair<string, Action> keyValuePair in this.centerButtonActions)
		{
			GameObject buttonObject = TransformUtils.Instantiate(this.TitleButton, base.transform);
			// Buttons are spaced wide units apart from the parent's origin, so with the default of
			// 200 the third button sits at x = 400.
			buttonObject.transform.localPosition = new Vector3((float)(buttonCount * this.wide), 0f, 0f);
			buttonObject.transform.localScale = Vector3.one;
			buttonObject.layer = LayerMask.NameToLayer("NGUI");
			Title_Button button = buttonObject.GetComponent<Title_Button>();
			button.Init(keyValuePair.Key);
			button.action = keyValuePair.Value;
			this.centernButtons.Add(button);
			buttonCount++;
		}
		// Decimal division keeps the half for odd counts: 5 buttons give 2.5, so x = -2.5 * 200 +
		// 70 = -430. The shown and hidden positions share this x and differ only in y.
		decimal halfButtonCount = (decimal)buttonCount / 2m;
		float x = -(float)halfButtonCount * (float)this.wide + 70f;
		base.transform.GetComponent<GUITransition>().showPos = new Vector3(x, -565f, 0f);
		base.transform.GetComponent<GUITransition>().hidePos = new Vector3(x, -1000f, 0f);
	}

	private void ClearTarget()
	{
		// A null list marks the first call. Later calls destroy each surviving button object
		// before clearing, so a rebuild leaves no old buttons behind.
		if (this.centernButtons == null)
		{
			this.centernButtons = new List<Title_Button>();
			this.centerButtonActions = new Dictionary<string, Action>();
		}
		else
		{
			for (int i = 0; i < this.centernButtons.Count; i++)
			{
				if (this.centernButtons[i] != null)
				{
					NGUITools.Destroy(this.centernButtons[i].gameObject);
				}
			}
			this.centernButtons.Clear();
			this.centerButtonActions.Clear();
		}
	}

	private void AddActions()
	{
		// Keys also serve as the label keys passed to Title_Button.Init. Dictionary.Add rejects a
		// key that is already present, so each key can be added only once per rebuild.
		this.centerButtonActions.Add("exit", () =>
		{
			Yodo1SDKManager.instance.ShowExitGame();
		});
		this.centerButtonActions.Add("about", () =>
		{
			GUIPiece_Yodo1Help.Yodo1HelpType helpType = GUIPiece_Yodo1Help.Yodo1HelpType.Normal;
			// The publish channel code "CT" selects the Special help layout, which also shows the
			// extra description label; every other channel gets Normal.
			if (Yodo1U3dUtils.GetPublishChannelCode().Equals("CT"))
			{
				helpType = GUIPiece_Yodo1Help.Yodo1HelpType.Special;
			}
			GUIPiece.Get<GUIPiece_Yodo1Help>().Init(helpType);
			GUIPiece.Get<GUIPiece_Yodo1Help>().Show(string.Empty);
		});
		if (Yodo1SDKManager.isShowMoreGame())
		{
			this.centerButtonActions.Add("moregame_android", () =>
			{
				Yodo1SDKManager.ShowMoreGame();
			});
		}
		if (Yodo1SDKManager.isSupportKT())
		{
			this.centerButtonActions.Add("community", () =>
			{
				KTManager.ShowKT();
				Yodo1SDKManager.EventWithJson("PRESS_KTPLAY", string.Empty);
			});
		}
		this.centerButtonActions.Add("shop", () =>
		{
			Yodo1SDKManager.EventWithJson("SHOW_SHOP", "UI");
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubShop>(), "shop", false, false);
			Yodo1SDKManager.EventWithSwitchScreenAndType("CLICK_SHOP", Yodo1SDKManager.EventKind.NONE, "GUIScreen_Hub");
		});
		this.centerButtonActions.Add("versus", () =>
		{
			Yodo1SDKManager.EventWithJson("TITLECENTER", "VERSUS");
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubVersus>(), "versus", false, false);
			Yodo1SDKManager.EventWithSwitchScreenAndType("CLICK_PVP", Yodo1SDKManager.EventKind.NONE, "GUIScreen_Hub");
		});
	}

	/// <summary>
	/// Adds entries gated by online config switches instead of SDK checks. It writes into the same
	/// map, so it has to run after ClearTarget.
	/// </summary>
	private void AddUMengConfig()
	{
		if (UmengOnlineConfig.GetSwitchByKey("Yodo1SDK_KTPlay"))
		{
			this.centerButtonActions.Add("community", () =>
			{
				KTManager.ShowKT();
			});
		}
		if (UmengOnlineConfig.GetSwitchByKey("Yodo1SDK_GMG"))
		{
			this.centerButtonActions.Add("more", () =>
			{
				Yodo1SDKManager.ShowMoreGame();
			});
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
	}
}
