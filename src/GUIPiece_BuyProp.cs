/*
 * Purchase popup for a single item, opened with Init. Init unloads any previous preview and fills
 * the title, description, owned count and price. It then takes a reference on the item's asset
 * bundles and spawns a model. Every buy button starts a store purchase and subscribes to the
 * store's success and failure events. Those handlers hide the popup, drop their subscriptions and
 * restore the time scale. Back or close also unloads the preview and releases the bundle
 * reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIPiece_BuyProp : GUIPiece
{
    #region ItemNodeInfo
    public Transform modelNode;
    public UILabel title;
    public UILabel lableCount;
    public UILabel des;
    public UILabel count;
    public UILabel price;
    public GUIButton Buy;
    public GUIButton MessagePay;
    public GUIButton OtherPay;
    public GUIButton Close;
    public UISprite b_Icon;
    public GUIButtonTheme buyButtonEnabledTheme;
    public GUIButtonTheme buyButtonDisabledTheme;

    private GUIModel m_currentItemModelInstance;

    [Header("Audio")]
    public AudioSourceSettings audioSourceSettings;
    public Sound coinRainLoop;
    public Sound coinRainCompleteSound;
    public Sound[] iceHitSounds;
    public Sound notEnoughCoinsSound;

    public FloatRange iceHitSoundVolume = new FloatRange(0.6f, 1f);
    public FloatRange iceHitSoundInterval = new FloatRange(0.15f, 0.25f);

    public float modelHideDuration = 0.5f;
    public Vector3 modelExitPosition = new Vector3(0f, -2000f);
    #endregion
    private Item m_currentItem;

    public delegate void DelegateRefresh(Item_Booster booster);

    public DelegateRefresh CallRefreshBack;

    /// <summary>
    /// Local positions for the count label, picked in Refresh by the item's icon name.
    /// </summary>
    private Vector3 buleVec = new Vector3(282, 360, 0);
    private Vector3 rocketVec = new Vector3(239, 360, 0);
    private string CountText = "Index_Count";
    /// <summary>
    /// Getter with a side effect: it sets the Buy button's theme. For a booster it returns true
    /// below 10 owned and false from 10 up; CurrentCount 10 gives the disabled theme and false. Any
    /// other item returns false and leaves the theme unchanged.
    /// </summary>
    private bool MaxCount
    {
        get
        {
            if (m_currentItem is Item_Booster)
            {
                Item_Booster t_booster = m_currentItem as Item_Booster;
                if (t_booster.CurrentCount >= 10)
                {
                    Buy.Theme = buyButtonDisabledTheme;

                    return false;
                }
                else
                {
                    Buy.Theme = buyButtonEnabledTheme;

                    return true;
                }
            }
            return false;

        }
    }
    #region OverRide
    public override bool OnBack()
    {
        HideCurrentItem();
        StartCoroutine(HideTransion());
        ReSetGameStart();
        return true;
    }
    protected override void Awake()
    {
        base.Awake();

        Buy.Clicked += OnBuyClick;
        MessagePay.Clicked += OnBuyClick;
        OtherPay.Clicked += OnBuyClick;
        Close.Clicked += CloseClick;
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        if (!Yodo1SDKManager.instance.IsOpenThirdPay)
        {
            Buy.gameObject.SetActive(true);
            MessagePay.gameObject.SetActive(false);
            OtherPay.gameObject.SetActive(false);

        }
        else
        {
            Buy.gameObject.SetActive(false);
            MessagePay.gameObject.SetActive(true);
            OtherPay.gameObject.SetActive(true);
        }
    }

    #endregion

    public void Init(Item item)
    {
        HideCurrentItem();
        m_currentItem = item;
        Refresh();
        SetModel(item);
    }

    private void Refresh()
    {
        // Evaluated so that MaxCount updates the Buy button's theme for the new item.
        if (MaxCount)
        {
        }
        GUIUtils.SetTerm(title, m_currentItem.DisplayName);

        des.text = m_currentItem.Description;

        // The count label is shown and placed only for these two boosters; for other items its
        // state is left as it was.
        if (m_currentItem.IconName.Contains("booster_super_blue"))
        {
            lableCount.gameObject.SetActive(true);
            lableCount.transform.localPosition = buleVec;
        }
        else if (m_currentItem.IconName.Contains("booster_pocket_rocket"))
        {
            lableCount.gameObject.SetActive(true);
            lableCount.transform.localPosition = rocketVec;
        }
        // Repeats OnShowing's button choice for the new item. The price is written only in
        // single-button mode, grouped with no decimals: 1200 becomes "1,200" in an English
        // culture, followed by the currency suffix.
        if (Yodo1SDKManager.instance.IsOpenThirdPay)
        {
            MessagePay.gameObject.SetActive(true);
            OtherPay.gameObject.SetActive(true);
            Buy.gameObject.SetActive(false);
        }
        else
        {
            MessagePay.gameObject.SetActive(false);
            OtherPay.gameObject.SetActive(false);
            Buy.gameObject.SetActive(true);

            price.text = m_currentItem.MoneyCost.ToString("N0") + " 元";
            price.transform.localPosition = new Vector3(5, 25, 0);
            b_Icon.gameObject.SetActive(false);


        }
        if (m_currentItem is Item_Booster)
        {
            Item_Booster t_booster = m_currentItem as Item_Booster;

            count.text = t_booster.CurrentCount.ToString("N0");
        }



    }

    private void SetModel(Item item)
    {
        // This popup owns the bundle reference, and UnloadCurrentItem releases it with the same
        // owner, so each SetModel needs a later unload.
        BundleManager.Instance.AddReference(m_currentItem.PreviewBundles, this, true);

        m_currentItemModelInstance = TransformUtils.Instantiate<GUIModel>(item.model, modelNode, true, false);

        // The pose is set on the instance's parent, not the model. Only two boosters are posed,
        // matched by asset name ignoring case; other items keep the parent's current pose.
        Transform childModel = m_currentItemModelInstance.transform.parent;

        if (item.name.Equals("Item_Booster_PocketRocket", System.StringComparison.CurrentCultureIgnoreCase))
        {

            childModel.localPosition = new Vector3(2, 385, -165);
            childModel.localEulerAngles = new Vector3(-27, 44, -21);


        }
        else if (item.name.Equals("Item_Booster_SuperBlueBoost", System.StringComparison.CurrentCultureIgnoreCase))
        {
            childModel.localPosition = new Vector3(3, 401, -169);
            childModel.localEulerAngles = new Vector3(-21, 43, -20);
        }
        m_currentItemModelInstance.transform.localScale = Vector3.one;

        // Copies the node's layer onto its children so the spawned model is on the same layer as
        // the node.
        int itemLayer = modelNode.gameObject.layer;
        NGUITools.SetChildLayer(modelNode, itemLayer);
    }



    private void HideCurrentItem()
    {
        UnloadCurrentItem();
    }

    private void UnloadCurrentItem()
    {
        // The model is destroyed before the bundle reference is removed. Each step is skipped once
        // cleared, so repeated calls do nothing more.
        if (m_currentItemModelInstance)
        {
            Destroy(m_currentItemModelInstance.gameObject);
            m_currentItemModelInstance = null;

        }

        // Unload the bundle
        if (m_currentItem)
        {
            BundleManager.Instance.RemoveReference(m_currentItem.PreviewBundles, this, true);
            m_currentItem = null;
        }
    }

    void OnBuyClick(GUIButton button)
    {
        // The route depends on the button GameObject's name: OtherPay selects Other, while Buy and
        // MessagePay both select Message.
        if (button.name == "OtherPay")
        {
            Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;

        }
        else
        {
            Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
        }
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
        // Handlers are added on each click and removed by whichever callback fires.
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnPurchaseProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurchaseProductFailed;

        Yodo1SDKManager.EventWithSwitchScreenAndType(m_currentItem.name, Yodo1SDKManager.EventKind.CLICK_PURCHASE);
        Singleton<StoreManager>.Instance.PurchaseProduct(m_currentItem.ProductID);

    }

    void OnPurchaseProductSucceeded(string productid, string transactionId)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurchaseProductFailed;

        // Only success refreshes the in-game prop panel; both outcomes hide the popup and restore
        // the game state.
        GUIPiece.Get<GUIPiece_GameProp>().Refresh();
        StartCoroutine(HideTransion());
        ReSetGameStart();
    }

    void OnPurchaseProductFailed(string msg)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurchaseProductFailed;

        StartCoroutine(HideTransion());

        ReSetGameStart();
    }

    /// <summary>
    /// Shows the pause toggle again and sets the time scale entry keyed "buyProp_pause" back to 1.
    /// </summary>
    void ReSetGameStart()
    {
        GUIPiece.Get<GUIPiece_GamePauseToggle>().Show();
        GUIPiece_GameCoinCount gameCoinCount = GUIPiece.Get<GUIPiece_GameCoinCount>();
        TimeScaleManager.SetTimeScale("buyProp_pause", 1f);
    }

    public void CloseClick(GUIButton button)
    {
        HideCurrentItem();
        StartCoroutine(HideTransion());
        ReSetGameStart();
    }

    /// <summary>
    /// Hides at once, then waits one frame; nothing runs after the yield.
    /// </summary>
    IEnumerator HideTransion()
    {
        Hide();
        yield return null;
    }
}
