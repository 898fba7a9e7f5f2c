/// <summary>
/// The pause button shown during a run.
/// </summary>
public class GUIPiece_GamePauseToggle : GUIPiece
{
	public GUIButton pauseButton;

	void OnPauseButtonClicked(GUIButton button)
	{
		// Clicks do nothing unless a mission is running.
		if (Mission.Instance && Mission.Instance.IsRunning)
			Mission.Instance.Pause();
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		// Added on showing and removed on hiding, so showing the piece again never adds the
		// handler twice.
		pauseButton.Clicked += OnPauseButtonClicked;
	}

	protected override void OnHiding()
	{
		base.OnHiding();
		pauseButton.Clicked -= OnPauseButtonClicked;
	}
}
