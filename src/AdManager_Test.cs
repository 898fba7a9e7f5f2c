/*
 * Simulates an ad network in the editor from inspector fields. The base AdManager asks
 * CanShowAdForZone per zone and type, then DoShowAdForZone starts a coroutine that waits a
 * real-time duration plus 100 frames before reporting through HandleShowAdFinished. Offers also
 * schedule rewards into a pending list that the base drains via HasRewards and DoGetRewards.
 * Update mirrors runtime changes to testCanShowVideo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Ad manager that simulates ads, for testing in the editor.
/// </summary>
public class AdManager_Test : AdManager
{
    #region Config

    [Serializable]
    public class TestReward
    {
        public string id;
        public int amount;
    }

    /// <summary>
    /// Returned as Id, so SetConfig matches its queue and cap entries against this value.
    /// </summary>
    public string testId = "ua";
    public List<string> excludedZoneIds = new List<string>();

    public bool testCanShowVideo = true;
    public float testShowVideoDuration = 3f;
    public bool testShowVideoError;

    public bool testCanShowPlayable = true;
    public float testShowPlayableDuration = 3f;
    public bool testShowPlayableError;

    public bool testCanShowOffer = true;
    public float testShowOfferDuration = 3f;
    public TestReward[] testRewards;
    public float testRewardDelay = 0.25f;

    #endregion

    public override string Id
    {
        get { return testId; }
    }

    /// <summary>
    /// Mirror of testCanShowVideo kept in sync by Update; video availability is read from here.
    /// </summary>
    private bool m_isVideoAvailable;
    private List<TestReward> m_pendingTestRewards = new List<TestReward>();

    protected override bool CanShowAdForZone(string zoneId, AdType adType)
    {
        if (excludedZoneIds.Contains(zoneId))
        {
            return false;
        }

        // Each type reads its own flag, Video uses the mirror, and any other type is refused.
        switch (adType)
        {
            case AdType.Offer:
                return testCanShowOffer;
            case AdType.Video:
                return m_isVideoAvailable;
            case AdType.Playable:
                return testCanShowPlayable;
            default:
                return false;
        }
    }
    /// <summary>
    /// Types without a case start nothing and report no finish; the base calls this only after
    /// CanShowAdForZone agreed, which refuses those types.
    /// </summary>
    protected override void DoShowAdForZone(string zoneId, AdType adType)
    {
        switch (adType)
        {
            case AdType.Offer:
                StartCoroutine(RunShowOffer());
                break;
            case AdType.Video:
                StartCoroutine(RunShowVideo());
                break;
            case AdType.Playable:
                StartCoroutine(RunShowPlayable());
                break;
        }
    }
    protected override bool HasRewards()
    {
        return m_pendingTestRewards.Count > 0;
    }
    protected override void DoGetRewards(ref List<Reward> rewards)
    {
        foreach (TestReward testReward in m_pendingTestRewards)
        {
            // Any id other than "tokens" becomes a coins reward of the same amount.
            if (testReward.id == "tokens")
            {
                Reward_Tokens reward = gameObject.AddComponent<Reward_Tokens>();
                reward.tokens = testReward.amount;
                rewards.Add(reward);
            }
            else
            {
                Reward_Coins reward = gameObject.AddComponent<Reward_Coins>();
                reward.coins = testReward.amount;
                rewards.Add(reward);
            }
        }
        m_pendingTestRewards.Clear();
    }

    private IEnumerator RunShowVideo()
    {
        yield return new WaitForRealtimeSeconds(testShowVideoDuration);

        // Give the game a few frames before returning control
        for (int frame = 0; frame < 100; frame++)
        {
            yield return 0;
        }

        HandleShowAdFinished(!testShowVideoError);
    }
    private IEnumerator RunShowPlayable()
    {
        yield return new WaitForRealtimeSeconds(testShowPlayableDuration);

        // Give the game a few frames before returning control
        for (int frame = 0; frame < 100; frame++)
        {
            yield return 0;
        }

        HandleShowAdFinished(!testShowPlayableError);
    }
    private IEnumerator RunShowOffer()
    {
        yield return new WaitForRealtimeSeconds(testShowOfferDuration);

        // Give the game a few frames before returning control
        for (int frame = 0; frame < 100; frame++)
        {
            yield return 0;
        }

        // Rewards arrive a little after the offer closes
        if (testRewards.Length > 0)
        {
            // Rewards land testRewardDelay seconds later, after HandleShowAdFinished below has
            // run, so callers see the finish before HasRewards turns true.
            Invoke("ReceiveRewards", testRewardDelay);
        }

        HandleShowAdFinished(true);
    }
    private void ReceiveRewards()
    {
        // Appends every configured reward, so each finished offer adds another full set.
        m_pendingTestRewards.AddRange(testRewards);
    }

    /// <summary>
    /// Hides rather than overrides the base Awake; base.Awake still adds this instance to the list
    /// and queue.
    /// </summary>
    protected new void Awake()
    {
        base.Awake();
        m_isVideoAvailable = testCanShowVideo;
    }

    private void Update()
    {
        // Simulate a video becoming available (or unavailable)
        if (testCanShowVideo != m_isVideoAvailable)
        {
            m_isVideoAvailable = testCanShowVideo;
            if (m_isVideoAvailable)
            {
                // The zone id is ignored by HandleAdLoaded, which just raises AdLoaded.
                HandleAdLoaded(string.Empty);
            }
        }
    }
}
