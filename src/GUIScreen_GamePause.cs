/*
 * Pauses the game and builds the pause menu for the current mission. OnOpening freezes time under
 * the "game_pause" key, muffles the music and sets which restart, photo and distance widgets show,
 * from the mission's settings. Button clicks are wired in OnOpened and unwired in OnClosing, and
 * all go to OnButtonClick, which leads to resume, restart, home, photo or sound toggles. Time
 * scale 1 is restored only in OnClosed, so the game stays frozen until the close finishes. Camera
 * targeting is handed to the photo screen.
 */
using UnityEngine;

public class GUIScreen_GamePause : GUIScreen
{
    public CameraTargetSettings cameraTargetSettings;

    [Header("Buttons")]
    public GUIButton homeButton;
    public GUIButton restartButton;
    public GUIButton tokenRestartButton;
    public GameObject tokenRestartFreeObject;
    public GUIButton resumeButton;
    public GUIButton photoButton;
    public GUIButton musicButton;
    public GUIButton sfxButton;

    public Sound tokenRestartClickedSound;

    [Header("Distance")]
    public GUITransition distanceTransition;
    public UILabel distanceLabel;
    public UILabel distanceUnitsLabel;
    
    /// <summary>
    /// Picked only when the distance is exactly 1; any other value, 0 included, uses metresText.
    /// </summary>
    public string metreText = "METRE";
    public string metresText = "METRES";

    [Header("Multiplayer")]
    public SpeechBag speechOnBored;

    public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
    {
        // The paused camera moves by the photo screen's targeting, so both screens frame the scene
        // the same way.
        return GUIScreen.Get<GUIScreen_GamePhoto>().UpdateCameraTarget(deltaTime, elapsedTime, initialTarget, ref currentTarget);
    }

    public override bool UseCameraShake()
    {
        return false;
    }

    public override bool GetCameraRotation(ref Quaternion targetRotation)
    {
        return false; // Don't apply rotation constraint
    }

    public void OpenAndTakePhoto()
    {
    }

    public override void OnOpening()
    {
        base.OnOpening();

        // Keyed entry paired with the 1f set under the same key in OnClosed; a different key would
        // leave time frozen after closing.
        TimeScaleManager.SetTimeScale("game_pause", 0f);

        // Keyed by this object's name, and OnClosing clears it with the same key.
        SoundManager.Instance.SetMusicLowpass(gameObject.name, true, true);
        speechOnBored.Speak(0);

        photoButton.gameObject.SetActive(Mission.Instance.AllowPhotos);

        if (Mission.Instance.AllowRestart)
        {
            // A mission that costs tokens swaps the plain restart for the token restart. With a
            // cost of 3 and a balance of 2, the button is disabled; with a cost of 0, the free
            // marker shows.
            if (Mission.Instance.tokensToPlay > 0)
            {
                restartButton.gameObject.SetActive(false);
                tokenRestartButton.gameObject.SetActive(true);
                

                int restart_token_id_cost=Mission.Instance.TokensToRestart;
                tokenRestartFreeObject.SetActive(restart_token_id_cost == 0);
                tokenRestartButton.IsDisabled = SaveGameManager.Tokens < restart_token_id_cost;
            }
            else
            {
                restartButton.gameObject.SetActive(true);
                tokenRestartButton.gameObject.SetActive(false);
            }
        }
        else
        {
            restartButton.gameObject.SetActive(false);
            tokenRestartButton.gameObject.SetActive(false);
        }

        // The as-cast gives null for any mission that is not Mission_Escape, so only escape
        // missions show distance. "N0" adds grouping in the current culture, so 1234 may read
        // "1,234".
        if (Mission.Instance as Mission_Escape != null)
        {
            int distance = Mission.Instance.CurrentDistance;
            distanceLabel.text = distance.ToString("N0");
            GUIUtils.SetTerm(distanceUnitsLabel, distance == 1 ? metreText : metresText);
            distanceTransition.Show();
        }

        GUIScreen.Get<GUIScreen_GamePhoto>().touchInteraction.Reset();

        // Syncs the toggles with the current settings, because the click handler writes IsSelected
        // straight back into SoundManager.
        musicButton.IsSelected = SoundManager.Instance.MusicEnabled;
        sfxButton.IsSelected = SoundManager.Instance.SFXEnabled;

        // Must stay balanced with the removal in OnClosing, or the handler piles up and keeps
        // firing after the screen closes.
        Singleton<NetClient>.Instance.BlackboardUpdated += OnClientBlackboardUpdated;
        SaveGameManager.Save();
    }

    public override void OnOpened()
    {
        base.OnOpened();

        // Attached only once opened, so clicks during the opening transition are ignored.
        homeButton.Clicked += OnButtonClick;
        restartButton.Clicked += OnButtonClick;
        tokenRestartButton.Clicked += OnButtonClick;
        resumeButton.Clicked += OnButtonClick;
        photoButton.Clicked += OnButtonClick;
        musicButton.Clicked += OnButtonClick;
        sfxButton.Clicked += OnButtonClick;
    }

