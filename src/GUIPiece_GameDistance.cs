/// <summary>
/// Shows the mission's current distance, rewriting the number and choosing "metre" or "metres" only
/// when the integer distance differs from the last shown value.
/// </summary>
public class GUIPiece_GameDistance : GUIPiece
{
	public UILabel distanceText;

	public UILabel unitsText;

	private int m_lastDistance;

	protected override void OnUpdate()
	{
		base.OnUpdate();
		int currentDistance = Mission.Instance.CurrentDistance;
		if (currentDistance != m_lastDistance)
		{
			distanceText.text = currentDistance.ToString("N0");
			unitsText.text = ((currentDistance == 1) ? "metre" : "metres");
			m_lastDistance = currentDistance;
		}
	}
}
