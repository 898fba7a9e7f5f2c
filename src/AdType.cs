/// <summary>
/// The kinds of ad a zone shows.
/// </summary>
public enum AdType
{
	None,
	Video,
	Playable,
	Offer,
}
