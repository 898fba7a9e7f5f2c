using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base mission class.
/// </summary>
/// 
public abstract class Mission : Item
{
    #region Constants

    public const int MaxFriendsInSummaryBoard = 20;

    public const string DefaultIconName = "gui_item_avatar_yeti";
    public const string PersonalBestText = "PERSONAL_BEST";

    #endregion

    #region Static variables

    /// <summary>
    /// Static reference to the Mission that is instantiated.
    /// Don't use in MonoBehaviours.
    /// </summary>

    public static Mission Instance;

    /// <summary>
    /// Number of tokens required to play this mission.
    /// </summary>
    
    public int tokensToPlay;

    /// <summary>
    /// Maximum restart token threshold. 0 = no threshold.
    /// </summary>
    public int maxScoreForTokenFreeRestart = 0;
    [Header("Mission")]
    public string locationName = "location_penguin_peaks";
    
    /// <summary>
    /// Camera settings.
    /// </summary>
    public string mapCameraNode = "penguin_peaks";
    public string imageName = string.Empty;
    public string transitionName = "gui_transition_avalanche";

    /// <summary>
    /// Can the user rate a game.
    /// </summary>
    public bool canRate;

    /// <summary>
    /// Score threshold for the submit comment button to be enabled.
    /// </summary>

    public int badScoreThreshold = 0;

    /// <summary>
    /// Mission start.
    /// </summary>
    public Sound startSound;

    /// <summary>
    /// Continuous gameplay sound.
    /// </summary>
    public Sound gameMusic;

    /// <summary>
    /// Descriptive sounds (for enjoying the end result).
    /// </summary>
    public Sound[] finishStings;

    /// <summary>
    /// Debugging aid.
    /// </summary>
    [System.Serializable]
    public class DummyScore
    {
        public string displayName;
        public int score;
        public string iconName;
    }

    public DummyScore[] dummyScores;

    /// <summary>
    /// List of mission medals.
    /// </summary>

    public List<MissionMedal> medals;

    /// <summary>
    /// List of available starting mounts.
    /// </summary>
    public List<MissionStartingMount> startingMounts;

    /// <summary>
    /// List of available music tracks.
    /// </summary>
    public List<MusicTrack> musicTracks;

    /// <summary>
    /// List of starting booster items.
    /// </summary>
    
    public List<Item_Booster> startingBoosters;

    /// <summary>
    /// List of second chance booster items.
    /// </summary>
    
    public List<Item_Booster> secondChanceBoosters;

    /// <summary>
    /// Prefabs of collectable chains used by spawning modules within this mission.
    /// </summary>
    public List<CollectableChain> collectableChains;

    /// <summary>
    /// Prefabs of collectable chains used by the trick shots.
    /// </summary>
    public List<CollectableChain> collectableChainsTrickShots;

    /// <summary>
    /// Prefabs of collectable chains used by the power ups.
    /// </summary>
    public List<CollectableChain> collectableChainsPowerups;

    /// <summary>
    /// Modifiers to apply to any instantiation of this mission.
    /// </summary>

    public List<Modifier> modifiers = new List<Modifier>();

    public Vector2 initialCameraOffset;
    public bool flipCameraHorizontal;

    /// <summary>
    /// Dispatched on ready and after each restart.
    /// </summary>
    
    public static System.Action<Player> PlayerSpawned;
    
    /// <summary>
    /// Dispatched on player death.
    /// </summary>
    
    public static System.Action PlayerKilled;
    
    /// <summary>
    /// Dispatched when the mission stops.
    /// </summary>
    
    public static System.Action Stopped;
    
    /// <summary>
    /// Dispatched when the mission finishes.
    /// </summary>
    
    public static System.Action<Mission> Finished;

    /// <summary>
    /// Dispatched when the mission starts.
    /// </summary>
    
    public static System.Action<Mission> MissionStarted;

    /// <summary>
    /// Dispatched when coins are commited.
    /// </summary>
    
    public static System.Action<int> CoinsCommitted;

    /// <summary>
    /// Dispatched when the music track has finished loading.
    /// </summary>

    public static System.Action MusicTrackLoaded;

    #endregion

    #region Private variables

    /// <summary>
    /// State machine for mission events.
    /// </summary>
    
    SimpleStateMachine<MissionState> m_stateMachine = new SimpleStateMachine<MissionState>();

    /// <summary>
    /// Name of the mission.
    /// </summary>

    string m_missionId;

    /// <summary>
    /// Flag to restart the game when closing the game over screen.
    /// </summary>
    
    bool m_startAutomatically = false;

    /// <summary>
    /// Start position calculated after globals are set.
    /// </summary>
    
    Vector3 m_startPos;

    /// <summary>
    /// Leaderboard group.
    /// </summary>
    
    LeaderboardGroup m_leaderboardGroup;

    /// <summary>
    /// Player's personal best score retrieved from leaderboard system.
    /// </summary>
    
    int m_personalBestScore;

    /// <summary>
    /// Starting booster reference.
    /// </summary>
    
    Item_Booster m_startingBooster;

    #region Boosters

    /// <summary>
    /// List of booster item's bundles.
    /// </summary>
    
    List<Bundle> m_boosterBundles = new List<Bundle>();

    #endregion

    #region Audio

    /// <summary>
    /// Bundle containing the music track audio clip.
    /// </summary>
    
    Bundle[] m_musicTrackBundles;
    
    /// <summary>
    /// Boolean indicating whether the music track is currently loading or not.
    /// </summary>
    
    bool m_isLoadingMusicTrack;

    #endregion

    #region Screenshots

    /// <summary>
    /// List of screenshot ids associated with this run.
    /// </summary>
    
    List<int> m_screenshotIds = new List<int>();

    #endregion

    #region Player and mount management

    /// <summary>
    /// Default player data for this mission.
    /// </summary>
    
    PlayerReference m_defaultPlayerReference;
    
    /// <summary>
    /// Reference to the currently selected starting mount.
    /// </summary>
    
    StartingMount m_currentStartingMount;
    
    /// <summary>
    /// Index of the currently selected starting mount.
    /// </summary>
    
    int m_currentStartingMountIndex;
    
    /// <summary>
    /// Game object instance of the selected starting mount.
    /// </summary>
    
    GameObject m_currentStartingMountNPC;

    #endregion

    #region Score information

    float m_currentTime;
    int m_currentDistance;
    int m_pendingCoinCount;
    int m_recentCoinsGained;
    int m_pendingTokenCount;
    int m_recentTokensGained;
    bool m_hasUsedSecondChance;
    private int secondChanceCount;
    #endregion
    #endregion
    private bool m_hasUsedAdvertRevice;
    #region Reward information
    bool IsRewardVideo = true;
    #endregion
    public bool currntPendingCoinCountChanged;
    float _ratio_Score = 1;
    public int suit_ratio_Coin = 0;
    public bool isChampion;
    /// <summary>
    /// Whether the football snowboard is equipped.
    /// </summary>
    /// 
    public bool m_equipedFootball
    {
        get;
        private set;
    }
    public bool RewardVideo
    {
        get { return IsRewardVideo; }
        set { IsRewardVideo = value; }
    }

    public int PendingCoinCount
    {
        get { return m_pendingCoinCount; }
        set { m_pendingCoinCount = value; }
    }

    public int PendingTokenCount
    {
        get { return m_pendingTokenCount; }
    }

    public string MissionId
    {
        get { return gameObject.name; }
    }

    /// <summary>
    /// Key name for this mission's selected starting mount preference.
    /// </summary>

    public string SelectedStartingMountKey
    {
        get { return "starting_mount_" + name; }
    }
    /// <summary>
    /// Key name for this mission's selected music track preference.
    /// </summary>

    public string SelectedMusicTrackKey
    {
        get { return "music_track_" + name; }
    }
    /// <summary>
    /// Get the number of times any mission has been played.
    /// </summary>

    public static int OverallRunCount
    {
        get { return SaveGameManager.GetProperty("mission_run_count"); }
        private set { SaveGameManager.SetProperty("mission_run_count", value); }
    }

    /// <summary>
    /// Retrieve whether or not the mission has a leaderboard.
    /// </summary>

    public virtual bool HasLeaderboard
    {
        get { return true; }
    }

    /// <summary>
    /// Mission's mirror mode.
    /// </summary>

    public bool MirrorMode
    {
        get { return (PlayerPrefs.GetInt(name + "_mirror") == 1); }
        set
        {
            PlayerPrefs.SetInt(name + "_mirror", value ? 1 : 0);
            
            // This compares names with Instance, so it throws if no mission has been instantiated
            // yet.
            if (name == Instance.name)
            {
                MainCamera.Instance.SnapFlipHorizontal(value);
            }
        }
    }

