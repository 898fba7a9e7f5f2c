/*
 * Shows a rating prompt whose three buttons store the player's choice in saved properties and then
 * close it, while a static mission-start hook counts runs toward a threshold that an online
 * parameter can override.
 */
using UnityEngine;

public class GUIScreen_Rating : GUIScreen
{
	public static bool ShouldShow { get { return false; } }
	public GUIButton okayButton;
	public GUIButton notNowButton;
	public GUIButton noThanksButton;

    public static int currentVersion = 1;
	const int MinRank = 5;
    static int MinRunsSinceLastRating = 2;

	const string RunsUntilNextRating = "runs_until_next_rating";
	const string LastRatedVersionKey = "last_rated_version";

	public override void OnOpening()
    {
		base.OnOpening();

        // Handlers are attached on open and removed in OnClosing, so each open needs a matching
        // close.
        okayButton.Clicked += OnButtonClicked;
        notNowButton.Clicked += OnButtonClicked;
        noThanksButton.Clicked += OnButtonClicked;
    }
    public override void OnClosing()
    {
        base.OnClosing();

        okayButton.Clicked -= OnButtonClicked;
        notNowButton.Clicked -= OnButtonClicked;
        noThanksButton.Clicked -= OnButtonClicked;
    }

	/// <summary>
	/// Only the okay path calls Save, so the other two choices are written only when something else
	/// saves.
	/// </summary>
	void OnButtonClicked(GUIButton button)
    {
        if (button == okayButton)
		{
			Yodo1SDKManager.ShowRate();
			SaveGameManager.SetProperty( LastRatedVersionKey, currentVersion );
			SaveGameManager.SetProperty( RunsUntilNextRating, 0 );
			SaveGameManager.Save();
		}
		else if(button == notNowButton)
		{
            SaveGameManager.SetProperty(RunsUntilNextRating, 0);
		}
		else if(button == noThanksButton)
		{
			SaveGameManager.SetProperty(LastRatedVersionKey, currentVersion);
		}

		GUIScreenManager.PopScreen();
    }

    static void OnMissionStarted(Mission mission)
    {
        // With the threshold at 2, the counter goes 0, 1, 2 and then stays there; once the stored
        // rated version reaches currentVersion it stops rising.
        int runsSinceLast = SaveGameManager.GetProperty(RunsUntilNextRating);
        if (runsSinceLast >= MinRunsSinceLastRating)
            return;

        if (SaveGameManager.GetProperty(LastRatedVersionKey) >= currentVersion)
            return;

        ++runsSinceLast;
        SaveGameManager.SetProperty(RunsUntilNextRating, runsSinceLast );
    }

	public static void RegionMissonStarted()
	{
		Mission.MissionStarted += OnMissionStarted;
		// If the online value is missing or not an integer, TryParse fails and the default of 2 is
		// put back.
		if (!int.TryParse(Yodo1SDKManager.GetUMOnlineParams ("RATING_MinRunsSinceLastRating"), out MinRunsSinceLastRating))
			MinRunsSinceLastRating = 2;
	}
	protected override void Awake()
	{
		base.Awake();
	}
}
