/// <summary>
/// The platforms a bundle has a descriptor for; descriptors sort in this order.
/// </summary>
public enum Platform
{
	Android,
	iOS
}
