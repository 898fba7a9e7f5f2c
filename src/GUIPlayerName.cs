/*
 * Lets the player edit their shown name and avatar, stored through OnlineManager when online is
 * set and through SaveGameManager otherwise. Only one editor is open at a time: m_isEditing guards
 * both the avatar picker and the name editor, and each start method returns early while it is set.
 * Opening either editor shows the overlay and raises EditStarted. Closing it hides the overlay,
 * moves UI focus back to its edit button and raises EditStopped. Before a typed name is saved,
 * StopEditing masks words from a lazily loaded list, and SetNewPlayerName then stores the result
 * and raises NameChanged.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;


public class GUIPlayerName : MonoBehaviour {
	
	public bool online;
	public GameObject overlay;
	public GUIButton overlayButton;
	
	[Header("Avatar")]
	public UISprite avatarSprite;
	public GUIButton avatarEditButton;
	public GUITransition avatarEditTransition;
	public UIGrid avatarGrid;
	public GUIElement_HubPlayerAvatar avatarPrefab;
	
	[Header("Name")]
	public UIInput nameInput;
	public GUIButton nameEditButton;
	public GUITransition recentNamesTransition;
	public UIWidget recentNamesBackground;
	/// <summary>
	/// The background's height is this value plus the list's vertical extent, e.g. 200 plus 150
	/// gives 350.
	/// </summary>
	public int recentNamesBaseHeight = 200;
	/// <summary>
	/// Caps all list entries, including the custom-name entry at index 0, so a cap of 4 leaves room
	/// for 3 names.
	/// </summary>
	public int recentNamesMaxCount = 4;
	public GUIElementList recentNamesList;
	
	public Action EditStarted;
	public Action EditStopped;
	public Action<Item> AvatarChanged;
	public Action<String> NameChanged;
	
	private List<GUIElement_HubPlayerAvatar> m_avatars = new List<GUIElement_HubPlayerAvatar>();
	private bool m_nameInputIsModified;
	private bool m_isEditing;
    /// <summary>
    /// Set while StopEditing calls StopEditingName, so that call does not run the word filter a
    /// second time.
    /// </summary>
    bool isFromStopEditing;
    /// <summary>
    /// Static, so the masking list is read from disk once and shared by all instances.
    /// </summary>
    static string[] limitArray;
	
	public bool IsEditing { get { return m_isEditing; } }
	
	/// <summary>
	/// Every path that saves a typed name runs this first, so the stored name is the masked one.
	/// </summary>
	public void StopEditing() {
        if (!string.IsNullOrEmpty(nameInput.value))
        {
            if (limitArray == null || limitArray.Length == 0)
            {
                
                // The file name comes from ResourceConfig's table under the "Mod" key and is
                // resolved inside StreamingAssets.
                string t_FilePath = Path.Combine(Application.streamingAssetsPath, ResourceConfig.ReferCsvDic["Mod"]);
                limitArray = ReadLocalFiletoArray(t_FilePath);
            }
            // Each non-empty entry found in the name is replaced whole by one asterisk, e.g. entry
            // "ab" turns "xaby" into "x*y".
            foreach (string t_str in limitArray)
            {
                if (!string.Empty.Equals(t_str) && nameInput.value.Contains(t_str))
                {
                    nameInput.value = nameInput.value.Replace(t_str, "*");
                }
            }
        }
        // The avatar picker closes through its own stop, which also hides its panel.
        if (avatarEditTransition.IsShowing) StopEditingAvatar();
        // Closing the name editor also saves a modified name; the flag tells it the filter has
        // already run.
        if (m_isEditing)
        {
                isFromStopEditing = true;
                StopEditingName();
                isFromStopEditing = false;
        }
	}
    /// <summary>
    /// 读取本地文件到内存(按行放入数组)----替代Resoure.LOAD
    /// </summary>
    private string[] ReadLocalFiletoArray(string t_path)
    {
        string[] t_array;
        long length = 0;
        byte[] t_bytes = GameTools.ReadFile(t_path, out length);
        string t_str = GameTools.GetStringByByte(t_bytes, length);

        // Each CRLF-separated line becomes one entry, and empty lines are dropped.
        t_array = t_str.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        return t_array;
    }
    /// <summary>
    /// 检验过滤完毕,提交名字
    /// </summary>
    public void SureNameEidt()
    {
        // Filtering first means the masked text, not the raw input, is what gets saved.
        StopEditing();
        SetNewPlayerName(nameInput.value);
    }
	#region INPUT CALLBACKS
	public void OnNameInputSelected() {
		StartEditingName();
	}
	
	public void OnNameInputDeselected() {
		StopEditingName();
	}
	
	public void OnNameInputModified() {
		// Closing the name editor saves the text only while this flag is set.
		m_nameInputIsModified = true;
		
		string stripped = StringUtils.StripUnicodeSurrogates(nameInput.value);
		// The text is written back only when stripping changed it.
		if (stripped != nameInput.value) {
			nameInput.value = stripped;
		}
	}
	
	public void OnNameInputSubmitted() {
		StopEditingName();
	}
	#endregion
	
	#region BUTTON CALLBACKS
	private void OnOverlayClicked(GUIButton button) {
		StopEditing();
	}
	
	private void OnAvatarEditClicked(GUIButton button) {
		// Any open editor is closed first, since StartEditingAvatar returns early while
		// m_isEditing is set.
		if (button.IsSelected) {
			if (m_isEditing) StopEditing();
			StartEditingAvatar();
		} else {
			StopEditingAvatar();
		}
	}
	
	private void OnAvatarClicked(GUIButton button) {
		// Maps the clicked button back to its cached avatar element.
		GUIElement_HubPlayerAvatar element = m_avatars.Find(a => a.button == button);
		SetNewAvatar(element.Avatar);
		avatarSprite.spriteName = element.Avatar.iconName;
		
		if (AvatarChanged != null) {
			AvatarChanged(element.Avatar);
		}
		
		StopEditingAvatar();
	}
	
	private void OnNameEditClicked(GUIButton button) {
		if (button.IsSelected) {
			if (m_isEditing) StopEditing();
			StartEditingName();
		} else {
			StopEditingName();
		}
	}
	#endregion
	
	#region AVATAR METHODS
	private void StartEditingAvatar() {
		if (m_isEditing) return;
		m_isEditing = true;
		
		if (nameEditButton.IsSelected) {
			if (m_nameInputIsModified) {
				StopEditing();
				SetNewPlayerName(nameInput.value);
			}
			
			nameEditButton.IsSelected = false;
			recentNamesTransition.Hide();
		}
		
		ItemSet avatarSet = ItemManager.Instance.GetItemSet("avatar");
		// Only available or unlocked avatars get an element; elements are cached in m_avatars by
		// item, so each is created and subscribed once and reused on later openings.
		foreach (Item avatarItem in avatarSet.itemsList) {
			if (avatarItem.IsAvailable || avatarItem.Unlocked) {
				GUIElement_HubPlayerAvatar element = m_avatars.Find(a => a.Avatar == avatarItem);
				if (!element) {
					GameObject avatarObject = NGUITools.AddChild(avatarGrid.gameObject, avatarPrefab.gameObject);
					element = avatarObject.GetComponent<GUIElement_HubPlayerAvatar>();
					m_avatars.Add(element);
					
					element.button.Clicked += OnAvatarClicked;
				}
				element.Setup(avatarItem);
			}
		}
		
		avatarGrid.Reposition();
		avatarEditTransition.Show();
		
		Item currentAvatar = GetCurrentPlayerAvatar();
		GUIElement_HubPlayerAvatar avatar = m_avatars.Find(a => a.Avatar == currentAvatar);
		// Falls back to the first element when the current avatar has none, which needs at least
		// one avatar to be listed.
		if (!avatar) avatar = m_avatars[0];
		
		// Gives keyboard or controller focus to the current avatar.
		UICamera.selectedObject = avatar.gameObject;
		overlay.SetActive(true);
		
		if (EditStarted != null) EditStarted();
	}
	
	public void StopEditingAvatar() {
		if (m_isEditing) {
			m_isEditing = false;
			
			avatarEditButton.IsSelected = false;
			avatarEditTransition.Hide();
			
			UICamera.selectedObject = avatarEditButton.gameObject;
			overlay.SetActive(false);
			
			if (EditStopped != null) EditStopped();
		}
	}
	#endregion
	
	#region NAME METHODS
	private void StartEditingName() {
		if (m_isEditing) return;
		m_isEditing = true;
		
		if (avatarEditButton.IsSelected) {
			avatarEditButton.IsSelected = false;
			avatarEditTransition.Hide();
		}
		
		// Read before selecting: the list is rebuilt only when the button was already selected, as
		// after an edit-button click; entering through the input field keeps the previous list.
		bool previouslyEditing = nameEditButton.IsSelected;
		nameEditButton.IsSelected = true;
		
		m_nameInputIsModified = false;
		
		if (previouslyEditing) {
			// Index 0 is the custom-name entry that lets the player type a new name.
			recentNamesList.ClearElements();
			
			GUIElement_RecentPlayer customInput = recentNamesList.AddElement<GUIElement_RecentPlayer>();
			customInput.SetupCustom();
			customInput.button.Clicked = OnRecentPlayerNameClicked;
			
			string currentPlayerName = GetCurrentPlayerName();
			
			// Online lists linked accounts; offline lists saved recent names except the current
			// one.
			if (online) {
				foreach (OnlineAccount account in OnlineAccount.Instances) {
					if (account.IsLinked) {
						AddRecentPlayer(account.iconName, account.AccountName);
					}
				}
			} else {
				foreach (string recentPlayerName in SaveGameManager.RecentPlayerNames) {
					if (recentPlayerName != currentPlayerName) {
						AddRecentPlayer(null, recentPlayerName);
					}
				}
			}
		}
		
		// More than one element means at least one recent name besides the custom entry, so the
		// list is shown; otherwise the input is cleared and focused for typing.
		if (recentNamesList.ElementCount > 1) {
			recentNamesList.UpdateElementPositions();
			
			recentNamesBackground.height = recentNamesBaseHeight + (int)Mathf.Abs(recentNamesList.AccumulatedSizeOffset.y);
			
			recentNamesTransition.Show();
			
			GUIButton firstPlayerButton = recentNamesList.GetElementAt<GUIElement_RecentPlayer>(0).button;
			UICamera.selectedObject = firstPlayerButton.gameObject;
		}
		else {
			nameInput.value = string.Empty;
			nameInput.isSelected = true;
		}
		
		overlay.SetActive(true);
		
		if (EditStarted != null) EditStarted();
	}
	
	private void AddRecentPlayer(string iconName, string playerName) {
		// Entries past the cap are skipped.
		if (recentNamesList.ElementCount >= recentNamesMaxCount) return;

		GUIElement_RecentPlayer element = recentNamesList.AddElement<GUIElement_RecentPlayer>();
		element.Setup(iconName, playerName);
		element.button.Clicked = OnRecentPlayerNameClicked;
	}

	private void StopEditingName() {
		if (m_isEditing) {
			m_isEditing = false;
			
			nameInput.isSelected = false;
			
			// Only a modified name is saved on close; picking a recent name clears the flag, so
			// nothing is saved twice.
			if (m_nameInputIsModified)
            {
                if (!isFromStopEditing)
                {
                    StopEditing();
                }
                else {
                    isFromStopEditing = false;
                }
				SetNewPlayerName(nameInput.value);
			}
			
			nameEditButton.IsSelected = false;
			recentNamesTransition.Hide();
            
			UICamera.selectedObject = nameEditButton.gameObject;
			overlay.SetActive(false);
			
			if (EditStopped != null) EditStopped();
		}
	}
	
	private void OnRecentPlayerNameClicked(GUIButton button) {
		if (recentNamesTransition.IsShowing) {
			m_nameInputIsModified = false;
			
			// Index 0 opens free typing; any other index applies that entry's name and closes the
			// editor.
			int elementIndex = recentNamesList.FindElementIndex<GUIElement_RecentPlayer>(e => e.button == button);
			if (elementIndex == 0) {
				recentNamesTransition.Hide();
				nameInput.value = string.Empty;
				nameInput.isSelected = true;
			}
			else {
				StopEditing();
				GUIElement_RecentPlayer element = recentNamesList.GetElementAt<GUIElement_RecentPlayer>(elementIndex);
				SetNewPlayerName(element.nameLabel.text);
				// m_nameInputIsModified is false here, so closing does not save the name again.
				StopEditingName();
			}
		}
	}
	
	private string GetCurrentPlayerName() {
		if (online) return OnlineManager.Instance.PlayerName;
		else return SaveGameManager.LocalPlayerName;
	}
	
	private void SetNewPlayerName(string newPlayerName)
    {
		if (online) {
			OnlineManager.Instance.PlayerName = newPlayerName;
		}
		else if (!string.IsNullOrEmpty(newPlayerName.Trim(' '))) {
			SaveGameManager.AddRecentPlayerName(newPlayerName);
			SaveGameManager.LocalPlayerName = newPlayerName;
		}
		else {
			newPlayerName = SaveGameManager.LocalPlayerName;
		}
		
		// The field is rewritten so it shows exactly what was stored or restored.
		nameInput.value = newPlayerName;
        
        if (NameChanged != null) NameChanged(newPlayerName);
	}
	#endregion
	
	#region GENERIC FIELD METHODS
	private Item GetCurrentPlayerAvatar() {
		string avatarName = (online ? OnlineManager.Instance.PlayerAvatar : SaveGameManager.LocalPlayerAvatarName);
		
		ItemSet availableAvatars = ItemManager.Instance.GetItemSet("avatar");
		// An empty or unknown saved avatar name resolves to the set's default item.
		if (!string.IsNullOrEmpty(avatarName)) {
			Item possibleAvatarItem = availableAvatars.itemsList.Find(i => i.name == avatarName);
			if (possibleAvatarItem) return possibleAvatarItem;
		}
		
		return availableAvatars.DefaultItem;
	}
	
	private void SetNewAvatar(Item avatar) {
		if (online) {
			OnlineManager.Instance.PlayerAvatar = avatar.name;
		} else {
			SaveGameManager.LocalPlayerAvatarName = avatar.name;
		}
	}
	#endregion
	
	#region MONOBEHAVIOUR METHODS
	private void OnEnable() {
		// Fields are refreshed only when both managers exist; the overlay is hidden in every case.
		if (SaveGameManager.IsInstantiated && ItemManager.Instance) {
			nameInput.value = GetCurrentPlayerName();
			avatarSprite.spriteName = GetCurrentPlayerAvatar().iconName;
		}
		overlay.SetActive(false);
	}
	
	private void OnDisable() {
		// Disabling closes any open editor, which also hides the overlay.
		StopEditing();
	}
	
	private void Awake() {
		// Subscribed once here; avatar element buttons are subscribed separately when they are
		// created.
		overlayButton.Clicked += OnOverlayClicked;
		avatarEditButton.Clicked += OnAvatarEditClicked;
		nameEditButton.Clicked += OnNameEditClicked;
	}
	#endregion
}
