/*
 * Runs the post-run rank screen. On opening it shows the current rank and stars, then
 * AnimateCompletedObjectives takes every unfinalised objective from ChallengeManager in pages of
 * up to maxObjectives. For each objective it either flies a star into the rank's star row, ranking
 * up when the row fills, or passes a reward to the gift piece. It may then present a pushed new
 * map before ShowNextObjectives reveals the upcoming objectives, which SetupNextObjectives builds
 * and sizes. Coroutines wait on flags that button and gift-event handlers set, and spawned effects
 * are tracked in two lists so OnClosing and OnDisable can despawn them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIScreen_Rank : GUIScreen
{
    public static int PreviewChallengeCount = 3;
    /// <summary>
    /// Camera framing that UpdateCameraTarget eases toward while this screen drives the camera.
    /// </summary>
    public CameraTargetSettings cameraTargetSettings;
	[Header("Main Window")]
    public GUITransition mainWindowTransition;
    public UIWidget rankWidget;
    public UILabel rankNumberLabel;
    public UILabel rankNameLabel;
    public Color rankNameNormalColour = Color.white;
    public Color rankNameHighlightColour = Color.yellow;
    public GUIElementList currentStarsList;
	
    [Header("Objectives")]
    public GUITransition objectivesWindowTransition;
    public UIWidget objectivesWindow;
    public GUIElementList objectiveList;
    public GameObject moreObjectivesHintObject;
    /// <summary>
    /// Page size for completed objectives. For example, 11 unfinalised objectives with a value of 8
    /// are shown as a page of 8 and then a page of 3.
    /// </summary>
    public int maxObjectives = 8;
    /// <summary>
    /// The objectives window height is this base plus objectivesWindowItemSize per list element.
    /// For example, 3 elements give 226 + 172 * 3 = 742.
    /// </summary>
    public int objectivesWindowBaseHeight = 226;
    public int objectivesWindowItemSize = 172;
    [Header("More objectives hint")]
    public int minObjectivesForMoreHints = 1;
    /// <summary>
    /// Vertical gap added after the list's accumulated size when placing the hint object.
    /// </summary>
    public int moreObjectivesHintListOffset = 45;
	
    [Header("More objectives hint - Equip items")]
    public GameObject equipItemsObject;	
    /// <summary>
    /// Added to the objectives window height only when the equip-items hint is the one shown.
    /// </summary>
    public int equipItemsWindowIncrease = 300;
	
    [Header("More objectives hint - Switch direction")]
    public GameObject switchDirectionObject;	
    public UILabel switchDirectionDescriptionLabel;
    public string switchDirectionDescriptionTerm = "CHALLENGES_SWITCH_DIRECTIONS";
    public UISprite currentDirectionSprite;
    public UISprite switchedDirectionSprite;
    public UILabel switchedDirectionLabel;
    public PrefabReference switchDirectionStarRef;
    public GUIButton switchDirectionButton;
    public string normalDirectionTerm = "DIRECTION_NORMAL";
    public string mirrorDirectionTerm = "DIRECTION_MIRROR";
    /// <summary>
    /// Added to the window height only when the switch-direction suggestion is shown.
    /// </summary>
    public int switchDirectionWindowIncrease = 548;

    [Header("All objectives complete")]
    public GameObject allChallengesCompleteObject;
    public Sound allChallengesCompleteSound;
    /// <summary>
    /// Replaces the computed window height entirely once every star has been collected.
    /// </summary>
    public int allChallengsCompleteWindowHeight = 680;
    
    [Header("Sounds & Effects")]
    public Sound addStarMoveSound;
    public GameObject addStarPreDetachEffect;
    public GameObject addStarDetachEffect;
    public GameObject addStarHoverEffect;
    public GameObject addStarSpinEffect;
    public GameObject addStarBeginLandEffect;
    public GameObject addStarLandEffect;
    public GameObject rankUpStarLandEffect;
    public Sound changeRankSound;
    public Sound changeRankCheerSound;
    public GameObject changeRankEffect;
    public Sound rewardMoveSound;
    public GameObject giftSwapEffect;
    public Sound showNextObjectivesWindowSound;
    /// <summary>
    /// One of these sounds plays per reveal step in ShowNextObjectives. The index is clamped to the
    /// last entry, so reveals beyond the array length repeat the final sound.
    /// </summary>
    public Sound[] showNextObjectiveSounds;

    [Header("Other")]
    public GUITransition buttonShowTransition;
    public GUIButton homeButton;
    public GUITransition homeButtonTransition;
    public GUIButton restartButton;
    public GUITransition restartButtonTransition;

    [Header("UnLockItem")]
    public GUITransition unLockTransition;
    public GameObject unlockItemObject;
    public UITable unlockTable;
    public UIWidget unlockWidget;
    public GUIButton shopButton;
    public GUIButton continueButton;
    public GUITransition continueButtonTransition;
    public GameObject moreChallengeObj;
    public UILabel moreChallengeLabel;

    public GUIButton buyMapButton;
    public GUIButton videoButton;
    
	/// <summary>
	/// Set by OnButtonClick when continue is pressed. The pushed-map wait loop in
	/// AnimateCompletedObjectives polls it, and the loop clears it before waiting.
	/// </summary>
	bool m_continueButtonHasBeenPressed;

    public GUITransition PushTransition;
    public UISprite pushIcon;
    public UILabel pushLabel;

    public GUITransition  buttonTransition;
    public GUITransition titleTransition;
    public UILabel titleLabel;
    /// <summary>
    /// Either the pushed map found from the previous star total or the default locked mission. The
    /// buy-map button selects it on the missions screen.
    /// </summary>
    Mission pushMissin;

    /// <summary>
    /// World-space X margin past the camera edges beyond which OnUpdate removes the local player.
    /// </summary>
    public float cullPlayerOffScreenThreshold = 10.0f;
    /// <summary>
    /// Cleared whenever BeforeTotalCurrentStars is given a different value.
    /// </summary>
    private static bool hasShowUnLockTransition = false;


    /// <summary>
    /// Snapshot of the star total taken before objectives are finalised. The pushed-map lookup
    /// compares against it after the new stars are counted.
    /// </summary>
    static int before_totalCurrentStars = 0;
    public static int BeforeTotalCurrentStars
    {
        set {
            // Only a real change clears the unlock flag. Reassigning the same total leaves it as
            // it was.
            if (before_totalCurrentStars != value)
            {
                hasShowUnLockTransition = false;
            }
            before_totalCurrentStars = value;
        }
        get { return before_totalCurrentStars; }
    }
    

    public override bool ShouldLookAtUICamera
    {
        get { return true; }
    }

    /// <summary>
    /// Returns false while the game-over screen is anywhere in the screen stack, so this screen
    /// does not steer the camera then. Otherwise it restarts from the initial target and eases to
    /// cameraTargetSettings with QuintOut over 0.5 s of elapsed time.
    /// </summary>
    public override bool UpdateCameraTarget( float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget )
    {
        if (GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_GameOver>()))
        {
            return false;
        }
        currentTarget.Copy( initialTarget );
        currentTarget.EaseToSettings( cameraTargetSettings, GoEaseType.QuintOut, elapsedTime, 0.5f );
        return true;
    }

    /// <summary>
    /// Has a side effect: it records the current star total as the "before" snapshot. It must
    /// therefore run before any objective is finalised, or the pushed-map comparison sees no
    /// difference. It returns true only when no objective is waiting to be animated.
    /// </summary>
    public static bool CanSkipScreen()
    {
        BeforeTotalCurrentStars = ChallengeManager.Instance.TotalCurrentStars;
        return ChallengeManager.Instance.GetAllUnfinalisedObjectives().Count == 0;
    }

    public static void Show()
    {
        // Replaces the whole screen stack with this screen and the title screen.
        GUIScreenManager.SetScreens( GUIScreen.Get<GUIScreen_Rank>(), GUIScreen.Get<GUIScreen_Title>() );
    }
    /// <summary>
    /// Starts true and becomes false once SetupNextObjectives adds any mission challenge.
    /// AnimateCompletedObjectives sets it back to true before the next objectives are built, so
    /// each build decides afresh.
    /// </summary>
    bool nonChallenge = true;



    /// <summary>
    /// Shows the rank state as it stands before any animation, subscribes one shared click handler
    /// to each button, and starts the objective animation. OnClosing removes exactly the same
    /// subscriptions, so reopening does not stack handlers.
    /// </summary>
    public override void OnOpening()
    {
        base.OnOpening();
        GUIPiece.Get<GUIPiece_HubScreenBackground>().Hide();
        rankNumberLabel.text = Singleton<RankManager>.Instance.CurrentRank.ToString();
        GUIUtils.SetTerm(rankNameLabel, Singleton<RankManager>.Instance.CurrentRankDescriptor.name);
        // The star row is sized to the rank's requirement, with the stars already earned this rank
        // shown filled.
        UpdateStarDisplay(Singleton<RankManager>.Instance.CurrentRankDescriptor.starsToComplete, Singleton<RankManager>.Instance.StarsForCurrentRank);

        homeButton.Clicked += OnButtonClick;
        restartButton.Clicked += OnButtonClick;
        switchDirectionButton.Clicked += OnButtonClick;
        continueButton.Clicked += OnButtonClick;
        shopButton.Clicked += OnButtonClick;
        videoButton.Clicked += OnButtonClick;
        buyMapButton.Clicked += OnButtonClick;
        // The gift piece's finished event sets m_finishedShowingGifts, which the reward and
        // rank-up coroutines wait on.
        GUIPiece.Get<GUIPiece_Gift>().FinishedShowingGifts += OnFinishedShowingGifts;

        StartCoroutine(AnimateCompletedObjectives());
    }
    /// <summary>
    /// Despawns every tracked effect, saves progress (objectives were marked finalised during the
    /// animation), and removes the subscriptions added in OnOpening.
    /// </summary>
    public override void OnClosing()
    {
        base.OnClosing();

        m_activeMainWindowEffects.ForEach(e => Pool.Despawn(e));
        m_activeMainWindowEffects.Clear();
        m_activeRankUpEffects.ForEach(e => Pool.Despawn(e));
        m_activeRankUpEffects.Clear();

        SaveGameManager.Save( );

        homeButton.Clicked -= OnButtonClick;
        restartButton.Clicked -= OnButtonClick;
        switchDirectionButton.Clicked -= OnButtonClick;
        continueButton.Clicked -= OnButtonClick;
        shopButton.Clicked -= OnButtonClick;
        videoButton.Clicked -= OnButtonClick;
        buyMapButton.Clicked -= OnButtonClick;
        GUIPiece.Get<GUIPiece_Gift>().FinishedShowingGifts -= OnFinishedShowingGifts;
    }
    /// <summary>
    /// Fills objectiveList with the next targets and sizes the window. It returns whether the
    /// objectives window has anything to show. Checks run in this order: all stars collected, then
    /// the pushed mission when there are no challenges, then the hint area for short lists, then a
    /// plain non-empty list.
    /// </summary>
    private bool SetupNextObjectives()
    {
        Mission mission = Mission.Instance;
        moreObjectivesHintObject.SetActive(false);
        allChallengesCompleteObject.SetActive(false);
        objectiveList.ClearElements();
        if (mission)
        {

            // Every challenge the mission generates becomes one element, and any challenge at all
            // marks the screen as having challenges.
            List<Challenge> chaleeges = mission.GenerateChallengeList();
            foreach (Challenge ch in chaleeges)
            {
                nonChallenge = false;
                GUIElement_RankUpObjective elem = objectiveList.AddElement<GUIElement_RankUpObjective>();
                elem.Setup(ch);
            }
            // The next medal target, if any, is appended after the challenges as one more element.
            MissionMedal missMedal = mission.GetNextTargetMedal();
            if(missMedal != null)
            {
                GUIElement_RankUpObjective elem = objectiveList.AddElement<GUIElement_RankUpObjective>();
                elem.Setup(missMedal);
            }

            objectiveList.UpdateElementPositions();
        }
        
        // Having every star overrides all other content: fixed height, completion sound, and no
        // hint.
        if (ChallengeManager.Instance.HasAllStars)
        {
            allChallengesCompleteObject.SetActive(true);

            objectivesWindow.height = allChallengsCompleteWindowHeight;
                SoundManager.Instance.PlaySound(allChallengesCompleteSound, SoundGroup.UI);
            return true;
        }
        // Base height plus one item size per element, computed before any hint increases are
        // added.
        objectivesWindow.height = objectivesWindowBaseHeight + (objectivesWindowItemSize * objectiveList.ElementCount);
        // Only when no challenge was generated does the screen offer the default locked mission,
        // with a fixed 500 height and the buy-map button row.
        if (nonChallenge)
        {
            pushMissin = Singleton<MissionManager>.Instance.GetDefaultLockMission();
                if (pushMissin)
            {
                string missionName = GUIUtils.GetTermTranslation(mission.DisplayName);
                string challengeDetail = GUIUtils.GetTermTranslation("FINISH_MISSION_DETAIL");
                moreChallengeLabel.text = string.Format(challengeDetail, missionName);
                moreChallengeObj.SetActive(true);
                buttonTransition.SetVisible(true, false);
                objectivesWindow.height = 500;

                //there is no next objective, but can buy new map
                return true;
            }
        }

        // Short lists get the hint area. Both sub-hints are hidden first so that at most one of
        // them is enabled below.
        if (objectiveList.ElementCount <= minObjectivesForMoreHints)
        {
            switchDirectionObject.SetActive(false);
            equipItemsObject.SetActive(false);

            moreObjectivesHintObject.SetActive( true );
            // Places the hint just past the end of the list, using the list's accumulated size
            // plus the configured offset.
            moreObjectivesHintObject.transform.localPosition = objectiveList.transform.localPosition + new Vector3( 0, objectiveList.AccumulatedSizeOffset.y + moreObjectivesHintListOffset );
            // Despite the variable names, the "mirror" counters below total challenges in the
            // current direction and the "normal" counters total the other direction.
            bool currentMirror = mission.MirrorMode;

            // count the number of stars in mirror and non-mirror mode
            int mirrorStarsComplete = 0, mirrorStarsAvailable = 0;
            int normalStarsComplete = 0, normalStarsAvailable = 0;
            foreach (Challenge c in mission.challenges)
            {
                if (c.mirrorMode == currentMirror)
                {
                    mirrorStarsAvailable += c.RewardStars;
                    if (c.IsComplete)
                    {
                        mirrorStarsComplete += c.RewardStars;
                    }
                }
                else
                {
                    normalStarsAvailable += c.RewardStars;
                    if (c.IsComplete)
                    {
                        normalStarsComplete += c.RewardStars;
                    }
                }
            }

            // Suggests switching direction when the other direction still has stars to win and
            // fewer completed than the current one. For example, current 5 of 6 and other 2 of 6
            // give 2 < 6 and 2 < 5, so the switch is shown.
            if (normalStarsComplete < normalStarsAvailable && normalStarsComplete < mirrorStarsComplete)
            {
                GUIUtils.SetTerm( switchDirectionDescriptionLabel, switchDirectionDescriptionTerm, GUIUtils.GetTermTranslation(mission.DisplayName) );
                // Two sprites preview the direction: the current-direction sprite is flipped when
                // in mirror mode, and the switched sprite shows the opposite flip.
                currentDirectionSprite.flip = currentMirror ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                switchedDirectionSprite.flip = currentMirror ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Horizontally;
                GUIUtils.SetTerm( switchedDirectionLabel, currentMirror ? normalDirectionTerm : mirrorDirectionTerm );
                // The star widget shows progress in the other direction, the one the player would
                // switch to.
                switchDirectionStarRef.GetInstance<GUIElement_CommonStar>().Setup( normalStarsComplete,  normalStarsAvailable);
                switchDirectionObject.SetActive( true );
                objectivesWindow.height += switchDirectionWindowIncrease;
                return true;
            }


            // Without a switch suggestion, the equip-items hint is used if the mission allows item
            // challenges.
            if( mission.AllowItemChallenges)
            {
                equipItemsObject.SetActive( true );
                objectivesWindow.height += equipItemsWindowIncrease;
                return true;
            }
        }

        // Reached when no hint applies. The window is shown only if the list has at least one
        // element.
        if( objectiveList.ElementCount > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the star row with starCount slots, the first starsOwned filled. For example, 5
    /// slots with 2 owned fill indices 0 and 1. Rotation is reset because the star animations leave
    /// stars rotated.
    /// </summary>
    private void UpdateStarDisplay(int starCount, int starsOwned)
    {
        currentStarsList.Resize(starCount);
        for( int i = 0; i < starCount; i++ )
        {
            GUIElement_CommonStar elem = currentStarsList.GetElementAt<GUIElement_CommonStar>(i);
            elem.Setup( i < starsOwned, true );
            elem.transform.localRotation = Quaternion.identity;
        }

        currentStarsList.UpdateElementPositions();
    }

    /// <summary>
    /// Counts down in unscaled time, so it still runs when the time scale is changed. A jump press
    /// ends the wait early on any frame.
    /// </summary>
    private IEnumerator WaitForSecondsOrInteraction( float duration )
    {
        while( duration > 0.0f )
        {
            duration -= Time.unscaledDeltaTime;

            if( GUICustomInput.IsJumpPressed || duration <= 0.0f )
            {
                break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Drives the main sequence: pages of completed objectives, then an optional pushed-map prompt,
    /// then the end buttons and the next objectives.
    /// </summary>
    private IEnumerator AnimateCompletedObjectives()
    {
        mainWindowTransition.Show();
        moreObjectivesHintObject.SetActive(false);
        moreChallengeObj.SetActive(false);
        // The list is consumed from the front, so each pass of the outer loop shows the next page.
        List<IObjective> objectives = ChallengeManager.Instance.GetAllUnfinalisedObjectives();
        while( objectives.Count > 0 )
        {
            objectiveList.ClearElements();

            while (objectiveList.ElementCount < maxObjectives && objectives.Count > 0)
            {
                GUIElement_RankUpObjective elem = objectiveList.AddElement<GUIElement_RankUpObjective>();
                elem.Setup(objectives[0]);
                objectives.RemoveAt(0);
            }

            objectiveList.UpdateElementPositions();
            objectivesWindow.height = objectivesWindowBaseHeight + (objectivesWindowItemSize * objectiveList.ElementCount);

            objectivesWindowTransition.Show();
            // Waits for the main window's show duration, then a further second that a jump press
            // can cut short.
            yield return new WaitForSeconds(mainWindowTransition.showDuration);
            yield return StartCoroutine( WaitForSecondsOrInteraction( 1.0f ) );

            for (int i = 0; i < objectiveList.ElementCount; ++i)
            {
                // A reward animation hides both windows. They are re-shown with a half-second
                // pause before the next objective animates.
                if (!objectivesWindowTransition.IsShowing || !mainWindowTransition.IsShowing)
                {
                    objectivesWindowTransition.Show();
                    mainWindowTransition.Show();
                    yield return new WaitForSeconds(0.5f);
                }

                GUIElement_RankUpObjective objectiveElem = objectiveList.GetElementAt<GUIElement_RankUpObjective>(i);
                // Animating marks the objective finalised, so later queries no longer return it.
                yield return StartCoroutine(AnimateObjectiveCompletion(objectiveElem));

                yield return StartCoroutine( WaitForSecondsOrInteraction( 0.5f ) );
                
            }

            // Each page hides its window before the next page is built in the same list.
            if (objectivesWindowTransition.IsShowing)
            {
                float hideDuration = objectivesWindowTransition.Hide();
                yield return new WaitForSeconds(hideDuration);
            }
        }

        // Recounts stars so the lookup below and the rest of the screen see the newly awarded
        // total.
        ChallengeManager.Instance.CountStars();
        // The pushed map is chosen from the star total before this run. The prompt appears only
        // when that map exists and is still locked.
        pushMissin = CSVDataMananger.Instance.GetPushMap(BeforeTotalCurrentStars);
        if (pushMissin != null && !pushMissin.Unlocked)
        {
            mainWindowTransition.Hide();
            GUIUtils.SetTerm(titleLabel, "NEW_MAP");
            string disText = GUIUtils.GetTermTranslation(pushMissin.DisplayName);
            string pushText = GUIUtils.GetTermTranslation("PUSH_MAP_DETAIL");
            pushLabel.text = string.Format(pushText, disText);
            pushIcon.spriteName = GameTools.GetLocationCircleIcon(pushMissin);
            PushTransition.Show();
            buttonTransition.Show();
            titleTransition.Show();
            continueButtonTransition.Show();
            m_continueButtonHasBeenPressed = false;
            // Blocks until OnButtonClick reports the continue button.
            while (!m_continueButtonHasBeenPressed)
            {
                yield return null;
            }
            continueButtonTransition.Hide();
            titleTransition.SnapHide();
            buttonTransition.SnapHide();
            PushTransition.SnapHide();
            // The wait uses the duration that Hide returns, so the next step starts after the push
            // panel has gone.
            float hideTransitionDuration = PushTransition.Hide();
            yield return new WaitForSeconds(hideTransitionDuration);
        }
        // Resets the flag so SetupNextObjectives can clear it again if the mission generates
        // challenges.
        nonChallenge = true;
        mainWindowTransition.Show();
        // The extra button row appears only on screens no wider than 1.35:1. For example, 1024x768
        // is 1.33 and shows it, while 1920x1080 is 1.78 and does not.
        if(((float)Screen.width / (float)Screen.height) <= 1.35f)
        {
            buttonShowTransition.Show();
        }
        homeButtonTransition.Show();
        // Restart is offered only when the mission is running or stopped.
        if (Mission.Instance.IsRunningOrStopped)
        {
            restartButtonTransition.Show();
        }
        // Started without waiting, so this coroutine ends while the reveal continues.
        StartCoroutine(ShowNextObjectives());
    }

    /// <summary>
    /// Hides any open objectives window, rebuilds it through SetupNextObjectives, and reveals the
    /// elements one by one with sounds until done or skipped.
    /// </summary>
    private IEnumerator ShowNextObjectives()
    {
        if (objectivesWindowTransition.IsShowing)
        {
            float hideDuration = objectivesWindowTransition.Hide();
            yield return new WaitForSeconds(hideDuration);
        }

        if (SetupNextObjectives())
        {
            float showDuration = objectivesWindowTransition.Show();

            float delayBetweenRevealingObjectives = 0.3f;
            float objectiveFadeInDuration = 0.2f;
            GoTween lastObjectiveRevealTween = null;

            for (int i = 0; i < objectiveList.ElementCount; i++)
            {
                UIWidget objectiveWidget = objectiveList.GetElementAt<GUIElement_RankUpObjective>(i).GetComponent<UIWidget>();
                // Each element starts invisible and fades in over 0.2 s after showDuration + i *
                // 0.3. For example, with a 0.4 s show the elements fade at 0.4, 0.7 and 1.0 s.
                objectiveWidget.alpha = 0.0f;

                lastObjectiveRevealTween = Go.to(objectiveWidget, objectiveFadeInDuration, new GoTweenConfig().floatProp("alpha", 1.0f, false)
                                                        .setEaseType(GoEaseType.QuintOut)
                                                        .setDelay(showDuration + i * delayBetweenRevealingObjectives));
            }

            // The hint grows from zero height one step after the last element, and its tween
            // becomes the one waited on. Without a hint, the window sound plays instead.
            if (moreObjectivesHintObject.activeSelf)
            {
                moreObjectivesHintObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
                lastObjectiveRevealTween = Go.to(moreObjectivesHintObject.transform, 0.5f, new GoTweenConfig().scale(1.0f, false)
                                                        .setEaseType(GoEaseType.BackOut)
                                                        .setDelay(showDuration + (objectiveList.ElementCount) * delayBetweenRevealingObjectives));
            }
            else
            {
                SoundManager.Instance.PlaySound(showNextObjectivesWindowSound, SoundGroup.UI);
            }

            int showObjectiveSoundCount = 0;
            // Sounds are scheduled on the same timetable as the fades: first at the end of the
            // window show, then every 0.3 s.
            float nextObjectiveSoundTime = Time.unscaledTime + showDuration;
            // The tween is null when the list is empty and no hint is shown, in which case there
            // is nothing to wait for.
            if (lastObjectiveRevealTween != null)
            {
                // Loops until the final reveal tween has completed once. That tween starts last,
                // so the earlier reveals have also finished by then.
                while (lastObjectiveRevealTween.completedIterations == 0)
                {
                    if (Time.unscaledTime >= nextObjectiveSoundTime)
                    {
                        if (showNextObjectiveSounds.Length > 0)
                        {
                            SoundManager.Instance.PlaySound(showNextObjectiveSounds[Mathf.Min(showObjectiveSoundCount, showNextObjectiveSounds.Length - 1)], SoundGroup.UI);
                        }
                        showObjectiveSoundCount++;
                        nextObjectiveSoundTime += delayBetweenRevealingObjectives;
                    }

                    // A jump press skips the reveal: all elements are made fully visible, their
                    // tweens are killed so they cannot reset alpha, and the loop exits.
                    if (GUICustomInput.IsJumpPressed)
                    {
                        for (int i = 0; i < objectiveList.ElementCount; i++)
                        {
                            UIWidget objectiveWidget = objectiveList.GetElementAt<GUIElement_RankUpObjective>(i).GetComponent<UIWidget>();
                            objectiveWidget.alpha = 1.0f;
                            Go.killAllTweensWithTarget(objectiveWidget);
                        }

                        if (moreObjectivesHintObject.activeSelf)
                        {
                            moreObjectivesHintObject.transform.localScale = Vector3.one;
                            Go.killAllTweensWithTarget(moreObjectivesHintObject.transform);
                        }

                        break;
                    }

                    yield return 0;
                }
            }
        }
    }

    /// <summary>
    /// Collects items newly unlocked by this run's stars and rebuilds the unlock table from them.
    /// It returns false, leaving the table as it was, when there are none.
    /// </summary>
    private bool SetUpUnlockItem()
    {
        List<Item> aItems = GetCalculatorUnlockItem();
        if (aItems != null && aItems.Count > 0)
        {
            List<Transform> aListDestroy = new List<Transform>();
            foreach (Transform trans in unlockTable.transform)
            {
                if (trans != null)
                {
                    aListDestroy.Add(trans);
                }
            }
            // Children are detached before Destroy, which only takes effect at the end of the
            // frame, so Reposition below does not lay out the old entries.
            unlockTable.transform.DetachChildren();
            foreach (Transform trans in aListDestroy)
            {
                GameObject.Destroy(trans.gameObject);
            }
            StartCoroutine(WaitForFrame(1));
            foreach (Item item in aItems)
            {
                AddItem(item);
            }
            unlockTable.Reposition();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Waits for the given number of end-of-frame points.
    /// </summary>
    private IEnumerator WaitForFrame(int frames)
    {
        for (int i = 0; i < frames; ++i)
        {
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Creates one unlock entry under the table with scale and rotation reset. Its click handler is
    /// assigned rather than added, replacing any existing handler.
    /// </summary>
    private void AddItem(Item item)
    {
        GameObject itemObj = GUIUtils.Instantiate(unlockItemObject, unlockWidget);
        itemObj.transform.parent = unlockTable.transform;
        itemObj.transform.localScale = Vector3.one;
        itemObj.transform.localRotation = Quaternion.identity;
        GUIElement_ShopItem idea = itemObj.GetComponent<GUIElement_ShopItem>();
        idea.UnlockItem(item);
        idea.button.Clicked = OnItemClick;
    }

    /// <summary>
    /// Finds the shop item element that owns the clicked button, then opens the shop with that item
    /// selected.
    /// </summary>
    private void OnItemClick(GUIButton button)
    {
        GUIElement_ShopItem item = button.GetComponentInParent<GUIElement_ShopItem>();
        if (item != null)
        {
            GUIPiece.Get<GUIPiece_HubScreenBackground>().ShowBackground("shop", false);
            GUIScreen_HubShop screen = GUIScreen.Get<GUIScreen_HubShop>();
            screen.SetPruductTabs(false);
            screen.SelectItem(item.Item);
            GUIScreenManager.PushScreen(screen);
        }
    }

    /// <summary>
    /// Clears IsNew on every item, then marks and returns the items whose star requirement lies in
    /// the range (before, current]. For example, with 10 stars before and 13 now, items needing 11,
    /// 12 or 13 qualify, and one needing 10 does not. Items needing 0 stars or without value data
    /// are never included.
    /// </summary>
    private List<Item> GetCalculatorUnlockItem()
    {
        ChallengeManager.Instance.CountStars();
        List<Item> items = new List<Item>();
        foreach (ItemSet itemSet in ItemManager.Instance.itemSets)
        {
            foreach (Item item in itemSet.itemsList)
            {
                item.IsNew = false;
                if (item.valueData == null)
                {
                    continue;
                }
                if (item.valueData.Star > before_totalCurrentStars && item.valueData.Star <= ChallengeManager.Instance.TotalCurrentStars && item.valueData.Star > 0)
                {
                    item.IsNew = true;
                    items.Add(item);
                }
            }
        }
        return items;
    }
    
    /// <summary>
    /// Marks the objective finalised before animating it. Star rewards take precedence over item
    /// rewards, and an objective with neither only gets marked.
    /// </summary>
    public IEnumerator AnimateObjectiveCompletion( GUIElement_RankUpObjective objectiveElem )
    {
        IObjective objective = objectiveElem.Objective;
        objective.IsFinalised = true;

        if (objectiveElem.Objective.RewardStars > 0)
        {
            yield return StartCoroutine(AnimateObjectiveStar(objectiveElem));
        }
        else if (objectiveElem.Objective.Reward)
        {
            yield return StartCoroutine(AnimateObjectiveReward(objectiveElem));
        }
    }
    
    /// <summary>
    /// Flies the objective's star sprite into the next empty slot of the rank star row, fills that
    /// slot, adds the star to the rank count, and ranks up when the row is full.
    /// </summary>
    private IEnumerator AnimateObjectiveStar(GUIElement_RankUpObjective objectiveElem)
    {
        UISprite star = objectiveElem.starSprite;

        GameObject addStarPreDetachEffectInstance = GUIUtils.Instantiate(addStarPreDetachEffect, star);
        objectiveElem.starGlowSprite.enabled = true;
        objectiveElem.starGlowSprite.alpha = 0.0f;
        Go.to(objectiveElem.starGlowSprite, 0.5f, new GoTweenConfig().floatProp("alpha", 1.0f)
                                                    .setEaseType(GoEaseType.QuintOut));

        yield return new WaitForSeconds(0.5f);

        // Reparents the sprite onto the star row so it can tween in the same space as the target
        // slot. Depth 100 draws it above the row.
        star.transform.parent = currentStarsList.transform;
        star.ParentHasChanged();
        star.Invalidate(true);
        star.depth = 100;

        GameObject addStarDetachEffectInstance = GUIUtils.Instantiate(addStarDetachEffect, star);
        GameObject addStarHoverEffectInstance = GUIUtils.Instantiate(addStarHoverEffect, star);

        objectiveElem.starBackgroundSprite.enabled = false;
        objectiveElem.starGlowSprite.enabled = false;

        int tweenCompleteCount = 0;
        SoundManager.Instance.PlaySound(addStarMoveSound, SoundGroup.UI);

        tweenCompleteCount = 0;

        // The target slot is the number of stars already owned this rank, clamped to the last
        // slot. For example, a 5-star rank with 2 owned targets index 2, the third slot.
        int targetStarIndex = Mathf.Clamp( Singleton<RankManager>.Instance.StarsForCurrentRank, 0, currentStarsList.ElementCount - 1 );
        star.transform.localScale = Vector3.one * 1.35f;
        star.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, UnityEngine.Random.Range( -15.0f, 15.0f ) );

        Vector3 targetPos = currentStarsList.GetElementAt<GUIElement_CommonStar>( targetStarIndex ).transform.position;
        // Both the move tween and the rotate tween increment the counter on completion. The wait
        // loop below needs both, so it waits for a count of 2.
        Go.to(star.transform, 0.6f, new GoTweenConfig().position(targetPos)
                                                    .setEaseType(GoEaseType.QuadIn)
                                                    .onComplete( (tween) => { ++tweenCompleteCount; } ));

        Go.to(star.transform, 0.6f, new GoTweenConfig().localRotation(Vector3.zero)
                                                    .setEaseType( GoEaseType.QuadOut)
                                                        .onComplete((tween) => { ++tweenCompleteCount; }));

        GameObject addStarSpinEffectInstance = GUIUtils.Instantiate(addStarSpinEffect, star);

        // Stops new particle emission on the hover effect while its existing particles remain.
        if (addStarHoverEffectInstance != null)
        {
            ParticleSystem[] trail = addStarHoverEffectInstance.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem eff in trail)
            {
                eff.enableEmission = false;
            }
        }
        while (tweenCompleteCount < 2)
        {
            yield return null;
        }

        addStarHoverEffectInstance.transform.parent = currentStarsList.GetElementAt<GUIElement_CommonStar>( targetStarIndex ).transform;

        // Refills the row so that every slot up to and including the target shows as filled.
        UpdateStarDisplay(Singleton<RankManager>.Instance.CurrentRankDescriptor.starsToComplete, targetStarIndex + 1);

        if (addStarLandEffect)
        {
            m_activeMainWindowEffects.Add(GUIUtils.Instantiate(addStarLandEffect, currentStarsList.GetElementAt<GUIElement_CommonStar>(targetStarIndex).filledSprite));
        }

        star.gameObject.SetActive( false );
        // The rank count is incremented only after the star has landed, so the target index above
        // used the old count.
        ++Singleton<RankManager>.Instance.StarsForCurrentRank;

        // Clean up
        Pool.Despawn( addStarPreDetachEffectInstance );
        Pool.Despawn( addStarDetachEffectInstance );
        Pool.Despawn( addStarHoverEffectInstance );
        Pool.Despawn( addStarSpinEffectInstance );

        // A full row triggers the rank-up animation after an analytics event with the current
        // rank. Otherwise the rank manager is reloaded when at least one star is held.
        if( Singleton<RankManager>.Instance.StarsForCurrentRank >= Singleton<RankManager>.Instance.CurrentRankDescriptor.starsToComplete )
        {
            Yodo1SDKManager.EventWithJson("USER_LEVEL", Singleton<RankManager>.Instance.CurrentRank.ToString());
            yield return StartCoroutine(AnimateRankUp());
        }
        else
        {
            if(Singleton<RankManager>.Instance.StarsForCurrentRank > 0)
                Singleton<RankManager>.Instance.Load();
        }
    }

    /// <summary>
    /// Detaches the reward icon to this screen's root, centres and enlarges it while both windows
    /// hide, shrinks it into a swap effect, then hands the reward to the gift piece and waits for
    /// its finished event.
    /// </summary>
    private IEnumerator AnimateObjectiveReward(GUIElement_RankUpObjective objectiveElem)
    {
        if (addStarPreDetachEffect)
        {
            m_activeMainWindowEffects.Add(GUIUtils.Instantiate(addStarPreDetachEffect, objectiveElem.rewardIconSprite));
        }

        yield return new WaitForSeconds(0.6f);

        var rewardIcon = objectiveElem.rewardIconSprite;
        rewardIcon.transform.parent = transform;
        rewardIcon.ParentHasChanged();
        rewardIcon.Invalidate(true);

        SoundManager.Instance.PlaySound(rewardMoveSound, SoundGroup.UI);

        yield return null;

        objectiveElem.rewardIconBackgroundSprite.enabled = false;

        rewardIcon.transform.localScale = Vector3.one;
        m_activeMainWindowEffects.Add(GUIUtils.Instantiate(addStarDetachEffect, rewardIcon));
        Go.to(rewardIcon.transform, 0.5f, new GoTweenConfig().localPosition(Vector3.zero)
                                                        .setEaseType(GoEaseType.CubicOut));

        Go.to(rewardIcon.transform, 0.4f, new GoTweenConfig().scale(1.5f)
                                                        .setEaseType(GoEaseType.CubicOut));

        mainWindowTransition.Hide();
        objectivesWindowTransition.Hide();

        yield return new WaitForSeconds(0.5f);

        Go.to(rewardIcon.transform, 0.4f, new GoTweenConfig().scale(0.01f)
                                                        .setEaseType(GoEaseType.BackIn));

        yield return new WaitForSeconds(0.3f);

        m_activeMainWindowEffects.Add(GUIUtils.Instantiate(giftSwapEffect, rewardIcon));

        yield return new WaitForSeconds(0.1f);

        // The flag is cleared before ShowGift so that an earlier finished event cannot end this
        // wait at once.
        m_finishedShowingGifts = false;
        GUIPiece.Get<GUIPiece_Gift>().ShowGift( objectiveElem.Objective.Reward, objectiveElem.Objective.UniqueId, objectiveElem.Objective.Description );
        while( !m_finishedShowingGifts )
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Effects spawned by the animations. Both lists are despawned on close and on disable, and the
    /// rank-up list is also emptied at the start of each rank-up.
    /// </summary>
    private List<GameObject> m_activeMainWindowEffects = new List<GameObject>();
    private List<GameObject> m_activeRankUpEffects = new List<GameObject>();

    /// <summary>
    /// Flies each filled star into the rank number, fades the number out, updates it and the rank
    /// name, rebuilds the star row for the new rank, fades back in, then shows any rank rewards.
    /// </summary>
    private IEnumerator AnimateRankUp()
    {
        Singleton<RankManager>.Instance.Load();
        m_activeRankUpEffects.ForEach((e) => Pool.Despawn(e));
        m_activeRankUpEffects.Clear();

        // Wait
        yield return new WaitForSeconds(1.0f);

        // Animate stars into rank thing
        for (int i = 0; i < currentStarsList.ElementCount; ++i)
        {
            GUIElement_CommonStar star = currentStarsList.GetElementAt<GUIElement_CommonStar>( i );
            GoTween tween = Go.to( star.transform, 0.25f, new GoTweenConfig().position( rankNumberLabel.transform.position )
                                                                            .localRotation( new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(-45, 45) ) )
                                                                            .setEaseType( GoEaseType.QuintIn ) );
            yield return StartCoroutine( tween.waitForCompletion() );

            m_activeMainWindowEffects.Add(GUIUtils.Instantiate(rankUpStarLandEffect, rankNumberLabel));

            star.gameObject.SetActive( false );
            SoundManager.Instance.PlaySound( changeRankSound, SoundGroup.UI );
            
            rankNameLabel.color = Color.Lerp( rankNameNormalColour, rankNameHighlightColour, (float)( i + 1 ) / (float)currentStarsList.ElementCount );

            // Each arriving star gives the rank widget a punch shake with a random offset, tilt
            // and a 1.1 scale.
            Go.to( rankWidget.transform, 0.25f, new GoTweenConfig().localPosition( new Vector3( UnityEngine.Random.Range( -50, 50 ), UnityEngine.Random.Range( -50, 50 ) ), true )
                                                                        .localRotation( new Vector3( 0.0f, 0.0f, UnityEngine.Random.Range( -10, 10 ) ) )
                                                                        .scale( 1.1f )
                                                                        .setEaseType( GoEaseType.Punch ) );
        }

        // The emptied row is cleared before UpdateStarDisplay rebuilds it for the new rank's
        // requirement.
        currentStarsList.ClearElements();

        // Animate rank number out
        GoTween rankTween = Go.to(rankWidget, 0.35f, new GoTweenConfig().floatProp("alpha", 0.0f)
                                                        .setEaseType(GoEaseType.CubicOut)); 
        
        yield return StartCoroutine( rankTween.waitForCompletion() );

        // Change to new rank
        rankNumberLabel.text = Singleton<RankManager>.Instance.CurrentRank.ToString();
        Yodo1DataAnalytics.TalkingDataSetAccountLevel(Singleton<RankManager>.Instance.CurrentRank);
        GUIUtils.SetTerm(rankNameLabel, Singleton<RankManager>.Instance.CurrentRankDescriptor.name);
        rankNameLabel.color = rankNameNormalColour;

        UpdateStarDisplay(Singleton<RankManager>.Instance.CurrentRankDescriptor.starsToComplete, Singleton<RankManager>.Instance.StarsForCurrentRank);

        m_activeRankUpEffects.Add(GUIUtils.Instantiate(changeRankEffect, rankNumberLabel));
        SoundManager.Instance.PlaySound(Singleton<RankManager>.Instance.CurrentRankDescriptor.rankUpSound, SoundGroup.UI);

        // Animate rank number in
        rankWidget.alpha = 0.0f;
        rankWidget.transform.localRotation = Quaternion.identity;
        rankWidget.transform.localScale = Vector3.one * 1.25f;

        Go.to( rankWidget.transform, 0.5f, new GoTweenConfig().scale( 1.0f ).setEaseType( GoEaseType.CubicOut ) );

        rankTween = Go.to(rankWidget, 0.5f, new GoTweenConfig().floatProp("alpha", 1.0f)
                                                        .setEaseType(GoEaseType.CubicOut));

        yield return StartCoroutine( rankTween.waitForCompletion() );

        SoundManager.Instance.PlaySound( changeRankCheerSound, SoundGroup.UI );
        objectivesWindowTransition.Hide();
        //analytics
        AnalyticsManager.SendEvent("rank_up", new object[] { "rank", string.Format("Rank{0:00}",Singleton<RankManager>.Instance.CurrentRank) });

        // Pause for a second
        yield return new WaitForSeconds(1.0f);

        // All gifts for the new rank are queued together. A single flag, cleared beforehand, is
        // then awaited until the gift piece's finished event arrives.
        Reward[] rewards = Singleton<RankManager>.Instance.GetRewardsForRank(Singleton<RankManager>.Instance.CurrentRank);
        if (rewards != null && rewards.Length > 0)
        {
            mainWindowTransition.Hide();
            m_finishedShowingGifts = false;
            for (int i = 0; i < rewards.Length; ++i)
            {
                Reward reward = rewards[i];
                // Each reward gets an id from the rank and its 1-based position. For example, rank
                // 3's second reward is "rank_3_reward_2".
                string rewardId = "rank_" + Singleton<RankManager>.Instance.CurrentRank.ToString()+ "_reward_" + (i + 1).ToString();
                GUIPiece.Get<GUIPiece_Gift>().ShowGift(reward, rewardId, string.Empty);
            }

            while (!m_finishedShowingGifts)
            {
                yield return 0;
            }

            mainWindowTransition.Show();
        }
        
    }

    bool m_finishedShowingGifts;

    /// <summary>
    /// Goes to the restart screen if the mission is running or stopped. Otherwise it pops this
    /// screen off the stack.
    /// </summary>
    private void ReturnToTitle()
    {
        if (Mission.Instance.IsRunningOrStopped)
        {
            GUIScreenManager.SetScreen<GUIScreen_GameRestart>();
        }
        else
        {
            GUIScreenManager.PopScreen();
        }
    }

    /// <summary>
    /// One shared handler for every button; it chooses the action by comparing which button
    /// instance was clicked.
    /// </summary>
    private void OnButtonClick(GUIButton button)
    {
        if( button == continueButton)
        {
            // Only sets the flag, which the pushed-map wait loop picks up.
            m_continueButtonHasBeenPressed = true;
        }
        else if (button == restartButton)
        {
            // Resets the video piece first. When the lucky view is open the video piece is shown
            // instead of restarting directly.
            GUIPiece.Get<GUIPiece_Yodo1Video>().ResetVideoValue();
            if (Yodo1SDKManager.instance.IsOpenLuckyView)
            {
                GUIPiece.Get<GUIPiece_Yodo1Video>().Show(string.Empty);
            }
            else
            {
                Mission.Instance.Restart();
            }
        }
        else if (button == homeButton)
        {
            ReturnToTitle();
        }
        else if( button == switchDirectionButton )
        {
            // Toggles the mission direction and then leaves by the same route as the home button.
            bool mirrorMode = !Mission.Instance.MirrorMode;
            Mission.Instance.MirrorMode = mirrorMode;
            ReturnToTitle();
        }
        else if( button == shopButton )
        {
            GUIPiece.Get<GUIPiece_HubScreenBackground>().ShowBackground("shop", false);
            GUIScreen_HubShop screen = GUIScreen.Get<GUIScreen_HubShop>();
            GUIScreenManager.PushScreen(screen);
            Yodo1SDKManager.EventWithJson("CLICK_OVER_SHOPBUTTON", string.Empty);
        }
        else if (button == buyMapButton)
        {
            GUIPiece.Get<GUIPiece_HubScreenBackground>().ShowBackground("map", false);
            GUIScreen_HubMainMissions screen = GUIScreen.Get<GUIScreen_HubMainMissions>();
            if (nonChallenge)
            {
                screen.SelectMission(pushMissin);
            }
            else
            {
                screen.SelectMission(pushMissin);
            }
            GUIScreenManager.PushScreen(screen);
            Yodo1SDKManager.EventWithJson("CLICK_BUYMAPBUTTON", string.Empty);
        }
    }

    /// <summary>
    /// Subscribed to the gift piece in OnOpening. It releases whichever coroutine is waiting on
    /// m_finishedShowingGifts.
    /// </summary>
    private void OnFinishedShowingGifts()
    {
        m_finishedShowingGifts = true;
    }

    /// <summary>
    /// Always returns false for back input on this screen.
    /// </summary>
    public override bool OnBack()
    {
        return false;
    }

    /// <summary>
    /// Stops every running coroutine, so no wait loop resumes after the screen is disabled, and
    /// despawns all tracked effects. It also hides the banner advert when one is open.
    /// </summary>
    private void OnDisable()
    {
        if (Yodo1SDKManager.instance.IsOpenBannerAdvert)
        {
            Yodo1SDKManager.instance.HideBanner();
        }
		StopAllCoroutines();

        m_activeMainWindowEffects.ForEach((e) => Pool.Despawn(e));
        m_activeMainWindowEffects.Clear();
        m_activeRankUpEffects.ForEach((e) => Pool.Despawn(e));
        m_activeRankUpEffects.Clear();
    }

    /// <summary>
    /// Removes the local human player once it moves past either camera edge by more than the
    /// threshold. For example, with a left edge of 0 and a threshold of 10, removal happens at x
    /// below -10.
    /// </summary>
    public override void OnUpdate()
    {
        if( Player.Instance )
        {
            int leftX = MainCamera.Instance.GetCameraLeftPosX();
            int rightX = MainCamera.Instance.GetCameraRightPosX();

            if( Player.Instance.transform.position.x < leftX - cullPlayerOffScreenThreshold ||
                    Player.Instance.transform.position.x > rightX + cullPlayerOffScreenThreshold )
            {
                PlayerManager.RemovePlayer(PlayerManager.PlayerType.Human_Local);
            }
        }
    }
}
