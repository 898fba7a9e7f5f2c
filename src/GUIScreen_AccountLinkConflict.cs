/*
 * A screen for resolving an account link conflict. On opening it takes the current link task,
 * shows the account's icon and name and sets up both conflicting players. The user moves from the
 * main window to a confirm window and then to a loading window. Choosing either player opens that
 * player's confirm window. Confirming passes the matching resolution to the task and shows
 * loading; cancelling returns to the main window. "Don't link" aborts and pops the screen. When
 * the task restarts, the main window comes back. When the task finishes, the screen pops itself
 * unless it is transitioning. Closing without a choice aborts.
 */
using UnityEngine;

public class GUIScreen_AccountLinkConflict : GUIScreen
{
    [Header("Main window")]
    public GUITransition mainTransition;
    public GUITransition mainTransition2;
    public UISprite accountIconSprite;
    public UILabel accountPlayerNameLabel;
    public GUIButton dontLinkButton;
    public GUILinkConflictPlayer player;
    public GUILinkConflictPlayer otherPlayer;
    
    [Header("Confirm link account")]
    public GUITransition confirmLinkAccountTransition;
    public GUIButton confirmLinkAccountButton;
    public GUIButton cancelLinkAccountButton;
    
    [Header("Confirm switch profile")]
    public GUITransition confirmSwitchProfileTransition;
    public GUIButton confirmSwitchProfileButton;
    public GUIButton cancelSwitchProfileButton;
    
    [Header("Loading window")]
    public GUITransition loadingTransition;

    private OnlineTask_LinkAccount m_linkAccountTask;

	public bool ShouldShow {
		get {
			OnlineTask_LinkAccount task = OnlineManager.Instance.CurrentTask as OnlineTask_LinkAccount;
			// This is true only when the current online task is a link task that reports a
			// conflict. OnOpening relies on the same cast succeeding.
			return task != null && task.HasConflict;
		}
	}
	
    public override void OnOpening()
    {
        base.OnOpening();
        m_linkAccountTask = OnlineManager.Instance.CurrentTask as OnlineTask_LinkAccount;
        // The task handlers are removed again on closing, so they stay attached only while the
        // screen is open.
        m_linkAccountTask.Restarted += OnLinkAccountTaskResetted;
        m_linkAccountTask.Finished += OnLinkAccountTaskFinished;
        accountIconSprite.spriteName = m_linkAccountTask.Account.iconName;
        accountPlayerNameLabel.text = m_linkAccountTask.Account.AccountName;
        // Each player panel gets its conflicting player plus the shared account.
        player.Setup(m_linkAccountTask.CurrentConflictPlayer, m_linkAccountTask.Account);
        otherPlayer.Setup(m_linkAccountTask.OtherConflictPlayer, m_linkAccountTask.Account);
        // The button handlers are attached on every opening and detached in OnClosing, so each
        // click fires once per opening.
        dontLinkButton.Clicked += OnDontLinkButtonClicked;
        player.button.Clicked += OnCurrentPlayerButtonClicked;
        otherPlayer.button.Clicked += OnOtherPlayerButtonClicked;
        confirmLinkAccountButton.Clicked += OnConfirmLinkAccountButtonClicked;
        cancelLinkAccountButton.Clicked += OnCancelLinkAccountButtonClicked;
        confirmSwitchProfileButton.Clicked += OnConfirmSwitchProfileButtonClicked;
        cancelSwitchProfileButton.Clicked += OnCancelSwitchProfileButtonClicked;
        // The main window is made of two transitions, and every path that shows or hides it
        // switches both.
        mainTransition.Show();
        mainTransition2.Show();
    }
    
