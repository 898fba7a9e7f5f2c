using UnityEngine;

/// <summary>
/// A shop grid tile for one Item. Setting Item resets the equipped and selected flags, sets the
/// icon and name, and shows a price badge for coin packs, token packs and boosters. It then calls
/// UpdateColourAndLayout, which chooses the equipped, unlocked or locked look. IsEquipped,
/// IsSelected and UpdateAfterPurchase rerun that layout. UnlockItem applies the unlocked look
/// directly and shows an unlock icon.
/// </summary>
public class GUIElement_ShopItem : GUIElement_Base
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public GUIButton button;
	public GUIButtonTheme unlockedButtonTheme;
	public GUIButtonTheme equippedButtonTheme;
	public GUIButtonTheme lockedButtonTheme;
	public float lockedIconAlpha = 0.5f;
	public UIWidget lockedWidget;
	public UIWidget equippedWidget;
	public UIDragScrollView dragScrollView;
	public GameObject newObject;
	public GameObject scaleObject;
	public GameObject discountedObject;
	public UISprite lockSprite;
	public UILabel m_scaleLabel;

	public UILabel lockedRankLabel;

	public UISprite quailitySprite;
	public UISprite lockTipSprite;

	//Private
	private Item m_item;
	private bool m_isEquipped;
	private bool m_isSelected;
	private bool m_isDiscounted;

   public int SortIndex { get; set; }

	public Item Item
	{
		get { return m_item; }
		set
		{
			m_item = value;

			m_isEquipped = false;
			m_isSelected = false;
			button.toggleMode = GUIButton.ToggleMode.None;
			button.IsSelected = false;

			iconSprite.spriteName = m_item.IconName ;

		    GUIUtils.SetTerm(nameLabel, m_item.DisplayName);
            
            // Packs are detected by substrings of iconName and use the DisplayName + "_AND" name
            // term.
            if (m_item.iconName.Contains("_coin_pack") || m_item.iconName.Contains("_token_pack"))
            {
                GUIUtils.SetTerm(nameLabel, m_item.DisplayName + "_AND");
                scaleObject.SetActive(true);
                newObject.SetActive(false);
                // The price badge shows MoneyCost followed by a fixed suffix.
                m_scaleLabel.text = m_item.MoneyCost.ToString() + "元";
            }
            else if (m_item is Item_Booster)
			{
				newObject.SetActive(false);
				scaleObject.SetActive(true);
				m_scaleLabel.text = m_item.MoneyCost.ToString() + "元";
			}
			else
			{
				scaleObject.SetActive(false);

			}

			UpdateColourAndLayout();
		}
	}

	public bool IsEquipped
	{
		get { return m_isEquipped; }
		set
		{
			m_isEquipped = value;

			// Boosters can never be marked as equipped.
			if (m_item is Item_Booster)
			{
				m_isEquipped = false;
			}

			UpdateColourAndLayout();
		}
	}

	public bool IsSelected
	{
		get { return m_isSelected; }
		set
		{
			m_isSelected = value;
			UpdateColourAndLayout();

			// A selected tile switches to SelectOnly toggle mode; deselecting restores None.
			button.toggleMode = value ? GUIButton.ToggleMode.SelectOnly : GUIButton.ToggleMode.None;
			button.IsSelected = value;
		}
	}

	public void UpdateAfterPurchase()
	{
		UpdateColourAndLayout();
	}

	/// <summary>
	/// Chooses the look in priority order equipped, unlocked, locked. The equipped and unlocked
	/// looks also clear the item's IsNew flag and the discount flag. Locked items take their
	/// discount from the item and fade their icon to lockedIconAlpha.
	/// </summary>
	private void UpdateColourAndLayout()
	{
		// The badges are set from m_isDiscounted and IsNew as they stand before this method
		// updates them below.
		UpdateItemState();

		if (m_isEquipped)
		{
			button.Theme = equippedButtonTheme;
			lockedWidget.enabled = false;
			equippedWidget.enabled = true;
			iconSprite.alpha = 1;

			m_item.IsNew = false;
			m_isDiscounted = false;
		}
		else if (m_item.Unlocked)
		{
			button.Theme = unlockedButtonTheme;
			lockedWidget.enabled = false;
			equippedWidget.enabled = false;
			iconSprite.alpha = 1;

			m_item.IsNew = false;
			m_isDiscounted = false;
		}
		else
		{
			button.Theme = lockedButtonTheme;
			lockedWidget.enabled = true;
			equippedWidget.enabled = false;
			iconSprite.alpha = lockedIconAlpha;

			m_isDiscounted = m_item.IsDiscounted;
		}
	}

	private void UpdateItemState()
   {
       quailitySprite.gameObject.SetActive(false);
       lockSprite.gameObject.SetActive(false);
		discountedObject.SetActive(m_isDiscounted);
		newObject.SetActive(m_item.IsNew && !m_isDiscounted);

		lockTipSprite.gameObject.SetActive(false);
		// The lock tip shows only for locked items that are not buyable.
		if (!m_item.isBuyAble)
		{
			lockTipSprite.gameObject.SetActive(!m_item.Unlocked);
		}		
    }

	/// <summary>
	/// Shows the unlocked look without calling UpdateColourAndLayout, so the item's IsNew flag is
	/// left unchanged.
	/// </summary>
	public void UnlockItem(Item item)
	{
		m_item = item;

		m_isEquipped = false;
		m_isSelected = false;
		button.IsSelected = false;

		iconSprite.spriteName = m_item.IconName;
		GUIUtils.SetTerm(nameLabel, m_item.DisplayName);

		button.Theme = unlockedButtonTheme;
		lockedWidget.enabled = false;
		equippedWidget.enabled = false;
		iconSprite.alpha = 1;

        // lockSprite is reused as an unlock marker at 0.8 scale.
        lockSprite.spriteName = "icon_unlock";
        lockSprite.transform.localScale = new Vector3(0.8f, 0.8f);
        lockSprite.gameObject.SetActive(true);
		lockedRankLabel.gameObject.SetActive(false);
        
		newObject.SetActive(false);
		scaleObject.SetActive(false);
		discountedObject.SetActive(false);

		button.toggleMode = GUIButton.ToggleMode.None;
	}
}
