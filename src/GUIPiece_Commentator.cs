using UnityEngine;

/// <summary>
/// The commentator's speech bubble: CommentManager shows it with a message and hides it again.
/// </summary>
public class GUIPiece_Commentator : GUIPiece
{
	public UILabel messageLabel;

	public void SetMessage(string text)
	{
		if (messageLabel)
		{
			messageLabel.text = text;
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		GUIScreen screen = GUIScreenManager.Instance ? GUIScreenManager.CurrentScreen : null;
		if (screen && screen.CurrentCommentatorPosition)
		{
			transform.position = screen.CurrentCommentatorPosition.position;
		}
	}
}