    /// <summary>
    /// Mission should start right away.
    /// </summary>
    
    public bool StartAutomatically
    {
        get { return m_startAutomatically; }
    }

    /// <summary>
    /// Temporary mission (for example a trick shot).
    /// </summary>
    
    public bool IsTemporary
    {
        get; set;
    }

    /// <summary>
    /// Optional start pos for use by cutscenes, etc.
    /// </summary>
    
    public Vector3 StartPos
    {
        get { return m_startPos; }
    }

    /// <summary>
    /// Is the mission currentmly active?
    /// </summary>

    public bool IsRunningOrStopped
    {
        get { return (m_stateMachine.State != MissionState.None); }
    }

    /// <summary>
    /// Is the mission currentmly running?
    /// </summary>

    public bool IsRunning
    {
        get { return (m_stateMachine.State == MissionState.Running); }
    }

    /// <summary>
    /// Is the mission stopped?
    /// </summary>

    public bool IsStopped
    {
        get { return (m_stateMachine.State == MissionState.Stopped); }
    }

    /// <summary>
    /// Is the mission paused?
    /// </summary>
    
    public bool IsPaused
    {
        get
        {
            return GUIScreen.Get<GUIScreen_GamePause>().IsOpen;
        }
    }

    /// <summary>
    /// The list of photos taken during the mission (for bragging/uploading).
    /// </summary>

    public List<int> ScreenshotIds
    {
        get { return m_screenshotIds; }
    }

    public GameObject CurrentStartingMountNPC
    {
        get { return m_currentStartingMountNPC; }
    }

    public float ratio_Score
    {
        get { return _ratio_Score; }
    }
    #region IDataListener

    public int UnlockedStartingMountCount
    {
        get
        {
            int unlockedCount = 0;
            for (int i = 0; i < startingMounts.Count; i++)
            {
                if(startingMounts[i].IsFinalised)
                {
                    unlockedCount++;
                }
            }
            return unlockedCount;
        }
    }

    /// <summary>
    /// Tokens required to play.
    /// </summary>

    public virtual int TokensToRestart
    {
        get
        {
            // When the threshold is 0 the full token cost always applies. Otherwise the restart is
            // free only while the score is not better than the threshold under the mission's
            // sorting order.
            if (maxScoreForTokenFreeRestart == 0)
                return tokensToPlay;
            if (LeaderboardUtils.IsScoreBetter(Sorting, Score, maxScoreForTokenFreeRestart))
                return tokensToPlay;
            else
                return 0;
        }
    }

    /// <summary>
    /// Mission score.
    /// </summary>

    public virtual int Score
    {
        get { return 0; }
    }

    /// <summary>
    /// Mission units.
    /// </summary>
	
	public virtual LeaderboardUnits Units
	{
		get { return LeaderboardUnits.Point; }
	}

   /// <summary>
   /// Mission sorting order.
   /// </summary>
   
    public virtual LeaderboardSorting Sorting
    {
        get { return LeaderboardSorting.Descending; }
    }

    #endregion

    /// <summary>
    /// Mission distance.
    /// </summary>
    
    public int CurrentDistance
    {
        get { return m_currentDistance; }
    }

    /// <summary>
    /// Should distance signs be spawned during the mission.
    /// </summary>

    public abstract bool ShowDistanceSigns { get; }
    
    /// <summary>
    /// Should the best distance be displayed during the mission.
    /// </summary>

    public abstract bool ShowBestDistanceSign { get; }
    
    /// <summary>
    /// Should restarts be allowed by default.
    /// </summary>

    public virtual bool AllowRestart { get { return true; } }

    /// <summary>
    /// Should taking screenshots be allowed by default.
    /// </summary>

    public virtual bool AllowPhotos { get { return true; } }

    public virtual bool AllowSecondChanceItem { get { return false; } }
    /// <summary>
    /// Boolean indicating whether or not a second chance booster item has already been used.
    /// </summary>
    public bool HasUsedSecondChance
    {
        get { return m_hasUsedSecondChance; }
    }
    public bool HasUsedAdvertRevice
    {
        get { return m_hasUsedAdvertRevice; }
        set { m_hasUsedAdvertRevice = value; }
    }
    /// <summary>
    /// Should item challenges count during this mission.
    /// </summary>

    public virtual bool AllowItemChallenges { get { return false; } }
    #region Item

    /// <summary>
    /// Obtain the maximum number of stars for this mission.
    /// </summary>

    public override int MaxStars
    {
        get
        {
            int stars = 0;

            foreach (MissionMedal medal in medals)
            {
                stars += medal.RewardStars;
            }

            return base.MaxStars + stars;
        }
    }

    /// <summary>
    /// Obtain the current stars acquired for this Item.
    /// </summary>

    public override int CurrentStars
    {
        get
        {
            int stars = 0;

            foreach (MissionMedal medal in medals)
            {
                if (medal.IsFinalised)
                    stars += medal.rewardStars;
            }

            return base.CurrentStars + stars;
        }
    }

    /// <summary>
    /// Obtain the number of stars available to anyone waiting to redeem for this Item.
    /// </summary>

    public override int PendingStars
    {
        get
        {
            int stars = 0;

            foreach (MissionMedal medal in medals)
            {
                // Each pending medal counts as one star regardless of its reward stars.
                if (medal.IsComplete && !medal.IsFinalised)
                    stars += 1;
            }

            return base.PendingStars + stars;
        }
    }

    /// <summary>
    /// Canvases all unfinalised rewardable objectives and adds them to the list provided.
    /// </summary>
    /// <param name="objectives">List that objectives will be added to.</param>