    public override void OnClosing()
    {
        base.OnClosing();

        SoundManager.Instance.SetMusicLowpass(gameObject.name, false, false);

        speechOnBored.CancelSpeak();

        homeButton.Clicked -= OnButtonClick;
        restartButton.Clicked -= OnButtonClick;
        tokenRestartButton.Clicked -= OnButtonClick;
        resumeButton.Clicked -= OnButtonClick;
        photoButton.Clicked -= OnButtonClick;
        musicButton.Clicked -= OnButtonClick;
        sfxButton.Clicked -= OnButtonClick;
        
        Singleton<NetClient>.Instance.BlackboardUpdated -= OnClientBlackboardUpdated;
    }

    public override void OnClosed()
    {
        base.OnClosed();

        TimeScaleManager.SetTimeScale("game_pause", 1f);
    }

    public override bool OnBack()
    {
        Mission.Instance.Resume();
        return true;
    }

    private void Restart()
    {
        // When this flag is set, the video piece is shown and the mission is not restarted here.
        if (Yodo1SDKManager.instance.IsOpenLuckyView)
        {
            GUIPiece.Get<GUIPiece_Yodo1Video>().Show("");
        }
        else
        {
            Mission.Instance.Restart();
        }
    }

    /// <summary>
    /// Plays the sound and saves the reduced balance before the restart, so the spend persists.
    /// </summary>
    private void TokenRestart()
    {
        SoundManager.Instance.PlaySound(tokenRestartClickedSound, SoundGroup.UI);
        SaveGameManager.RemoveTokens(Mission.Instance.TokensToRestart);
        SaveGameManager.Save();
        Mission.Instance.Restart();
    }

    private void Home()
    {
        Mission.Instance.Abort();
    }

    private void OnButtonClick(GUIButton button)
    {
        if (button == homeButton)
        {
            // The credits mission goes home with no confirmation pop-up.
            if (Mission.Instance.MissionId != "Mission_Special_Credits")
            {
                GameTools.PopWindows("YODO1_TIP_BACK_TITLE",
                    Mission.Instance.IsMultiplayer ? "YODO1_TIP_BACK_HOME_DES_PVP" : "YODO1_TIP_BACK_HOME_DES",
                    Home, null, GUIPiece_Tip.ETipType.doubleButton);
            }
            else
            {
                Home();
            }
        }
        else if (button == restartButton)
        {
            if (Mission.Instance.MissionId != "Mission_Special_Credits")
            {
                GameTools.PopWindows("YODO1_TIP_BACK_TITLE",
                    "YODO1_TIP_BACK_RESTART_DES",
                    Restart, null, GUIPiece_Tip.ETipType.doubleButton);
            }
            else
            {
                Restart();
            }
        }
        else if (button == tokenRestartButton)
        {
            // In multiplayer or on the credits mission, tokens are spent at once without
            // confirmation or the click sound. Otherwise TokenRestart runs only if the pop-up is
            // confirmed.
            if (SaveGameManager.Tokens >= Mission.Instance.TokensToRestart)
            {
                if (!Mission.Instance.IsMultiplayer && Mission.Instance.MissionId != "Mission_Special_Credits")
                {
                    GameTools.PopWindows("YODO1_TIP_BACK_TITLE",
                        "YODO1_TIP_BACK_RESTART_DES",
                        TokenRestart, null, GUIPiece_Tip.ETipType.doubleButton);
                    return;
                }

                SaveGameManager.RemoveTokens(Mission.Instance.TokensToRestart);
                SaveGameManager.Save();
                Mission.Instance.Restart();
            }
        }
        else if (button == resumeButton)
        {
            Mission.Instance.Resume();
        }
        else if (button == photoButton)
        {
            // Hides the challenge list before the trick shot is taken.
            GUIPiece.Get<GUIPiece_GameChallengeList>().Hide();
            TrickShotManager.Instance.TakePauseTrickShot();
        }
        else if (button == musicButton)
        {
            // Copies the toggle's current selected state into the music setting.
            SoundManager.Instance.MusicEnabled = musicButton.IsSelected;
        }
        else if (button == sfxButton)
        {
            SoundManager.Instance.SFXEnabled = sfxButton.IsSelected;
        }
    }

    private void OnClientBlackboardUpdated(ClientBlackboard clientBlackboard)
    {
        BlackboardScreenState newScreenState = clientBlackboard.ScreenState;
        // Only a Game state closes this screen, so a resume reported through the blackboard also
        // dismisses the pause; other states are ignored.
        if (newScreenState == BlackboardScreenState.Game)
        {
            GUIScreenManager.PopScreen();
        }
    }
}
