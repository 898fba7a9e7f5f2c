/// <summary>
/// Multiplayer points of each player; the names show during the challenge intro.
/// </summary>
public class GUIPiece_GameNetPoints : GUIPiece
{
	public GUITransition namesTransition;

	public void ShowNames()
	{
		namesTransition.Show();
	}

	public void HideNames()
	{
		namesTransition.Hide();
	}
}