    public override void GetAllUnfinalisedObjectives(List<IObjective> objectives)
    {
        base.GetAllUnfinalisedObjectives(objectives);

        foreach (MissionMedal medal in medals)
        {
            if (medal.IsComplete && !medal.IsFinalised)
                objectives.Add(medal);
        }

        foreach (MissionStartingMount startingMount  in startingMounts)
        {
            if (startingMount != null && startingMount.IsComplete && !startingMount.IsFinalised)
                objectives.Add(startingMount);
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Starts the mission.
    /// </summary>

    public void Begin()
    {
        SaveGameManager.PlayGameCount++;
        StartMission();
        Yodo1SDKManager.EventWithSwitchScreenAndType("GAME_START", Yodo1SDKManager.EventKind.NONE, string.Empty);
        Yodo1DataAnalytics.TrackDplusEvent("GAME_START");
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("current_count", SaveGameManager.PlayGameCount.ToString());
        Yodo1DataAnalytics.TrackDplusEvent<string>("GAME_COUNT", dic);
        
        if (Yodo1TutorialManager.Instance.ifShowYodo1Tutorial() &&
            Yodo1TutorialManager.Step == Yodo1TutorialManager.Yodo1TutorialStep.Yodo1TutorialStep_0)
        {
            StartCoroutine(showTutorialMessage());
        }
        ResetPartSaveGameValue();
    }

    private IEnumerator showTutorialMessage()
    {
        yield return new WaitForSeconds(3.0f);
        Yodo1TutorialManager.Step = Yodo1TutorialManager.Yodo1TutorialStep.Yodo1TutorialStep_Rotate;
        Yodo1TutorialManager.Instance.ShowTutorialMessage("TUTORIAL_CLICK_TO_JUMP",3.0f,false);
    }

    /// <summary>
    /// Aborts the mission.
    /// </summary>

    public void Abort()
    {
        StopMission(StopMissionResult.Abort);
    }

    /// <summary>
    /// Restarts the mission by stopping it.
    /// </summary>

    public void Restart()
    {
        StopMission(StopMissionResult.Restart);
    }

    /// <summary>
    /// Finishes the mission by stopping it.
    /// </summary>

    public void Finish()
    {
        Yodo1SDKManager.EventWithSwitchScreenAndType( "GAME_END", Yodo1SDKManager.EventKind.NONE, string.Empty);
        StopMission(StopMissionResult.Finish);
    }

    /// <summary>
    /// Pause the mission.
    /// </summary>

    public void Pause()
    {
        OnPauseMission();
    }

    /// <summary>
    /// Resume the mission.
    /// </summary>

    public void Resume()
    {
        OnResumeMission();
    }

    /// <summary>
    /// Select a starting booster to be used at the beginning of the mission.
    /// </summary>
    /// <param name="boosterItem">Booster.</param>

    public void SelectStartingBooster(Item_Booster boosterItem)
    {
        m_startingBooster = boosterItem;
        AnalyticsManager.SendEvent("booster_use",
            "name", boosterItem.name,
            "mode", "initial");
    }

    #endregion

    #region Override methods

    /// <summary>
    /// Called when the mission is started by LoadAndRun.
    /// </summary>

    protected abstract void OnStartMission();

    /// <summary>
    /// Called every mission update.
    /// </summary>

    protected abstract void OnUpdateMission();

    /// <summary>
    /// Called when the mission is paused.
    /// </summary>

    protected abstract void OnPauseMission();

    /// <summary>
    /// Called when the mission is resumed.
    /// </summary>

    protected abstract void OnResumeMission();

    /// <summary>
    /// Called when the game is loaded and we are about to actually start the mission.
    /// </summary>

    protected abstract void OnGameLoaded();

    /// <summary>
    /// Called when the player is spawned.
    /// </summary>

    protected abstract void OnPlayerSpawned();

    /// <summary>
    /// Called when the player is killed.
    /// </summary>

    protected abstract void OnPlayerKilled();

    /// <summary>
    /// Called when the mission is stopped.
    /// </summary>

    protected virtual void OnStopMission(StopMissionResult result)
    {

		AnalyticsManager.SendEvent ("mission_stopped",
			"id", MissionId,
			"result", result,
			"difficulty", Singleton<RankManager>.Instance.CurrentDifficulty.ToString(),
			"mirror", MirrorMode.ToString());
		// Send mission summary events
		AnalyticsManager.SendEvent("mission_stopped_extra",
			"coins", AnalyticsManager.GetBucketValue(m_recentCoinsGained, 50).ToString(),
			"duration", AnalyticsManager.GetBucketValue(m_currentTime, 30).ToString());
        Yodo1DataAnalytics.TrackDplusEvent("GAME_OVER");
        
        // Only Finish shows game over and raises Finished. Abort and Restart go to the rank screen
        // first, unless it can be skipped.
        if (result == StopMissionResult.Finish)
        {
            if (Finished != null)
            {
                Finished(this);
            }

            ShowGameOver(Score);
        }
        else if(GUIScreen_Rank.CanSkipScreen() == false)
        {
            GUIScreen_Rank.Show();
        }
        else
        {
                       
            switch (result)
            {
                case StopMissionResult.Abort:
                    {
                        GUIScreenManager.SetScreen<GUIScreen_GameRestart>();
                        break;
                    }

                case StopMissionResult.Restart:
                    {
                        // A restart sets auto-start so that the game starts again once the restart
                        // screen closes. Abort leaves it false.
                        m_startAutomatically = true;
                        GUIScreenManager.SetScreen<GUIScreen_GameRestart>();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Called when we actually spawn the player and also called if the player is killed, waiting to respawn.
    /// </summary>

    protected virtual void InvokeSpawnPlayer()
    {
        StartCoroutine("SpawnPlayer");
    }
    
    #endregion

    #region Event handling
    bool ResetToFirstMainMission() 
    {
        int tryCount = SaveGameManager.GetTryMapCount(name);
        bool isCurrentMissionUnlock = Unlocked;

        // The main mission resets only when this mission is locked and its trial count is zero or
        // less.
        if (!isCurrentMissionUnlock && tryCount <= 0)
        {
            MissionManager.Instance.ResetMainMission();
            return true;
        }

        return false;
    
    }
    void UpdatetryMapCount() 
    {
        Mission tryMap = MissionManager.Instance.CurrentMainMission;
        int tryCount = SaveGameManager.GetTryMapCount(tryMap.name);
        bool isCurrentMissionUnlock = tryMap.Unlocked;
        
        // A trial is used up only on a locked map with tries left, so the count never goes below
        // zero.
        if (!isCurrentMissionUnlock && tryCount > 0)
        {
            tryCount--;
            SaveGameManager.SetTryMapCount(tryMap.name, tryCount);
        }  
    }
    /// <summary>
    /// Called when ready to restart.
    /// </summary>

    protected virtual void OnReadyToRestart()
    {
        MissionState state = m_stateMachine.State;

        if (state == MissionState.Stopped)
        {
            PlayerManager.RemovePlayer(PlayerManager.PlayerType.Human_Local);

            // A temporary mission that is not auto-restarting, or a trial map whose tries have run
            // out on a locked mission, reloads through the mission manager. Any other case only
            // reloads the location.
            if ((m_startAutomatically == false && IsTemporary) || ResetToFirstMainMission() )
            {
                MissionManager.Instance.Load();
            }
            else
            {
                Location.Instance.Reload();
            }

            GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
            // Going back to None is what lets the next StartMission take the full start path.
            m_stateMachine.SetState(MissionState.None, false);
        }

    }

    /// <summary>
    /// Called when the game screen is opening.
    /// </summary>

    protected virtual void OnGameScreenOpening(GUIScreen screen)
    {

    }

    /// <summary>
    /// Called when the game screen is closing.
    /// </summary>

    protected virtual void OnGameScreenClosing(GUIScreen screen)
    {
    }

    /// <summary>
    /// Called when the pause screen is opening/closing.
    /// </summary>

    protected virtual void OnPauseScreenOpening(GUIScreen screen)
    {
    }

    protected virtual void OnPauseScreenClosing(GUIScreen screen)
    {
    }

    /// <summary>
    /// Called when the trick shot screen is opening/closing.
    /// </summary>

    protected virtual void OnTrickShotScreenOpening(GUIScreen screen)
    {
    }

    protected virtual void OnTrickShotScreenClosing(GUIScreen screen)
    {
    }

    /// <summary>
    /// Called when a photo has been taken.
    /// </summary>

    protected virtual void OnPhotoTaken(int screenshotId, bool isPickup)
    {
        m_screenshotIds.Add(screenshotId);
    }

    /// <summary>
    /// Called when the game dead screen is opening.
    /// </summary>
    
    protected virtual void OnGameDeadScreenOpening(GUIScreen screen)
    {
    }

    /// <summary>
    /// Called when a challenge is completed.
    /// </summary>

    protected virtual void OnChallengeComplete(Challenge challenge)
    {

    }

    protected virtual void OnChallengeIncrement(Challenge challenge)
    {

    }

    protected virtual void OnIncrementCoinCount (int count)
    {

    }
    #endregion

    #region Challenges

    /// <summary>
    /// Override to add behaviour that radomly picks N challenges to display during a play through.
    /// </summary>

    public virtual List<Challenge> GenerateChallengeList()
    {
        return new List<Challenge>();
    }

    #endregion

    #region Asset loading

    public override void LoadAssets()
    {
        BundleManager.Instance.BeginReferenceScope(name);
            base.LoadAssets();

            #region Boosters

            startingBoosters.ForEach(delegate(Item_Booster b)
            {
                m_boosterBundles.AddRangeUnique(b.bundles);
            });

            secondChanceBoosters.ForEach(delegate(Item_Booster b)
            {
                m_boosterBundles.AddRangeUnique(b.bundles);
            });

			BundleManager.Instance.AddReference (m_boosterBundles, this);

            #endregion

            LoadMusicTrackBundles();
        BundleManager.Instance.EndReferenceScope(name);
    }

    public override void UnloadAssets()
    {
        BundleManager.Instance.BeginReferenceScope(name);
            base.UnloadAssets();

            #region Boosters

            BundleManager.Instance.RemoveReference(m_boosterBundles, this);
            m_boosterBundles.Clear();

            #endregion

            UnloadMusicTrackBundles();
        BundleManager.Instance.EndReferenceScope(name);
    }

    void UnloadMusicTrackBundles()
    {
        if (m_musicTrackBundles != null)
        {
            BundleManager.Instance.RemoveReference(m_musicTrackBundles, this, false);
            m_musicTrackBundles = null;
            m_isLoadingMusicTrack = false;
        }
    }

    void LoadMusicTrackBundles()
    {
        // The previous track's references are dropped first, so switching tracks does not leak
        // bundle references.
        UnloadMusicTrackBundles();

        #region Selected music track

        MusicTrack track = GetSelectedMusicTrack();

        if (track)
        {
            m_musicTrackBundles = track.bundles;
            BundleManager.Instance.AddReference(m_musicTrackBundles, this, false);
            m_isLoadingMusicTrack = true;
        }

        #endregion
    }

    #endregion

    #region Instantiation and destruction

    /// <summary>
    /// Instantiate challenge objects based on a prefab, adding needed event listeners.
    /// Note that if useSaveState is false, the state of this challenge will be reset before it's used.
    /// </summary>

    protected Challenge InstantiateChallenge(Challenge challengePrefab, bool useSaveGameState)
    {
        Challenge challengeInstance = TransformUtils.Instantiate(challengePrefab, transform);
        challengeInstance.name = challengePrefab.name;

        challengeInstance.enabled = challengePrefab.HasBasicRequirements;

        challengeInstance.OnChallengeComplete += OnChallengeComplete;
        challengeInstance.OnChallengeIncrement += OnChallengeIncrement;

        if (!useSaveGameState)
            challengeInstance.DeleteSaveGameState();

        challengeInstance.Load();

        return challengeInstance;
    }

    /// <summary>
    /// Call when you no longer need an instance created by InstantiateChallenge method.
    /// </summary>

    protected void DestroyChallenge(Challenge challengeInstance)
    {
        if (challengeInstance)
        {
            challengeInstance.OnChallengeComplete -= OnChallengeComplete;
            challengeInstance.OnChallengeIncrement -= OnChallengeIncrement;

            Destroy(challengeInstance.gameObject);
        }
    }

    #endregion

    /// <summary>
    /// Gets the best achieved medal.
    /// </summary>
    /// <returns>The best achieved medal, or null if game hasn't been played yet.</returns>

    public MissionMedal GetBestAchievedMedal()
    {
        MissionMedal bestMedal = null;

        foreach (MissionMedal medal in medals)
        {
            if (medal.IsComplete)
            {
                // The best complete medal is chosen by score under the mission's sorting, not by
                // list order.
                if (bestMedal == null || LeaderboardUtils.IsScoreBetter(Sorting, medal.score, bestMedal.score))
                    bestMedal = medal;
            }
        }

        return bestMedal;
    }

    /// <summary>
    /// Get medal we haven't achieved yet that is the next target.
    /// </summary>
    /// <returns>Targeted medal.</returns>
    public MissionMedal GetNextTargetMedal()
    {
        // List order decides the next target: the first medal that is neither complete nor
        // finalised.
        foreach (MissionMedal medal in medals)
        {
            if (!medal.IsComplete && !medal.IsFinalised)
                return medal;
        }

        return null;
    }

    #region Coins and tokens

    /// <summary>
    /// Adds a number of coins to the pending tally.
    /// </summary>
    /// <param name="coinCount">Coin count.</param>
    public void AddCoins(int coinCount)
    {
        // Each collected coin is multiplied by one plus the video coin buffer plus the suit bonus.
        // For example, with a buffer of 1 and a suit bonus of 1, five coins add 15 to the pending
        // tally. Only the raw count goes into CurrentMissionTotalCoins.
        m_pendingCoinCount += coinCount * (1 + GUIPiece.Get<GUIPiece_Yodo1Video>().GetCoinBuffer()+suit_ratio_Coin);
        SaveGameManager.CurrentMissionTotalCoins += coinCount;
        OnIncrementCoinCount(coinCount);
        // The coin display shows saved coins plus the pending tally, so the counter climbs during
        // the run before anything is committed.
        GUIPiece.Get<GUIPiece_GameCoinCount>().SetCoinCount(SaveGameManager.Coins + m_pendingCoinCount);
        Yodo1DataAnalytics.TalkingDataOnReward(
            m_pendingCoinCount, 
            "INGAME_COIN_REWARD", 
            Yodo1DataAnalytics.CurrencyType.COIN);
    }

    /// <summary>
    /// Adds a number of tokens to the pending tally.
    /// </summary>
    /// <param name="tokenCount">Token count.</param>

    public void AddTokens(int tokenCount)
    {
        // Tokens are scaled by the coin doubler multiplier before they are added to the pending
        // tally. CurrentMissionTotalTokens is then set to the whole pending tally, where AddCoins
        // adds only the raw coin count.
        m_pendingTokenCount += tokenCount * Item_CoinDoubler.CoinMultiplier;
        SaveGameManager.CurrentMissionTotalTokens = m_pendingTokenCount;
        GUIPiece.Get<GUIPiece_GameCoinCount>().SetTokenCount(SaveGameManager.Tokens + m_pendingTokenCount);
        Yodo1DataAnalytics.TalkingDataOnReward(
            m_pendingTokenCount,
            "INGAME_TOKEN_REWARD",
            Yodo1DataAnalytics.CurrencyType.TOKEN);
        Yodo1DataAnalytics.TalkingDataOnReward(
            m_pendingTokenCount,
            "GAME_REWARD",
            Yodo1DataAnalytics.CurrencyType.TOKEN);
    }

    #endregion

    #region Event handling

    void OnSecondChanceUsed(Item_Booster secondChanceBooster)
    {
        AnalyticsManager.SendEvent("booster_use",
            "name", secondChanceBooster.name,
            "mode", "second_chance");

        secondChanceBooster.Use();
        m_hasUsedSecondChance = true;

        GUIPiece.Get<GUIPiece_GameBooster>().ShowIfNeeded();
    }
    public void OnAnroidChanceUsed(Item_Booster  secondChanceBooster) 
    {
        AnalyticsManager.SendEvent("booster_use",
            "name", secondChanceBooster.name,
            "mode", "second_chance");

        secondChanceBooster.FreeUse();

        GUIPiece.Get<GUIPiece_GameBooster>().Show(string.Empty);
    }
    public void OnTokenChanceUsed(Item_Booster secondChanceBooster)
    {
        AnalyticsManager.SendEvent("booster_use",
            "name", secondChanceBooster.name,
            "mode", "second_chance");
        Yodo1SDKManager.EventWithJson("RELIVE_COUNT", GetSecondchanceCost().ToString());
        // The cost is computed from the current count before the increment, so the first revive
        // removes 10 tokens.
        SaveGameManager.RemoveTokens(GetSecondchanceCost());
        GUIPiece.Get<GUIPiece_GameCoinCount>().SetTokenCount(SaveGameManager.Tokens + m_pendingTokenCount);
        secondChanceBooster.FreeUse();
        // This reads the count before it is incremented below, so the second-chance flag only
        // becomes true on the fourth or a later revive. The first three leave it false.
        m_hasUsedSecondChance = secondChanceCount >= 3 ? true : false;
        GUIPiece.Get<GUIPiece_GameBooster>().Show(string.Empty);
        // The increment must follow the cost lookup and the token removal above, or the next tier
        // would be charged early.
        secondChanceCount++;
        Yodo1SDKManager.EventWithSwitchScreenAndType( "RELIVE_COUNT" + secondChanceCount.ToString(), Yodo1SDKManager.EventKind.NONE, string.Empty);
    }
    void OnPlayerMounted(Player oldPlayer, Player newPlayer, Actor sourceActor, bool wasDamageDone)
    {
        GUIPiece.Get<GUIPiece_GameBooster>().ShowIfNeeded();
    }

    public void OnDeadScreenFinished()
    {
        if (PlayerKilled != null)
        {
            PlayerKilled();
        }

        OnPlayerKilled();
    }

    #endregion

    #region Scores

    /// <summary>
    /// Populates game over screen and uploads score information to the leaderboard.
    /// </summary>

    protected void ShowGameOver(int score)
    {
        #region Make sure the player has a nickname set

        if (string.IsNullOrEmpty(OnlineManager.Instance.PlayerName))
            GameManager.Instance.SetNickName(null);

        #endregion

        #region Calculate score extra data

        string scoreExtraData = SaveGameManager.GenerateScoreExtraData(
            score,
            m_currentDistance, 
            m_currentTime, 
            m_recentCoinsGained,
            m_screenshotIds.Count, 
            m_hasUsedSecondChance,
            this.m_currentStartingMountIndex,
            Singleton<StuntManager>.Instance.MaxCombo,
            Singleton<RankManager>.Instance.CurrentDifficulty);
        #endregion

        #region Upload score to the leaderboard system

        var entry = SaveGameManager.GenerateLeaderboardEntry(
            SaveGameManager.LocalPlayerAvatar.iconName,
            SaveGameManager.LocalPlayerName,
            score, 
            Singleton<RankManager>.Instance.CurrentDifficulty, 
            scoreExtraData);

        #endregion

        // The local best is raised before the screen opens, so the friends-board targets of the
        // next run use this score even before the leaderboard returns it.
        if (LeaderboardUtils.IsScoreBetter(Sorting, score, m_personalBestScore))
            m_personalBestScore = score;

        var gameOverScreen = GUIScreen.Get<GUIScreen_GameOver>();
        GUIScreenManager.SetScreens(gameOverScreen);
        gameOverScreen.Setup(score, m_currentDistance,  m_recentCoinsGained, MissionId, entry, badScoreThreshold);
    }

    protected void ShowGameOverFail(string reason)
    {
        var gameOverScreen = GUIScreen.Get<GUIScreen_GameOver>();
        GUIScreenManager.SetScreens(gameOverScreen);
        gameOverScreen.SetupFail(reason);
    }
    #endregion

    #region Target scores

    /// <summary>
    /// Generates a list of scores the player can try to earn in order to beat their current score.
    /// </summary>

    List<TargetScore> GenerateTargetScores(ILeaderboard friendsLeaderboard, ILeaderboardEntry personalBest)
    {
        List<TargetScore> txts = new List<TargetScore>();

         #region User score target

        // Target scores are built only for descending leaderboards. Any other sorting gets an
        // empty list.
        if (Sorting != LeaderboardSorting.Descending) return txts;
        
        #endregion

        if (personalBest != null)
        {
            if (LeaderboardUtils.IsScoreBetter(Sorting, personalBest.Score, m_personalBestScore))
                m_personalBestScore = personalBest.Score;
        }

        if (friendsLeaderboard != null)
        {
            // At most 20 friend entries are scanned, even when the board holds more.
            for(int i = 0; i < friendsLeaderboard.EntryCount && i < MaxFriendsInSummaryBoard; ++i)
            {
                OnlineLeaderboardEntry entry = (OnlineLeaderboardEntry)friendsLeaderboard.GetEntry(i);

                #region Target to surpass your own score

                // The player's own entry is skipped, and friends appear only when their score
                // beats the personal best.
                if (entry.PlayerId != OnlineManager.Instance.LastPlayerId &&
                    LeaderboardUtils.IsScoreBetter(Sorting, entry.Score, m_personalBestScore))
                {
                    txts.Add
                    (
                        new TargetScore
                        {
                            Source = TargetScoreSource.Friend,
                            Score = entry.Score,
                            DisplayName = entry.PlayerName,
                            PlayerId = entry.PlayerId,
                            IconName = entry.IconName,
                            RewardStars = 0
                        }
                    );
                }

                #endregion
            }
        }

        #region Personal best

        // A personal best of 0 is treated as no score yet and adds no target.
        if (m_personalBestScore != 0)
        {
            txts.Add
            (
                new TargetScore
                {
                    Source = TargetScoreSource.Friend,
                    Score = m_personalBestScore,
                    DisplayName = GUIUtils.GetTermTranslation(PersonalBestText),
                    PlayerId = string.Empty,
                    IconName = personalBest != null ? personalBest.IconName : DefaultIconName,
                    RewardStars = 0
                }
            );
        }

        #endregion

        #region Mission medals

        foreach (MissionMedal msm in medals)
        {
            // Only incomplete medals above the personal best become targets.
            if (!msm.IsComplete && LeaderboardUtils.IsScoreBetter(Sorting, msm.score, m_personalBestScore))
            {
                txts.Add
                (
                    new TargetScore
                    {
                        Source = TargetScoreSource.Medal,
                        Score = msm.score,
                        DisplayName = GUIUtils.GetTermTranslation(msm.Description),
                        PlayerId = string.Empty,
                        IconName = msm.iconName,
                        RewardStars = msm.rewardStars,
                        Reward = msm.reward
                    }
                );
            }
        }

        #endregion

        // The list is sorted in ascending order for descending boards, so the nearest target comes
        // first.
        txts.Sort(
            delegate(TargetScore s1, TargetScore s2)
            {
                return (Sorting == LeaderboardSorting.Descending) ?
                s1.Score.CompareTo(s2.Score) : s2.Score.CompareTo(s1.Score);
            });

        return txts;
    }

    #endregion

    #region Game logic

    protected void PrepareToRestartMission()
    {
        m_stateMachine.SetState(MissionState.None, false);
    }

    #endregion
    #region GetRatio

    /// <summary>
    ///calculate score ratio
    /// </summary>
    private float CalculateScoreRatio()
    {
        // Each equipped item's buff and the video score buffer add their excess over 1. A negative
        // total is clamped back to a ratio of exactly 1, so the ratio never drops below 1. For
        // example, buffs of 1.2 and 1.1 with a video buffer of 1 give 0.3 + 1 = 1.3.
        float ratio=0;
        foreach (var p in ItemManager.Instance.itemSets)
        {
            if (p.EquippedItem && p.name != "avatar")
            {
                // Items without value data add nothing to the ratio instead of throwing.
                if (p.EquippedItem.valueData == null) continue;
                ratio += p.EquippedItem.valueData.Buff-1;
            }
        }
        ratio += GUIPiece.Get<GUIPiece_Yodo1Video>().GetScoreBuffer()-1;
        if(ratio>=0)
        {
            ratio += 1;
        }
        else
        {
          ratio = 1;
        }
        return ratio;
    }
    /// <summary>
    ///calculate coin ratio
    /// </summary>
    private int CalculateCoinsRatio()
    {
        SuitManager.SuitType suittype=SuitManager.instance.GetPackageSuit();
        // This writes to the static Instance rather than to this object, so the champion flag
        // always describes whichever mission is current.
        Instance.isChampion = false;
        foreach (var p in ItemManager.Instance.itemSets)
        {
            if (p.EquippedItem != null && p.EquippedItem.name.Equals("Item_Equipment_Snowboard_ChampionsCup"))
            {
                Instance.isChampion = true;
                break;
            }
        }
        // The coin bonus is 1 when the fresh suit package is owned or the champions cup snowboard
        // is equipped, and 0 otherwise. It feeds the multiplier in AddCoins, so one of these gives
        // triple coins when no video buffer is active.
        int ratio = suittype == SuitManager.SuitType.FreshSuit || Instance.isChampion ? 1 : 0;
        return ratio;
    }

    #endregion

    /// <summary>
    /// Show RewardVideo
    /// </summary>
    public void ShowAd()
    {
    }
    void StartMission()
    {
        // Without a loaded location the start is deferred by setting the auto-start flag, to be
        // picked up once loading completes.
        if (!Location.Instance)
        {
            m_startAutomatically = true;
            return;
        }

        #region Start restarter (to uncover restart screen)

        // If none of the title, load, hub or game over screens is open, the game is mid-run. The
        // title load screen is shown and the start is deferred, so the restart screen takes over
        // first.
        if (!GUIScreen.Get<GUIScreen_TitleLoad>().IsOpen &&
            !GUIScreen.Get<GUIScreen_Title>().IsOpen &&
            !GUIScreen.Get<GUIScreen_Hub>().IsOpen &&
            !GUIScreen.Get<GUIScreen_GameOver>().IsOpen)
        {
            m_startAutomatically = true;
            GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
            return;
        }

        #endregion
        // The revive counter resets at the start of every StartMission call, so revive costs start
        // again at the first tier each run.
        secondChanceCount =0;
        // The flag is cleared here and only set again in the Stopped case, so a plain start from
        // None never auto-restarts.
        m_startAutomatically = false;

        switch (m_stateMachine.State)
        {
            // Calling Begin while the mission is still Stopped routes through the restart screen
            // instead of starting a second run.
            case MissionState.Stopped:
                {
                    m_startAutomatically = true;
                    GUIScreenManager.SetScreen<GUIScreen_GameRestart>();
                    break;
                }

            case MissionState.None:
                {
                    Yodo1SDKManager.EventWithJson(  IsMultiplayer ? "PVP" : "GAME_COUNT" , "begin");
                    // These subscriptions are made only on the None-to-Running path and removed in
                    // StopMission. Adding them anywhere else would double-count coins on restarts.
                    Collectable_Coin.Collected += OnCoinCollected;
                    Collectable_Token.Collected += OnTokenCollected;
                    Player.Mounted += OnPlayerMounted;
                    m_screenshotIds.Clear();
                    SoundManager.Instance.PlaySound(startSound, SoundGroup.UI);
                    ItemManager.Instance.MarkEquippedItemsUsed();

                    #region Football snowboard
                    // This assumes the equipment set always has an equipped item with value data.
                    // A missing one throws here, before the state becomes Running.
                    this.m_equipedFootball = ItemManager.Instance.GetItemSet("equipment").EquippedItem.valueData.Name.Equals("Item_Equipment_Snowboard_Football");
                    #endregion
                    // The handler is detached from any previous group before re-subscribing, so
                    // the friends callback fires only once per load.
                    UnlinkLeaderboardGroup();

                    m_leaderboardGroup = Singleton<LeaderboardManager>.Instance.GetLeaderboardGroup(MissionId);
                    if (m_leaderboardGroup != null)
                    {
                        m_personalBestScore = m_leaderboardGroup.PersonalBestScore;
                        m_leaderboardGroup.FriendsLeaderboardLoaded += OnFriendsLeaderboardLoaded;
                        m_leaderboardGroup.LoadLeaderboard(LeaderboardScope.Friends);     
                    }
                    
                    m_currentDistance = 0;
                    m_currentTime = 0.0f;
                    m_recentCoinsGained = 0;
                    m_recentTokensGained = 0;
                    GUIPiece.Get<GUIPiece_GameProp>().ReSetTargetUesd();
                    GUIScreenManager.SetScreen<GUIScreen_GameLoad>();

                    CommentManager.Instance.SyncComments();
                    CommentManager.Instance.LoadComments(comments);

                    if(this.ShowBestDistanceSign && Location.Instance.spawnSettings.bestDistanceSign)
                    {
                        int bestDistance = SaveGameManager.GetBestDistance(MissionId);
                        
                        // Only spawn sign if we have more than one metre traveled
                        if (bestDistance > 0)
                            SpawnManager.GetInstance(SpawnLayer.Game).QueueSpawn(Location.Instance.spawnSettings.bestDistanceSign, SpawnManager.SpawnFlags.None, bestDistance);
                    }

                    m_startingBooster = null;
                    m_hasUsedSecondChance = false;
                    m_hasUsedAdvertRevice = false;
                    GUIScreen.Get<GUIScreen_GameDead>().UseResurge = false;
                    MainCamera.Instance.SnapFlipHorizontal(MirrorMode);
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    HasBeenUsed = true;

                    // The state must be Running before OnStartMission and MissionStarted run, so
                    // subclasses and listeners see IsRunning as true.
                    m_stateMachine.SetState(MissionState.Running, false);
                    OnStartMission();

                    if (MissionStarted != null)
                    {
                        MissionStarted(this);
                    }

                    GUIPiece.Get<GUIPiece_Yodo1Video>().SetBoosterBuffer();

                    //try map ,subtract count
                    UpdatetryMapCount();
                    break;
                }
        }
        // These values are recomputed on every StartMission call, including the deferred and
        // restart branches, so the ratios reflect the equipment at the time of the last call.
        IsRewardVideo = true;
        _ratio_Score = CalculateScoreRatio();
        suit_ratio_Coin = CalculateCoinsRatio();
    }

    void StopMission(StopMissionResult result)
    {
        // The end event, the run count increment and the unsubscriptions happen even when the
        // mission is not Running. Calling Stop twice therefore counts two runs.
        Yodo1SDKManager.EventWithJson( IsMultiplayer ? "PVP" : "GAME_COUNT" , "end");
        OverallRunCount++;
        Collectable_Coin.Collected -= OnCoinCollected;
        Collectable_Token.Collected -= OnTokenCollected;
        Player.Mounted -= OnPlayerMounted;

        switch (m_stateMachine.State)
        {
            case MissionState.Running:
                {
                    UnlinkLeaderboardGroup();

                    if (finishStings.Length > 0)
                    {
                        SoundManager.Instance.PlaySting(finishStings[UnityEngine.Random.Range(0, finishStings.Length)], false);
                    }

                    SoundManager.Instance.StopAllSFX();
                    // Pending coins and tokens are committed before OnStopMission, so the game
                    // over screen can show m_recentCoinsGained and the analytics event sees the
                    // final total.
                    CommitCoinsAndTokens();
                    CommentManager.Instance.UnloadComments(comments);
                    
                    SaveGameManager.UpdateBestDistance(MissionId, m_currentDistance);

                    CancelInvoke("SpawnPlayer");
                    StopCoroutine("SpawnPlayer");

                    GUIPiece.Get<GUIPiece_GameNotification>().ClearTargetScores();
                    // The state is set to Stopped before the Stopped event and OnStopMission, so a
                    // restart requested from those handlers takes the Stopped branch.
                    m_stateMachine.SetState(MissionState.Stopped, false);

                    if (Stopped != null)
                    {
                        Stopped();
                    }

                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    OnStopMission(result);

                    return;
                }

            case MissionState.Stopped:
                {
                    // A restart while already Stopped just reopens the restart screen with
                    // auto-start set. Abort and Finish do nothing in this state.
                    if (result == StopMissionResult.Restart)
                    {
                        m_startAutomatically = true;
                        GUIScreenManager.SetScreen<GUIScreen_GameRestart>();
                    }

                    return;
                }
        }
    }

    private void OnFriendsLeaderboardLoaded(OnlineLeaderboard leaderboard, ILeaderboardEntry personalBest, OnlineClient.Result result)
    {
        var targetScores = GenerateTargetScores(leaderboard, personalBest);
        GUIPiece.Get<GUIPiece_GameNotification>().SetTargetScores(targetScores);
    }

    private void UnlinkLeaderboardGroup()
    {
        if (m_leaderboardGroup != null)
        {
            m_leaderboardGroup.FriendsLeaderboardLoaded -= OnFriendsLeaderboardLoaded;
        }
    }

    #region Equipment and player management

    public ItemSet GetCurrentEquipmentSet()
    {
        return ItemManager.Instance.GetItemSet("equipment");
    }

    public Item_Equipment GetCurrentEquipment()
    {
        ItemSet equipmentSet = GetCurrentEquipmentSet();

        if (equipmentSet != null)
        {
            return equipmentSet.EquippedItem as Item_Equipment;
        }

        return null;
    }

    public Player GetDefaultPlayerPrefab()
    {
        if (m_defaultPlayerReference && m_defaultPlayerReference.playerPrefab)
        {
            return m_defaultPlayerReference.playerPrefab;
        }

        return null;
    }

    public Attachment GetPlayerAttachment()
    {
        if (m_defaultPlayerReference && m_defaultPlayerReference.playerPrefab)
        {
            return m_defaultPlayerReference.playerAttachment;
        }

        return null;
    }

    void LoadDefaultPlayerReference()
    {
        Item_Equipment equipment = GetCurrentEquipment();

        if (equipment != null && !string.IsNullOrEmpty(equipment.playerReferenceName))
        {
            if (!m_defaultPlayerReference || m_defaultPlayerReference.name != equipment.playerReferenceName)
            {
                UnloadDefaultPlayerReference();
                m_defaultPlayerReference = AssetManager.LoadAsset<PlayerReference>("Players/" + equipment.playerReferenceName, true);
            }
        }
    }

    void UnloadDefaultPlayerReference()
    {
        if (m_defaultPlayerReference)
        {
            AssetManager.UnloadAsset(m_defaultPlayerReference);
        }
    }

    #endregion

    #region Starting mounts

    /// <summary>
    /// Selects a starting mount for this mission by index.
    /// </summary>
    /// <param name="index">Index.</param>

    public void SelectStartingMount(int index)
    {
        // The index is clamped into range. With an empty mount list the clamp gives -1 and the
        // indexer throws.
        index = Mathf.Clamp(index, 0, startingMounts.Count - 1);
        string value = startingMounts[index].name;

        PlayerPrefs.SetString(SelectedStartingMountKey, value);

        if (Instance.name == name)
        {
            Instance.LoadCurrentStartingMount();
        }
    }

    /// <summary>
    /// Selects the next starting mount for this mission.
    /// </summary>

    public void SelectNextStartingMount()
    {
        int count = startingMounts.Count;

        if (count <= 1)
            return;

        int currentIndex = GetSelectedStartingMountIndex();
        int nextIndex = (currentIndex + 1) % count;

       // This walks at most one full lap starting after the current mount, and picks the first
       // finalised one. If none is finalised, the selection stays the same.
       for (int i = 0; i < startingMounts.Count; i++)
       {
           if (startingMounts[nextIndex].IsFinalised)
           {
                SelectStartingMount(nextIndex);

                break;
           }
            nextIndex = (nextIndex + 1) % count;
       }


    }
    public bool SelectNexUnlocktStartingMount()
    {
        // The search runs from after the current mount to the end, then wraps to 0. It returns
        // true only when a different complete and finalised mount is selected.
        int nextIndex = GetSelectedStartingMountIndex() + 1;
        if (nextIndex >= startingMounts.Count)
        {
            nextIndex = 0;
        }
        nextIndex = SelectNexUnlocktStartingMount(nextIndex);  
        if (nextIndex == -1)
        {
            nextIndex = SelectNexUnlocktStartingMount(0);
        }
        if (nextIndex != -1 && nextIndex != GetSelectedStartingMountIndex())
        {
            SelectStartingMount(nextIndex);
            return true;
        }
        return false;
    }
    private int SelectNexUnlocktStartingMount(int index)
    {
        for (int i = index; i < startingMounts.Count; i++)
        {
            if (this.startingMounts[i].IsComplete && this.startingMounts[i].IsFinalised)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Selects a starting mount for this mission.
    /// </summary>
    /// <param name="startingMount">Starting mount.</param>

    public void SelectStartingMount(MissionStartingMount startingMount)
    {
        PlayerPrefs.SetString(SelectedStartingMountKey, startingMount.name);

        if (Instance.name == name)
        {
            Instance.LoadCurrentStartingMount();
        }
    }

    /// <summary>
    /// Gets the index of the currently selected starting mount.
    /// </summary>

    public int GetSelectedStartingMountIndex()
    {
        string id = PlayerPrefs.GetString(SelectedStartingMountKey);
        // An unknown or unset saved name makes FindIndex return -1, which is clamped to 0 so the
        // first mount is the default.
        return Mathf.Max(0, startingMounts.FindIndex(delegate(MissionStartingMount m) { return m.name == id; }));
    }

    /// <summary>
    /// Get the currently selected starting mount.
    /// </summary>

    public StartingMount GetCurrentStartingMount()
    {
        return m_currentStartingMount;
    }

    /// <summary>
    /// Get the mission config for the currently selected starting mount.
    /// </summary>

    public MissionStartingMount GetCurrentStartingMountConfig()
    {
        // While a mount is loaded, the index captured at load time is used, not the saved
        // preference, which may have changed since.
        if (m_currentStartingMount)
        {
            return startingMounts[m_currentStartingMountIndex];
        }

        return startingMounts[GetSelectedStartingMountIndex()];
    }

    /// <summary>
    /// Loads the currently selected starting mount.
    /// </summary>
    
    void LoadCurrentStartingMount()
    {
        #region Unload starting mount

        UnloadCurrentStartingMount();
	    
        #endregion
	    
        #region Load starting mount

        int index = GetSelectedStartingMountIndex();

        // With an empty mount list the index is 0, which fails this check and leaves no mount
        // loaded.
        if (index < startingMounts.Count)
        {
            string name = startingMounts[index].startingMountName;
            m_currentStartingMount = AssetManager.LoadAsset<StartingMount>("StartingMounts/" + name, true);
            m_currentStartingMountIndex = index;
        }

        #endregion
    }

    /// <summary>
    /// Unloads the currently selected starting mount.
    /// </summary>
    
    void UnloadCurrentStartingMount()
    {
        if (m_currentStartingMount)
        {
            AssetManager.UnloadAsset(m_currentStartingMount);
            m_currentStartingMount = null;
        }

        if (m_currentStartingMountNPC)
        {
            Pool.Despawn(m_currentStartingMountNPC);
            m_currentStartingMountNPC = null;
        }
    }

    #endregion

    #region Music tracks

    /// <summary>
    /// Selects the next music track.
    /// </summary>
    
    public void SelectNextMusicTrack()
    {
        // This throws DivideByZeroException when there are no music tracks.
        int nextIndex = (GetSelectedMusicTrackIndex() + 1) % musicTracks.Count;
        SelectMusicTrack(nextIndex);
    }

    /// <summary>
    /// Selects the previous music track.
    /// </summary>
    
    public void SelectPreviousMusicTrack()
    {
        int prevIndex = GetSelectedMusicTrackIndex() - 1;
        
        if (prevIndex < 0)
            prevIndex = (musicTracks.Count - 1);
        
        SelectMusicTrack(prevIndex);
    }

    /// <summary>
    /// Selects a music track for this mission by index.
    /// </summary>
    /// <param name="index">Index.</param>
    
    public void SelectMusicTrack(int index)
    {
        if (index < musicTracks.Count)
        {
            PlayerPrefs.SetString(SelectedMusicTrackKey, musicTracks[index].name);

            // Only the mission that is currently active reloads its bundles. Selecting a track on
            // any other mission just stores the preference.
            if (Instance.name == name)
            {
                BundleManager.Instance.BeginReferenceScope(name);
                Instance.LoadMusicTrackBundles();
                BundleManager.Instance.EndReferenceScope(name);
            }
        }
    }

    /// <summary>
    /// Gets the index of the currently selected music track for this mission.
    /// </summary>
    /// <returns>The selected music track index.</returns>
    
    public int GetSelectedMusicTrackIndex()
    {
        string id = PlayerPrefs.GetString(SelectedMusicTrackKey);
        return Mathf.Max(0, musicTracks.FindIndex(delegate(MusicTrack m) { return m.name == id; }));
    }

    /// <summary>
    /// Get the selected music track for this mission.
    /// </summary>
    /// <returns>The selected music track, or null if none is selected.</returns>
    
    public MusicTrack GetSelectedMusicTrack()
    {
        int index = GetSelectedMusicTrackIndex();
        return (index < musicTracks.Count ? musicTracks[index] : null);
    }

    #endregion

    #region Coroutines

    IEnumerator SpawnPlayer()
    {
        Player playerPrefab = null;

        if (m_currentStartingMount)
        {
            float playerSpawnDelay = m_currentStartingMount.playerSpawnDelay;
            GameObject npc = m_currentStartingMount.npc;

            if (!npc && m_currentStartingMount.useDefaultPlayerNPC && m_defaultPlayerReference)
            {
                npc = m_defaultPlayerReference.npcPrefab;
            }

            if (npc)
            {
                // The NPC appears after its own delay, and its delay is subtracted so the player
                // still spawns at playerSpawnDelay from the start. For example, with a player
                // delay of 2 and an NPC delay of 0.5, the wait after the NPC is 1.5.
                yield return new WaitForSeconds(m_currentStartingMount.npcSpawnDelay);

                m_currentStartingMountNPC = Pool.Spawn(npc, Instance.StartPos + (Vector3)m_currentStartingMount.npcOffset, Quaternion.identity);
                playerSpawnDelay -= m_currentStartingMount.npcSpawnDelay;
            }

            yield return new WaitForSeconds(playerSpawnDelay);

            if (m_currentStartingMountNPC)
            {
                Pool.Despawn(m_currentStartingMountNPC);
                m_currentStartingMountNPC = null;
            }

            playerPrefab = m_currentStartingMount.playerPrefab;
        }

        if (!playerPrefab)
        {
            playerPrefab = GetDefaultPlayerPrefab();
        }

        Player player = PlayerManager.SpawnPlayer(playerPrefab, PlayerManager.PlayerType.Human_Local, Instance.StartPos, Quaternion.identity);

        if (m_currentStartingMount)
        {
            foreach (Attachment attachment in m_currentStartingMount.playerAttachments)
            {
                player.TryAttach(attachment);
            }
        }

        if (m_startingBooster != null)
        {
            m_startingBooster.Use();

            // Using the starting booster can replace the player, so the reference is re-read
            // before PlayerSpawned is raised.
            player = Player.Instance;
        }

        GUIPiece.Get<GUIPiece_GameBooster>().ShowIfNeeded();

        OnPlayerSpawned();

        if (PlayerSpawned != null)
        {
            PlayerSpawned(player);
        }
    }
    
    #endregion

    #region Coin and token gain

    void OnCoinCollected(Collectable_Coin coin)
    {
        AddCoins(coin.count);
        currntPendingCoinCountChanged = true; 
        if (coin.coinCount > 1)
        {
            GUIPiece.Get<GUIPiece_GameCoinCount>().ShowAddedCoinCount(coin.transform.position, coin.coinCount);
        }
    }

    void OnTokenCollected(Collectable_Token token)
    {
        AddTokens(token.count);
    }

    public void CommitCoinsAndTokens()
    {
        // Only positive tallies are committed, so zero or negative pending amounts are never
        // written and CoinsCommitted does not fire.
        if (m_pendingCoinCount > 0)
        {
            m_recentCoinsGained += m_pendingCoinCount;
            SaveGameManager.AddCoinsToCurrentDevice(m_pendingCoinCount);

            if (CoinsCommitted != null)
            {
                CoinsCommitted(m_pendingCoinCount);
            }

            m_pendingCoinCount = 0;
        }

        if (m_pendingTokenCount > 0)
        {
            m_recentTokensGained += m_pendingTokenCount;
            SaveGameManager.AddTokensToCurrentDevice(m_pendingTokenCount);

            m_pendingTokenCount = 0;
        }

        GUIPiece.Get<GUIPiece_GameCoinCount>().SetCoinCount(SaveGameManager.Coins);
        GUIPiece.Get<GUIPiece_GameCoinCount>().SetTokenCount(SaveGameManager.Tokens);
    }

    #endregion

    #region Monobehaviour functions

    void OnItemEquipped(Item item)
    {
        if (item is Item_Equipment)
        {
            LoadDefaultPlayerReference();
        }
    }

    public override void OnInstantiated()
    {
        base.OnInstantiated();

        // Instance must be set before the mirror and asset calls below, because setters such as
        // MirrorMode compare against it.
        Instance = this;
        MainCamera.Instance.SnapFlipHorizontal(MirrorMode);

		Singleton<CollectableManager>.Instance.Clear();
        Singleton<CollectableManager>.Instance.AddChainPrefabs(collectableChains);
        Singleton<CollectableManager>.Instance.AddChainPrefabs(collectableChainsTrickShots);

        if(EnablePowerups)
            Singleton<CollectableManager>.Instance.AddChainPrefabs(collectableChainsPowerups);

        GUIScreen.Get<GUIScreen_GameLoad>().GameLoaded += OnGameLoaded;
        GUIScreen.Get<GUIScreen_Game>().Opening += OnGameScreenOpening;
        GUIScreen.Get<GUIScreen_Game>().Closing += OnGameScreenClosing;
        GUIScreen.Get<GUIScreen_GamePause>().Opening += OnPauseScreenOpening;
        GUIScreen.Get<GUIScreen_GamePause>().Closing += OnPauseScreenClosing;
        GUIScreen.Get<GUIScreen_GamePhoto>().Opening += OnTrickShotScreenOpening;
        GUIScreen.Get<GUIScreen_GamePhoto>().Closing += OnTrickShotScreenClosing;
        GUIScreen.Get<GUIScreen_GameDead>().Opening += OnGameDeadScreenOpening;
        GUIScreen.Get<GUIScreen_GameDead>().SecondChanceUsed += OnSecondChanceUsed;
        GUIScreen.Get<GUIScreen_GameDead>().Finished += OnDeadScreenFinished;
        GUIScreen.Get<GUIScreen_GameRestart>().ReadyToRestart += OnReadyToRestart;

        TrickShotManager.PhotoTaken += OnPhotoTaken;

        ItemManager.ItemEquipped += OnItemEquipped;

        #region Asset management

        LoadAssets();

        #endregion

        #region Instantiate modifiers

        foreach (var modifier in modifiers)
        {
            TransformUtils.Instantiate(modifier, transform, true);
        }

        #endregion

        #region Load default player information

        LoadDefaultPlayerReference();
        LoadCurrentStartingMount();

        #endregion

        Location.Load(locationName);
        // The start position is the world origin raised by the location's spawn height offset.
        // Location.Load must run first so that Location.Instance exists.
        m_startPos = Vector3.zero;
        m_startPos.y += Location.Instance.spawnSettings.playerSpawnHeightOffset;

        m_stateMachine.SetState(MissionState.None, false);
    }

    void OnStateUpdated(MissionState state, float stateRealTime, float stateGameTime)
    {
        switch (state)
        {
            case MissionState.Running:
                {
                    if (Player.Instance)
                    {
                        // Distance is the floored x offset from the start, corrected by the
                        // accumulated origin shift so that shifting the origin does not reset it.
                        m_currentDistance = Mathf.FloorToInt(Player.Instance.transform.position.x - m_startPos.x - Location.Instance.AccumulatedOriginOffset.x);
                        m_currentTime += Time.deltaTime;
                        
                        // The avalanche check is skipped while the dead screen is open or the GUI
                        // is blocked, so death is not triggered twice.
                        if (Player.Instance.CanDieByAvalanche() && !GUIScreen.Get<GUIScreen_GameDead>().IsOpen && !GUIScreenManager.IsBlocked)
                        {
                            if (Threat.Instance && Threat.Instance.Contains(Player.Instance.transform.position))
                            {
                               Player mummifiedAvalancheVictim = Location.Instance.GetDeadPlayerPrefab();
                               
                               // Without a dead-player prefab the player is removed and no kill is
                               // reported on this path.
                               if (!mummifiedAvalancheVictim)
                               {
                                    PlayerManager.RemovePlayer(PlayerManager.PlayerType.Human_Local);
                               }
                               else
                               {
                                    Player.Instance.Dismount(false, false, false);

                                    PlayerManager.ReplacePlayer(Player.Instance, mummifiedAvalancheVictim, Player.Instance.transform.position, Player.Instance.transform.rotation, Player.Instance.Actor.Velocity, FlamePowerup.Level.None);

                                    #region Second chance items

                                    if (AllowSecondChanceItem )
                                    {
                                        Singleton<StuntManager>.Instance.BreakCombo();

                                        //fix bug - The guide system caused the death  of the player, but no second chance
                                        if (TrickShotManager.Instance.CurrentState != TrickShotManager.State.Idle && TrickShotManager.Instance.CurrentState != TrickShotManager.State.Exiting)
                                            
                                        {
                                            
                                        }
                                        else
                                        {
                                            // While a trick shot is active, neither the dead
                                            // screen nor the kill runs. When resurge is already
                                            // used, the kill runs directly.
                                            if (!GUIScreen.Get<GUIScreen_GameDead>().UseResurge)
                                            {
                                                GUIScreenManager.PushScreen(GUIScreen.Get<GUIScreen_GameDead>());
                                            }
                                            else
                                            {
                                                OnDeadScreenFinished();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        #endregion

                                        OnDeadScreenFinished();
                                    }
                               }
                            }
                        }   
                    }

                    OnUpdateMission();
                    
                    break;
                }
        }
    }

    protected virtual void Awake()
    {
        m_stateMachine.StateUpdated += OnStateUpdated;
    }

    protected virtual void OnDestroy()
    {
        GUIScreen.Get<GUIScreen_GameLoad>().GameLoaded -= OnGameLoaded;
        GUIScreen.Get<GUIScreen_Game>().Opening -= OnGameScreenOpening;
        GUIScreen.Get<GUIScreen_Game>().Closing -= OnGameScreenClosing;
        GUIScreen.Get<GUIScreen_GamePause>().Opening -= OnPauseScreenOpening;
        GUIScreen.Get<GUIScreen_GamePause>().Closing -= OnPauseScreenClosing;
        GUIScreen.Get<GUIScreen_GamePhoto>().Opening -= OnTrickShotScreenOpening;
        GUIScreen.Get<GUIScreen_GamePhoto>().Closing -= OnTrickShotScreenClosing;
        GUIScreen.Get<GUIScreen_GameDead>().SecondChanceUsed -= OnSecondChanceUsed;
        GUIScreen.Get<GUIScreen_GameDead>().Finished -= OnDeadScreenFinished;
        GUIScreen.Get<GUIScreen_GameRestart>().ReadyToRestart -= OnReadyToRestart;

        TrickShotManager.PhotoTaken -= OnPhotoTaken;

        ItemManager.ItemEquipped -= OnItemEquipped;

        UnloadAssets();
        UnloadDefaultPlayerReference();
        UnloadCurrentStartingMount();
        UnlinkLeaderboardGroup();
    }

    void Update()
    {
        m_stateMachine.UpdateState();

        // The music-loaded event is raised once per load, and only after the launcher has
        // finished.
        if (GUIScreen_Launcher.LauncherDone && m_isLoadingMusicTrack)
        {
            bool bundlesReady = BundleManager.Instance.IsLoaded(m_musicTrackBundles);

            if (bundlesReady)
            {
                m_isLoadingMusicTrack = false;

                if (MusicTrackLoaded != null)
                {
                    MusicTrackLoaded();
                }
            }
        }
    }
    #endregion

    #region Revives
    public void OnAdvertReviceUsed(Item_Booster AdvertReviceBooster)
    {
        AdvertReviceBooster.FreeUse();
        // Like the token revive, the ad revive is only marked as used once three revives have
        // already happened, and it shares the same counter.
        m_hasUsedAdvertRevice = secondChanceCount >= 3 ? true : false;
        GUIPiece.Get<GUIPiece_GameBooster>().Show(string.Empty);
        secondChanceCount++;
    }
    public int GetSecondchanceCost() 
    {
        // The revive token cost rises with each revive in the run: 10, 30, 80, then 150 for the
        // fourth and every later one. Any count outside 0 to 3 falls through to 150.
        int cost=150;
        switch(secondChanceCount)
        {
            case 0:
                cost= 10;
                break;
            case 1:
                cost= 30;
                break;
            case 2:
                cost= 80;
                break;
            case 3:
                cost= 150;
                break;
        }
        return cost;
    }
    #endregion

    [System.Diagnostics.Conditional("LOCAL_DEBUG")]
    static void LocalLog(string format, params object[] args)
    {
    }

    /// <summary>
    /// Whether this mission is multiplayer/pvp mode.
    /// </summary>
    public abstract bool IsMultiplayer { get; }

    /// <summary>
    /// Whether this mission spawns power ups.
    /// </summary>
    public abstract bool EnablePowerups { get; }

    /// <summary>
    /// Reset part of save data.
    /// </summary>
    public void ResetPartSaveGameValue()
    {
        SaveGameManager.CurrentMissionTotalCoins = 0;
        SaveGameManager.CurrentMissionTotalTokens = 0;
    }

    /// <summary>
    /// Get count of the mission.
    /// </summary>
    public int Count
    {
        get { return SaveGameManager.GetItem(name).Count; }
    }

    private enum MissionState
    {
        None,
        Running,
        Stopped
    }

    protected enum StopMissionResult
    {
        Abort,
        Restart,
        Finish
    }
}
