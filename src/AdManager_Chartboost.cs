using UnityEngine;

public class AdManager_Chartboost : AdManager
{
    [System.Serializable]
    public class ChartboostApp
    {
        public string id;
        public string signature;
    }

    public ChartboostApp appStore;
    public ChartboostApp googlePlay;
    public ChartboostApp amazon;

    public override string Id
    {
        get { return "cb"; }
    }

    /// <summary>
    /// Seconds to wait after resuming before forcing a failed finish.
    /// </summary>
    private const float WorkaroundResumeDelay = 3f;
    private bool m_isShowingInterstitial = false;
    private bool m_hasResumedAfterPause;
    private float m_resumeAfterPauseTime;

    protected override void CacheAdForZone(string zoneId, AdType adType)
    {
    }
    protected override bool CanShowAdForZone(string zoneId, AdType adType)
    {
        return false;
    }
    protected override void DoShowAdForZone(string zoneId, AdType adType)
    {
        // Not showing an interstitial right now; the guard is raised so the failed finish is
        // still reported
        m_isShowingInterstitial = true;
        FinaliseInterstitial(false);
    }
    private void DidFailToCacheInterstitial(string zoneId, string error)
    {
    }
    private void DidFinishInterstitial(string zoneId, string reason)
    {
        // Video finished - that is, the whole thing watched
        // Interstitial video doesn't provide rewards, so we're still considering
        // an ad fail if the user skips the ad (but if they click it, that's fine)
        bool shown = reason != "dismiss";
        FinaliseInterstitial(shown);
    }
    private void OnApplicationPause(bool pause)
    {
        // Application un-paused - the interstitial maybe didn't close properly
        // On Android 5/5.1 we have a bug where the state won't restore properly
        // So we will wait a moment, and if the call back hasn't been received,
        // we will call the callback, and show the app normally
        if (m_isShowingInterstitial && !pause)
        {
            m_hasResumedAfterPause = true;
            // realtimeSinceStartup is unaffected by timeScale, so the delay holds even while the
            // game is paused.
            m_resumeAfterPauseTime = Time.realtimeSinceStartup;
        }
    }
    /// <summary>
    /// Workaround code to fix the Android 5/5.1 bug in the Unity Player.
    /// </summary>
    private void WorkaroundFinaliseInterstitialAfterUnpause()
    {
        FinaliseInterstitial(false);
    }
    private void FinaliseInterstitial(bool shown)
    {
        // This guard ensures HandleShowAdFinished runs at most once per interstitial. Whichever
        // comes first wins: the network callback, the resume workaround or the show path.
        if (m_isShowingInterstitial)
        {
            m_isShowingInterstitial = false;
            HandleShowAdFinished(shown);
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        // Example: resumed at 100 s with no close callback, a failed finish is forced on the first
        // frame at or after 103 s.
        if (m_isShowingInterstitial
            && m_hasResumedAfterPause
            && (Time.realtimeSinceStartup >= m_resumeAfterPauseTime + WorkaroundResumeDelay))
        {
            FinaliseInterstitial(false);
        }
    }
}
