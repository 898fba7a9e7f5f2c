/// <summary>
/// Shows the power-up the player holds during a multiplayer run.
/// </summary>
public class GUIPiece_GamePowerup : GUIPiece
{
}
