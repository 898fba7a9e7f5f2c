/*
 * Runs the end-of-run screen. A scored finish calls Setup and a failed run calls SetupFail to fill
 * the windows, while OnOpening and OnClosing subscribe and unsubscribe the per-open button
 * handlers. Setup stores the leaderboard id and pending entry, shows score and earnings, ranks the
 * entry against the local leaderboard and opens the new-high-score window; submit saves the entry
 * and swaps to the leaderboard and navigation buttons. While open, the camera eases toward a
 * smoothed threat target (or the player), the player is removed once far off screen, and music
 * gets a lowpass once no sting is playing. The photos and ad flags let OnOpening, after those
 * sub-screens return, rebuild the windows instead of starting over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIScreen_GameOver : GUIScreen
{
    /// <summary>
    /// Holds one thumbnail slot. A screenshot id of 0 means nothing is loaded, so Load with the id
    /// already shown does nothing and Unload with nothing loaded does nothing.
    /// </summary>
    [Serializable]
    public class Photo
    {
        public UITexture texture;

        public Transform pivot;

        /// <summary>
        /// Id of the thumbnail loaded into texture; 0 means empty, which is what Unload tests.
        /// </summary>
        int m_screenshotId;

        public void Load(int screenshotId)
        {
            if (screenshotId != this.m_screenshotId)
            {
                // Releases any earlier thumbnail before the texture takes the new one, so the
                // previous id is unloaded first.
                this.Unload();

                this.m_screenshotId = screenshotId;

                Singleton<ScreenshotManager>.Instance.LoadThumbnailImage(this.texture, screenshotId);

                this.pivot.gameObject.SetActive(true);
            }
        }

        public void Unload()
        {
            if (this.m_screenshotId != 0)
            {
                Singleton<ScreenshotManager>.Instance.UnloadThumbnailImage(this.texture, this.m_screenshotId);
                // Reset to 0 so a second Unload does nothing and a later Load of the same id loads
                // it again.
                this.m_screenshotId = 0;

                this.pivot.gameObject.SetActive(false);
            }
        }
    }

    [Header("Mission title window")]
    public GUITransition missionTitleTransition;
    public UISprite missionIconSprite;
    public UILabel missionNameLabel;

    [Header("High score window")]
    public GUITransition highScoreWindowTransition;
    public GUIButton submitButton;
    public GUITransition submitButtonTransition;
    public UILabel scoreLabel;
    public UILabel scoreUnitsLabel;
    public UISprite difficultySprite;
    public GUIPlayerName playerName;

    [Header("New High Score Window")]
    public GUITransition new_HighScoreWindowTransition;
    public UILabel new_HighScoreLabel;
    public UILabel new_BestHighScoreLabel;
    public UILabel new_RewardCoin;
    public UILabel new_RewardToken;
    public GameObject new_Model;
    public GameObject new_ScoreGroup;
    public UISprite new_NewScore;
    public GUITransition playerModelTransition;
    public ModelRenderer playerModel;

    [Header("Fail window")]
    public GUITransition failWindowTransition;
    public UILabel failDescriptionLabel;

    [Header("Leaderboard")]
    public GUITransition leaderboardTransition;
    public PrefabReference leaderboardRef;

    [Header("Last score")]
    public GUITransition lastScoreTransition;
    public UILabel lastScoreLabel;
    public UILabel lastUnitLabel;

    [Header("Advert")]
    public GUITransition adTransition;
    public GUIButton adButton;

    [Header("Buttons")]
    public GUITransition buttonShowTransition;

    public GUITransition nextButtonTransition;
    public GUIButton nextButton;

    public GUITransition homeButtonTransition;
    public GUIButton homeButton;

    public GUITransition restartButtonTransition;
    public GUIButton restartButton;

    public GUITransition tokenRestartButtonTransition;
    public GUIButton tokenRestartButton;
    public Sound tokenRestartClickedSound;
    public GUIButtonTheme tokenRestartButtonEnabledTheme;
    public GUIButtonTheme tokenRestartButtonDisabledTheme;
    public GameObject tokenRestartNormalObject;
    public GameObject tokenRestartFreeObject;

    [Header("Photos")]
    public GUIButton photosButton;
    public GUITransition photosButtonTransition;
    public GUITransition fristShareTransition;

    [Header("Comments")]
    public CommentMessageBag goodScoreComments;
    public CommentMessageBag badScoreComments;

    [Header("Camera")]
    public CameraTargetSettings cameraTargetSettings;
    public GoEaseType cameraEaseType = GoEaseType.QuintOut;
    public float cameraEaseDuration = 2.0f;
    public float threatCameraVerticalOffset = 5.0f;
    public float cullPlayerOffScreenThreshold = 10.0f;

    [Header("Reward")]
    public GUITransition RewardTransition;
    public GUIButton rewardButton;
    public UILabel rewardCountLabel;

    [Header("gift")]
    public GameObject m_giftButtonObject;
    public GUITransition m_giftButotnTransstion;
    public ParticleSystem m_particle;
    private Title_Button m_newGiftButton;


    string EventID;

    GUILeaderboard m_leaderboard;
    string m_leaderboardId;
    SaveGameLeaderboardEntry m_leaderboardEntry;
    /// <summary>
    /// Smoothed camera goal that follows the threat. It is seeded in OnOpening, stepped in
    /// UpdateCameraTarget and shifted in OnLocationOriginChanged so it stays in the current world
    /// frame.
    /// </summary>
    Vector3 m_filteredThreatTargetPos;

    bool m_isFail;
    bool m_isBadScore;
    bool m_isBestScore;
    bool m_isHighScore;
    /// <summary>
    /// Set when the photos or gift screen is pushed; OnOpening reads these on return to rebuild the
    /// windows, then clears both.
    /// </summary>
    bool m_isShowingPhotos;
    bool m_isWatchingAd;
    /// <summary>
    /// Cleared on each opening, so OnUpdate applies the lowpass again once no sting is playing.
    /// </summary>
    bool m_isMusicLowpassApplied;

    [Header("Yodo1")]
    bool isShowAD;

    [Header("GameCenter")]
    OnlineAccount m_onlineAccount;
    public GUIButton onlineAccountButton;
    public UISprite onlineAccountSprite;

    /// <summary>
    /// Eases the camera from the target it had at opening toward the smoothed threat target, or the
    /// player when there is no threat, over cameraEaseDuration seconds. currentTarget is rebuilt
    /// from initialTarget on every call, so the result depends only on elapsedTime and the goal,
    /// not on the previous frame. Always returns true.
    /// </summary>
    public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
    {
        Vector3 worldTargetPos = currentTarget.pos;
        if (Threat.Instance)
        {
            float filterLerp = 5.0f;
            Vector3 threatTargetPos = this.GetThreatTargetPos();
            // Each frame covers filterLerp * deltaTime of the remaining gap: with deltaTime 0.02
            // that is 10%, which damps threat jitter. Lerp clamps its factor, so at deltaTime 0.2
            // or more the goal snaps straight to the raw target.
            this.m_filteredThreatTargetPos = Vector3.Lerp(this.m_filteredThreatTargetPos, threatTargetPos, filterLerp * deltaTime);
            worldTargetPos = this.m_filteredThreatTargetPos;
        }
        else if (Player.Instance)
        {
            worldTargetPos = Player.Instance.transform.position;
        }

        // Flattens the goal to z = 0, so the eased position's z moves from the initial target's z
        // to 0.
        worldTargetPos.z = 0.0f;

        // pos is assigned after EaseToSettings, so the explicit position ease decides pos.
        currentTarget.Copy(initialTarget);
        currentTarget.EaseToSettings(this.cameraTargetSettings, this.cameraEaseType, elapsedTime, this.cameraEaseDuration);
        currentTarget.pos = MathUtils.Ease(initialTarget.pos, worldTargetPos, this.cameraEaseType, elapsedTime, this.cameraEaseDuration);
        return true;
    }

    /// <summary>
    /// Turns off camera shake for this screen; OnOpening also disables the threat's own shake
    /// component.
    /// </summary>
    public override bool UseCameraShake()
    {
        return false;
    }

    /// <summary>
    /// Takes the threat's camera target. When ground is found from a point one unit above it, y is
    /// raised to at least the ground height and then threatCameraVerticalOffset is added. Example:
    /// target y 2, ground 3, offset 5 gives y 8. With no ground hit, y stays 2 and no offset is
    /// added.
    /// </summary>
    Vector3 GetThreatTargetPos()
    {
        Vector3 worldTargetPos = Threat.Instance.GetCameraTarget();

        // check against ground below
        {
            float groundHt = 0.0f;
            if (Singleton<PhysicsManager>.Instance.GetGroundHeight((Vector2)(worldTargetPos + Vector3.up), out groundHt))
            {
                worldTargetPos.y = Mathf.Max(groundHt, worldTargetPos.y);
                worldTargetPos.y += this.threatCameraVerticalOffset;
            }
        }

        return worldTargetPos;
    }

    /// <summary>
    /// Runs after the open transition. It shows the banner if enabled, removes the local human
    /// player, and lets the mission show its ad. It shows at most one interstitial per lock
    /// interval, stores the current total stars in GUIScreen_Rank.BeforeTotalCurrentStars, and
    /// hides the in-game prop piece.
    /// </summary>
    public override void OnOpened()
    {
        base.OnOpened();


        if (Yodo1SDKManager.instance.IsOpenBannerAdvert)
        {
            Yodo1SDKManager.instance.ShowBanner();
        }

        PlayerManager.RemovePlayer(PlayerManager.PlayerType.Human_Local);
        Mission.Instance.ShowAd();
        // isShowAD keeps a reopening inside the interval from showing another interstitial;
        // LockTime clears it.
        if (!this.isShowAD && Yodo1SDKManager.instance.IsOpenEndAdvert)
        {
            Yodo1SDKManager.showInterstitialAd(Yodo1SDKManager.VideoStatus.RELIVE);
            this.isShowAD = true;
            StartCoroutine(LockTime());
        }

        GUIScreen_Rank.BeforeTotalCurrentStars = ChallengeManager.Instance.TotalCurrentStars;
        GUIPiece.Get<GUIPiece_GameProp>().Hide();
    }

    /// <summary>
    /// Runs on every opening, including returns from the photos and gift screens. It subscribes the
    /// per-open handlers, which OnClosing removes one for one so reopening never doubles them. It
    /// also starts the gift icon shake and fills the mission title and icon.
    /// </summary>
    public override void OnOpening()
    {
        base.OnOpening();

        //统计  进入游戏结束界面
        Yodo1SDKManager.EventWithJson("SHOW_AD_DOOR", "GAME_OVER");

        if (Threat.Instance)
        {
            // Seeding here keeps the first smoothing step in UpdateCameraTarget from sweeping in
            // from a stale or zero position.
            this.m_filteredThreatTargetPos = this.GetThreatTargetPos();

            if (Threat.Instance.cameraShake)
            {
                Threat.Instance.cameraShake.enabled = false;
            }
        }

        GUIPiece.Get<GUIPiece_HubScreenBackground>().Hide();

        this.restartButton.Clicked += this.OnContinueButtonClicked;
        this.tokenRestartButton.Clicked += this.OnContinueButtonClicked;
        this.nextButton.Clicked += this.OnContinueButtonClicked;
        this.homeButton.Clicked += this.OnContinueButtonClicked;

        this.photosButton.Clicked += this.OnPhotosButtonClicked;

        this.adButton.Clicked += this.OnAdbuttonClicked;

        this.rewardButton.Clicked += OnAdverButtonClicked;

        this.m_newGiftButton.Clicked += this.OnNobilityGiftButtonClicked;

        this.AddRotation(this.m_newGiftButton.icon.gameObject);

        GameTools.SetRenderQueue(this.m_particle, 2999);

        GUIUtils.SetTerm(this.missionNameLabel, Mission.Instance.DisplayName);

        this.missionIconSprite.spriteName = Mission.Instance.iconName;

        // Only on a return from photos or the gift screen. It restores the window the flow had
        // reached: the fail window after SetupFail, the leaderboard otherwise. The new-high-score
        // window is not reopened.
        if (this.m_isShowingPhotos || this.m_isWatchingAd)
        {
            // Keep existing animation if photos
            if (!GUIPiece.Get<GUIPiece_GameEvent>().IsShowing)
            {
                this.missionTitleTransition.Show();
            }

            if (this.m_isFail)
            {
                this.failWindowTransition.Show();
            }
            else
            {
                this.ShowLeaderboard(false);
            }

            this.ShowNormalButtons();
        }

        // Cleared so an opening after a new run does not take the restore path.
        this.m_isShowingPhotos = false;
        this.m_isWatchingAd = false;

        // Restore state
        this.m_isMusicLowpassApplied = false;
    }

    /// <summary>
    /// Resets the interstitial gate, removes the music lowpass and saves. It then unsubscribes
    /// every handler OnOpening added, so the next opening subscribes each exactly once.
    /// </summary>
    public override void OnClosing()
    {
        base.OnClosing();

        this.isShowAD = false;

        SoundManager.Instance.SetMusicLowpass(this.gameObject.name, false, false);

        SaveGameManager.Save();

        this.restartButton.Clicked -= this.OnContinueButtonClicked;
        this.tokenRestartButton.Clicked -= this.OnContinueButtonClicked;
        this.nextButton.Clicked -= this.OnContinueButtonClicked;
        this.homeButton.Clicked -= this.OnContinueButtonClicked;

        this.photosButton.Clicked -= this.OnPhotosButtonClicked;

        this.adButton.Clicked -= this.OnAdbuttonClicked;
        this.rewardButton.Clicked -= OnAdverButtonClicked;

        this.m_newGiftButton.Clicked -= this.OnNobilityGiftButtonClicked;
    }

    /// <summary>
    /// Back only ends name editing while the new-high-score window is showing; it returns false in
    /// every other case.
    /// </summary>
    public override bool OnBack()
    {
        if (this.new_HighScoreWindowTransition.IsShowing)
        {
            if (this.playerName.IsEditing)
            {
                this.playerName.StopEditing();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks the navigation buttons. When the rank screen can be skipped and
    /// GetDefaultLockMission() is false, it offers restart (token or plain, if the mission allows
    /// it) plus home; otherwise it offers only next, which pushes the rank screen. The gift and
    /// photos buttons show in both cases.
    /// </summary>
    void ShowNormalButtons()
    {
        this.m_giftButotnTransstion.Show();

        if (GUIScreen_Rank.CanSkipScreen() && !Singleton<MissionManager>.Instance.GetDefaultLockMission())
        {
            var mission = Mission.Instance;

            if (mission.AllowRestart)
            {
                // Token missions show the token restart, disabled when the balance is below
                // TokensToRestart, for example 3 tokens against a cost of 5.
                // OnContinueButtonClicked checks the balance again.
                if (mission.tokensToPlay > 0)
                {
                    this.tokenRestartButtonTransition.Show();

                    int tokensCost = Mission.Instance.TokensToRestart;

                    this.tokenRestartButton.IsDisabled = SaveGameManager.Tokens < tokensCost;
                }
                else
                {
                    this.restartButtonTransition.Show();
                }
            }

            this.homeButtonTransition.Show();
        }
        else
        {
            this.nextButtonTransition.Show();
        }

        {
            this.photosButtonTransition.Show();
        }

        // buttonShowTransition shows only at aspect ratios up to 1.35: 4:3 (1.33) shows it and
        // 16:9 (1.78) does not.
        if ((float)Screen.width / (float)Screen.height <= 1.35f)
        {
            this.buttonShowTransition.Show();
        }

    }

    /// <summary>
    /// Fills the scored-finish state. m_leaderboardId and m_leaderboardEntry set here are later
    /// used by ShowLeaderboard, submit and the avatar and name handlers, so this must run before
    /// them. The entry is not saved until submit.
    /// </summary>
    public void Setup(int score, int distance, int coinsGained, string leaderboardId, SaveGameLeaderboardEntry leaderboardEntry, int badScoreThreshold)
    {
        this.m_isFail = false;

        this.m_leaderboardId = leaderboardId;
        this.m_leaderboardEntry = leaderboardEntry;

        // Update earnings
        LeaderboardGroup leaderboardGroup = Singleton<LeaderboardManager>.Instance.GetLeaderboardGroup(this.m_leaderboardId);
        string scoreStr = leaderboardGroup.Units.FormatScore(score);
        string unitsStr = Singleton<LeaderboardManager>.Instance.GetUnitsString(leaderboardGroup.Units, score);
        this.scoreLabel.text = scoreStr;
        this.scoreUnitsLabel.text = unitsStr;

        //updata high score label
        SaveGameMission _mission = SaveGameManager.GetMisson(leaderboardId);
        string _beforeSroce = score.ToString();
        // Compares the run with the first entry of the saved mission leaderboard. If the saved
        // best is not better, the run becomes the shown best and the new badge is enabled. With no
        // saved mission or no entries, the run's score is shown as best and the badge keeps its
        // earlier state.
        if (_mission != null && _mission.Leaderboard.EntryCount > 0)
        {
            int _bestScore = _mission.Leaderboard.GetEntry(0).Score;
            if (!LeaderboardUtils.IsScoreBetter(leaderboardGroup.Sorting, _bestScore, score))
            {
                _bestScore = score;
                this.new_NewScore.gameObject.SetActive(true);
            }
            else
            {
                this.new_NewScore.gameObject.SetActive(false);
            }
            _beforeSroce = _bestScore.ToString();
        }
        this.new_HighScoreLabel.text = scoreStr;
        // The best-score line formats the best (or this run's) score in the group's units and
        // appends the percentage from LeadBoardDataManager for this score.
        this.new_BestHighScoreLabel.text = ("历史最高： " + GameTools.SetEncodeColor(LeaderboardUnitsExtensions.FormatScore(leaderboardGroup.Units, int.Parse(_beforeSroce)), "ff5353") + " " + string.Format(GUIUtils.GetTermTranslation("Beyond_Player"),
            GameTools.SetEncodeColor(LeadBoardDataManager.instance.GetPercentage(score) + "%", "ff5353")));

        // Shows earnings at the base multiplier without granting anything; coins are only added
        // after a finished reward video.
        AddVideoBuffer(false, false);
        ShowRewardTransition(false);

        // Show leaderboard
        if (!this.m_leaderboard)
        {
            this.m_leaderboard = this.leaderboardRef.GetInstance<GUILeaderboard>();
        }

        this.difficultySprite.gameObject.SetActive(Singleton<RankManager>.Instance.CurrentDifficulty == Difficulty.Hard);

        // Counts local entries the pending entry does not beat, stopping at the first one it
        // beats. Rank 0 means it beats the top entry and counts as best; an empty leaderboard also
        // gives 0. Example with higher-is-better sorting: entries 900, 700, 500 and score 800 stop
        // at i = 1, so rank is 1.
        int bestScoreRank = 0;
        ILeaderboard localLeaderboard = leaderboardGroup.GetLocalLeaderboard();
        for (int i = 0; i < localLeaderboard.EntryCount; i++)
        {
            ILeaderboardEntry entry = localLeaderboard.GetEntry(i);

            if (LeaderboardUtils.IsScoreBetter(leaderboardGroup.Sorting, this.m_leaderboardEntry.Score, entry.Score))
            {
                break;
            }

            bestScoreRank++;
        }
        this.m_isBestScore = bestScoreRank == 0;
        // Bad only when a threshold is set (nonzero), the threshold beats the score, and the score
        // ranks below every local entry, so rank equals the count (3 of 3). With an empty
        // leaderboard, 0 equals 0 and this last test passes.
        this.m_isBadScore = badScoreThreshold != 0 && LeaderboardUtils.IsScoreBetter(leaderboardGroup.Sorting, badScoreThreshold, leaderboardEntry.Score) && bestScoreRank >= localLeaderboard.EntryCount;

        this.new_HighScoreWindowTransition.Show();

        // Lines the model up with the score label at x = -23 and places the score group 211 units
        // to its right.
        this.new_Model.transform.localPosition = new Vector3(-23f, new_HighScoreLabel.transform.localPosition.y, new_Model.transform.localPosition.z);
        this.new_ScoreGroup.transform.localPosition = new Vector3(new_Model.transform.localPosition.x + 211f, new_ScoreGroup.transform.localPosition.y, new_ScoreGroup.transform.localPosition.z);
        this.playerModelTransition.Show();

        // Sets the equipped equipment item's model flag on the preview; the football model also
        // sets the snowboard flag.
        Item_Equipment _item = ItemManager.Instance.GetItemSet("equipment").EquippedItem as Item_Equipment;
        this.playerModel.SetBool(_item.modelBooleanName, true);
        if (_item.modelBooleanName.Equals("football"))
        {
            this.playerModel.SetBool("snowboard", true);
        }

        this.submitButtonTransition.Show();
    }

    /// <summary>
    /// Marks the run as failed, so OnOpening restores the fail window after sub-screens. It shows
    /// the reason as a localized term, speaks a bad-score comment and shows navigation directly,
    /// skipping the high-score and leaderboard windows.
    /// </summary>
    public void SetupFail(string reason)
    {
        this.m_isFail = true;

        GUIUtils.SetTerm(this.failDescriptionLabel, reason);

        this.failWindowTransition.Show();

        this.badScoreComments.Speak(false);

        this.ShowNormalButtons();
    }

    /// <summary>
    /// Avatar changes in the high-score window update the pending entry before submit saves it;
    /// ignored while no entry is set.
    /// </summary>
    void OnPlayerAvatarChanged(Item avatar)
    {
        if (this.m_leaderboardEntry != null)
        {
            this.m_leaderboardEntry.IconName = avatar.iconName;
        }
    }

    /// <summary>
    /// Name edits update the pending entry in the same way; ignored while no entry is set.
    /// </summary>
    void OnPlayerNameChanged(string newPlayerName)
    {
        if (this.m_leaderboardEntry != null)
        {
            this.m_leaderboardEntry.PlayerName = newPlayerName;
        }
    }

    /// <summary>
    /// Commits the pending entry: adds it to the mission's saved leaderboard, saves at once, then
    /// replaces the high-score window with the leaderboard.
    /// </summary>
    void OnSubmitButtonClicked(GUIButton button)
    {
        if (!GUIPiece.Get<GUIPiece_GameEvent>().IsShowing)
        {
            this.missionTitleTransition.Show();
        }

        SaveGameManager.AddLeaderboardEntry(this.m_leaderboardId, this.m_leaderboardEntry);
        SaveGameManager.Save();

        this.new_HighScoreWindowTransition.Hide();
        this.submitButtonTransition.Hide();

        ShowRewardTransition(false);

        this.ShowLeaderboard(true);
    }

    /// <summary>
    /// Clears the group's cached data before giving it to the leaderboard widget with the pending
    /// entry. It then shows navigation, hides the reward and online-account buttons, may push a
    /// gift pack and speaks a comment for best or bad scores.
    /// </summary>
    void ShowLeaderboard(bool showComments = true)
    {
        LeaderboardGroup leaderboardGroup = Singleton<LeaderboardManager>.Instance.GetLeaderboardGroup(this.m_leaderboardId);
        leaderboardGroup.ClearCachedData();

        this.leaderboardTransition.Show();
        this.m_leaderboard.Setup(leaderboardGroup, LeaderboardScope.Local, this.m_leaderboardEntry);

        this.ShowNormalButtons();

        ShowRewardTransition(false);

        onlineAccountButton.gameObject.SetActive(false);

        // Both switches come from the SDK manager: special pack when IsOpen369Gift is set, common
        // pack otherwise.
        if (Yodo1SDKManager.instance.IsOpenPushGiftAtTheDeath)
        {
            if (Yodo1SDKManager.instance.IsOpen369Gift)
            {
                GUIPiece.Get<GUIPiece_GiftPack>().PushItem(null, GUIPiece_GiftPack.GiftType.SpecialGift);
            }
            else
            {
                GUIPiece.Get<GUIPiece_GiftPack>().PushItem(null, GUIPiece_GiftPack.GiftType.CommonGift);
            }
        }

        // Best takes priority, so a best-ranked run never speaks a bad-score comment.
        if (this.m_isBestScore)
        {
            this.goodScoreComments.Speak(false);
        }
        else if (this.m_isBadScore)
        {
            this.badScoreComments.Speak(false);
        }
    }

    /// <summary>
    /// One handler serves all four navigation buttons, told apart by reference. Next pushes the
    /// rank screen and home pushes the restart screen. Plain restart either hides the UI and shows
    /// the video piece or begins the mission again. Token restart charges TokensToRestart, saves
    /// and begins; with too few tokens it does nothing.
    /// </summary>
    void OnContinueButtonClicked(GUIButton button)
    {
        if (button == this.nextButton)
        {
            GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_Rank>());
        }
        else if (button == this.homeButton)
        {
            GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_GameRestart>());
        }
        else if (button == this.restartButton)
        {
			GUIPiece.Get<GUIPiece_Yodo1Video>().ResetVideoValue();
			if(Yodo1SDKManager.instance.IsOpenLuckyView){
				HideUI();
				GUIPiece.Get<GUIPiece_Yodo1Video>().Show(string.Empty);
			}else{
				Mission.Instance.Begin();
			}
        }
        else if (button == this.tokenRestartButton)
        {
            var mission = Mission.Instance;
            if (SaveGameManager.Tokens >= mission.TokensToRestart)
            {
                SoundManager.Instance.PlaySound(this.tokenRestartClickedSound, SoundGroup.UI);
                // The charge is saved before the mission begins again.
                SaveGameManager.RemoveTokens(mission.TokensToRestart);
                SaveGameManager.Save();
                Mission.Instance.Begin();
            }
        }
    }

    void HideUI()
    {
        this.missionTitleTransition.Hide();
        this.leaderboardTransition.Hide();
        this.photosButtonTransition.Hide();

        this.restartButtonTransition.Hide();
        this.homeButtonTransition.Hide();
        this.m_giftButotnTransstion.Hide();
    }

    /// <summary>
    /// Flags the photos visit so OnOpening restores this screen's windows on return; the background
    /// is set before the push.
    /// </summary>
    void OnPhotosButtonClicked(GUIButton button)
    {
        this.m_isShowingPhotos = true;

        GUIPiece.Get<GUIPiece_HubScreenBackground>().ShowBackground("photos", false);
        GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_HubPhotos>());
    }

    /// <summary>
    /// Flags the ad visit for the same restore path and tags the gift screen with the "game_over"
    /// zone before pushing it.
    /// </summary>
    void OnAdbuttonClicked(GUIButton button)
    {
        this.m_isWatchingAd = true;
        GUIScreen_HubGift gift = GUIScreen.Get<GUIScreen_HubGift>();
        gift.SetZoneId("game_over");
        GUIPiece.Get<GUIPiece_HubScreenBackground>().ShowBackground("gift", false);
        GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_HubGift>());

    }

    /// <summary>
    /// Shifts the smoothed target with the world origin; without this the camera would ease across
    /// the whole offset.
    /// </summary>
    public override void OnLocationOriginChanged(Vector3 offset)
    {
        base.OnLocationOriginChanged(offset);

        this.m_filteredThreatTargetPos += offset;
    }

    /// <summary>
    /// One-time wiring. The submit, avatar, name and online-account handlers stay subscribed for
    /// the screen's whole life, unlike the per-open ones. It also caches the gift button's
    /// Title_Button, which OnOpening and OnClosing use, and sets its type to the luxury gift bag.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.submitButton.Clicked += this.OnSubmitButtonClicked;
        this.playerName.AvatarChanged += this.OnPlayerAvatarChanged;
        this.playerName.NameChanged += this.OnPlayerNameChanged;

        this.m_newGiftButton = this.m_giftButtonObject.GetComponent<Title_Button>();
        this.m_newGiftButton.Type = GUIPiece_GiftBag.GiftType.LuxuryGiftBag;

        this.leaderboardTransition.gameObject.SetActive(true);

        this.onlineAccountButton.Clicked += this.OnOnlineAccountButtonClicked;
    }

    void OnOnlineAccountButtonClicked(GUIButton button)
    {
        this.m_onlineAccount.ShowLeaderboard(Singleton<LeaderboardManager>.Instance.GetLeaderboardGroup(this.m_leaderboardId).MissionId);
    }

    /// <summary>
    /// act tracks whether the gift icon's tween is running; ShakeGift flips it on each repeat.
    /// </summary>
    bool act = false;
    float duration = 0.08f;
    /// <summary>
    /// Starts a ping-pong tween of the icon between 15 and -10 degrees. Every 1.5 s ShakeGift
    /// toggles it, giving 1.5 s of wiggle then 1.5 s at rest. With duration at or below zero, it
    /// snaps to the end pose and stops. CancelInvoke keeps repeated openings from stacking repeats.
    /// </summary>
    void AddRotation(GameObject go)
    {
        TweenRotation tR = UITweener.Begin<TweenRotation>(go, duration);
        tR.from = new Vector3(0f, 0f, 15f);
        tR.to = new Vector3(0f, 0f, -10f);
        tR.style = UITweener.Style.PingPong;
        if (duration <= 0f)
        {
            tR.Sample(1f, true);
            tR.enabled = false;
        }
        CancelInvoke("ShakeGift");
        InvokeRepeating("ShakeGift", 1.5f, 1.5f);
    }

    void ShakeGift()
    {
        act = !act;
        m_newGiftButton.icon.GetComponent<TweenRotation>().enabled = act;
        if (m_newGiftButton.icon.GetComponent<TweenRotation>().enabled == false)
        {
            // A stopped icon is reset to upright so it does not rest tilted.
            m_newGiftButton.icon.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Removes the local player once it is more than cullPlayerOffScreenThreshold past either
    /// camera edge; with left edge 100 and threshold 10, that means x below 90. It also applies the
    /// music lowpass once after any sting ends, and snap-hides the new-high-score window whenever
    /// the mission title shows.
    /// </summary>
    public override void OnUpdate()
    {
        if (Player.Instance)
        {
            int leftEdge = MainCamera.Instance.GetCameraLeftPosX();
            int rightEdge = MainCamera.Instance.GetCameraRightPosX();
            if (Player.Instance.transform.position.x < leftEdge - this.cullPlayerOffScreenThreshold ||
                Player.Instance.transform.position.x > rightEdge + this.cullPlayerOffScreenThreshold)
            {
                PlayerManager.RemovePlayer(PlayerManager.PlayerType.Human_Local);
            }
        }

        if (!this.m_isMusicLowpassApplied)
        {
            if (!SoundManager.Instance.IsPlayingSting())
            {
                SoundManager.Instance.SetMusicLowpass(this.gameObject.name, true, true);
                this.m_isMusicLowpassApplied = true;
            }
        }

        if (this.missionTitleTransition.IsShowing)
        {
            // The title shows on submit and on returns from sub-screens; snapping keeps the two
            // windows from overlapping.
            this.new_HighScoreWindowTransition.SnapHide();
        }
    }

    /// <summary>
    /// 添加视频与观看视频buffer
    /// </summary>
    /// <param name="buffer">true:添加视频buffer   false:观看视频buffer</param>
    void AddVideoBuffer(bool buffer, bool addCoin)
    {
        // Multiplier = 1 + mission suit coin ratio + video coin buffer, doubled after a finished
        // video. Example: ratio 1 and buffer 0 give 2 normally and 4 after a video. The grant is
        // then total coins × (4 / 2) = 2 × total, so the integer division gives back the undoubled
        // multiplier.
        int _videoBuffer = 1 + Mission.Instance.suit_ratio_Coin + GUIPiece.Get<GUIPiece_Yodo1Video>().GetCoinBuffer();

        if (buffer)
        {
            _videoBuffer *= 2;
        }

        // A multiplier of 1 shows the bare total; otherwise it shows the total plus a colored "
        // xN". The extra tag appears only when the suit ratio is exactly 1 and the mission is not
        // a champion mission.
        this.new_RewardCoin.text = _videoBuffer == 1 ? SaveGameManager.CurrentMissionTotalCoins.ToString() : SaveGameManager.CurrentMissionTotalCoins.ToString() + GameTools.SetEncodeColor(" x" + _videoBuffer + (Mission.Instance.suit_ratio_Coin == 1 && !Mission.Instance.isChampion ? "(套装加成)" : string.Empty), "ffa346");
        this.new_RewardToken.text = SaveGameManager.CurrentMissionTotalTokens.ToString();
        if (addCoin)
        {
            // Tokens are added once more at their plain total, without the multiplier.
            SaveGameManager.AddCoins(SaveGameManager.CurrentMissionTotalCoins * (_videoBuffer / 2), string.Empty);
            SaveGameManager.AddTokens(SaveGameManager.CurrentMissionTotalTokens, string.Empty);
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("REWARD_VIDEO_DOUBLECOIN_SUCCESS"));
            GUIPiece.Get<GUIPiece_Reward>().spriteIconShow();
        }
    }

    /// <summary>
    /// Only a finished video clears the mission's RewardVideo flag, grants the doubled earnings and
    /// hides the reward button. Once the flag is false, ShowRewardTransition(true) will not show
    /// the button again.
    /// </summary>
    public void CallbackVedioReward(bool finished)
    {
        if (finished)
        {
            Mission.Instance.RewardVideo = false;
            AddVideoBuffer(true, true);
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
            ShowRewardTransition(false);
        }
    }


    /// <summary>
    /// Showing needs both the remote IsShowReward switch and the mission's RewardVideo flag; hiding
    /// needs neither.
    /// </summary>
    void ShowRewardTransition(bool IsShow)
    {
        if (IsShow)
        {
            if (UmengOnlineConfig.GetSwitchByKey("IsShowReward") && Mission.Instance.RewardVideo)
            {
                this.RewardTransition.Show();
                this.rewardCountLabel.text = "金币双倍!";
            }
        }

        else
            this.RewardTransition.Hide();
    }

    /// <summary>
    /// Clears the interstitial gate when the screen starts.
    /// </summary>
    public override void OnStart()
    {
        this.isShowAD = false;
    }

    /// <summary>
    /// Clears isShowAD after the SDK manager's PEIAdvertIntervalTime, so OnOpened may show the next
    /// interstitial.
    /// </summary>
    IEnumerator LockTime()
    {
        yield return new WaitForSeconds(Yodo1SDKManager.instance.PEIAdvertIntervalTime);
        this.isShowAD = false;
    }
    #region VIDEO_PART
    /// <summary>
    /// Logs the click events, then mutes all audio through AudioListener.volume and plays a
    /// double-coin video. If no video is available, it shows a message instead.
    /// </summary>
    void OnAdverButtonClicked(GUIButton button)
    {
        //添加统计  计算双倍奖励客户端点击次数
        Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO_DOUBLECOIN", Yodo1SDKManager.EventKind.CLICK, string.Empty);
        //客户端点击广告
        Yodo1SDKManager.EventWithJson("CLICK_AD", "GAME_OVER");
        if (Yodo1SDKManager.HasAdVideo())
        {
            AudioListener.volume = 0.0f;
            Yodo1SDKManager.ShowAdVideo(Yodo1SDKManager.VideoStatus.DOUBLECOIN);
        }
        else
        {
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("NONE_VIDEO"));
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
        }
    }

    #endregion

    #region GIFT_PART

    /// <summary>
    /// Opens the gift list piece with the "GameOver" source tag.
    /// </summary>
    void OnNobilityGiftButtonClicked(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_GiftList>().Show("GameOver");
    }

    #endregion

}
