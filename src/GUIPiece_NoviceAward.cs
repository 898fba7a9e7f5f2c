/// <summary>
/// The new-player reward panel; its tiles (GUIElement_NoviceAwardItem) hide it once a reward is
/// claimed.
/// </summary>
public class GUIPiece_NoviceAward : GUIPiece
{
}
