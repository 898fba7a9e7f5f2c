/// <summary>
/// When shown, fills the icon, name and description from the current mission. Every frame it hides
/// the description once TimeSinceShow passes descriptionShowDuration (5 by default) or the score
/// piece's combo transition is showing.
/// </summary>
public class GUIPiece_GameEvent : GUIPiece
{
	public UISprite iconSprite;

	public UILabel nameLabel;

	public UILabel descriptionLabel;

	public GUITransition descriptionTransition;

	public float descriptionShowDuration = 5f;

	protected override void OnShowing()
	{
		base.OnShowing();
		iconSprite.spriteName = Mission.Instance.IconName;
		GUIUtils.SetTerm(nameLabel, Mission.Instance.DisplayName);
		descriptionLabel.text = Mission.Instance.Description;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (TimeSinceShow > descriptionShowDuration || GUIPiece.Get<GUIPiece_GameScore>().comboTransition.IsShowing)
		{
			descriptionTransition.Hide();
		}
	}
}