    public override void OnClosing() {
        base.OnClosing();
        m_linkAccountTask.Restarted -= OnLinkAccountTaskResetted;
        m_linkAccountTask.Finished -= OnLinkAccountTaskFinished;
        dontLinkButton.Clicked -= OnDontLinkButtonClicked;
        player.button.Clicked -= OnCurrentPlayerButtonClicked;
        otherPlayer.button.Clicked -= OnOtherPlayerButtonClicked;
        confirmLinkAccountButton.Clicked -= OnConfirmLinkAccountButtonClicked;
        cancelLinkAccountButton.Clicked -= OnCancelLinkAccountButtonClicked;
        confirmSwitchProfileButton.Clicked -= OnConfirmSwitchProfileButtonClicked;
        cancelSwitchProfileButton.Clicked -= OnCancelSwitchProfileButtonClicked;
        // If the screen closes while the resolution is still None, for example through a pop from
        // elsewhere, the task gets Abort so the conflict is not left without an answer.
        if (m_linkAccountTask.CurrentConflictResolution == OnlineTask_LinkAccount.ConflictResolution.None)
            m_linkAccountTask.ResolveConflict(OnlineTask_LinkAccount.ConflictResolution.Abort);
    }
    
    private void OnDontLinkButtonClicked(GUIButton button)
    {
        // Each handler acts only while its own window is showing, so clicks on a hidden window do
        // nothing.
        if (mainTransition.IsShowing)
        {
            // Aborting skips any confirm window and closes the screen at once.
            m_linkAccountTask.ResolveConflict(OnlineTask_LinkAccount.ConflictResolution.Abort);
            GUIScreenManager.PopScreen();
        }
    }
    
    private void OnCurrentPlayerButtonClicked(GUIButton button)
    {
        if (mainTransition.IsShowing)
        {
            mainTransition.Hide();
            mainTransition2.Hide();
            confirmLinkAccountTransition.Show();
        }
    }
    
    private void OnConfirmLinkAccountButtonClicked(GUIButton button)
    {
        if (confirmLinkAccountTransition.IsShowing)
        {
            // The resolution goes to the task before the loading window appears. After that, only
            // the task's Restarted or Finished events change what is shown.
            m_linkAccountTask.ResolveConflict(OnlineTask_LinkAccount.ConflictResolution.CurrentPlayer);
            confirmLinkAccountTransition.Hide();
            loadingTransition.Show();
        }
    }
    
    private void OnCancelLinkAccountButtonClicked(GUIButton button)
    {
        if (confirmLinkAccountTransition.IsShowing)
        {
            // Cancelling sends nothing to the task. It only swaps windows back to the main view.
            confirmLinkAccountTransition.Hide();
            mainTransition.Show();
            mainTransition2.Show();
        }
    }
    
    private void OnOtherPlayerButtonClicked(GUIButton button)
    {
        if (mainTransition.IsShowing)
        {
            mainTransition.Hide();
            mainTransition2.Hide();
            confirmSwitchProfileTransition.Show();
        }
    }
    
    private void OnConfirmSwitchProfileButtonClicked(GUIButton button)
    {
        if (confirmSwitchProfileTransition.IsShowing)
        {
            // This mirrors the link confirmation, but with the other player's resolution.
            m_linkAccountTask.ResolveConflict(OnlineTask_LinkAccount.ConflictResolution.OtherPlayer);
            confirmSwitchProfileTransition.Hide();
            loadingTransition.Show();
        }
    }
    
    private void OnCancelSwitchProfileButtonClicked(GUIButton button)
    {
        if (confirmSwitchProfileTransition.IsShowing)
        {
            confirmSwitchProfileTransition.Hide();
            mainTransition.Show();
            mainTransition2.Show();
        }
    }
    
    private void OnLinkAccountTaskResetted(OnlineTask task)
    {
        // A restart hides every secondary window and brings back the main window, so the user can
        // choose again.
        confirmLinkAccountTransition.Hide();
        confirmSwitchProfileTransition.Hide();
        loadingTransition.Hide();
        mainTransition.Show();
        mainTransition2.Show();
    }
    
    private void OnLinkAccountTaskFinished(OnlineTask task)
    {
        // The pop is skipped while the screen is opening or closing. For example, a finish that
        // arrives during the opening transition leaves the screen up.
        if (!IsTransitioning)
            GUIScreenManager.PopScreen();
    }
}
