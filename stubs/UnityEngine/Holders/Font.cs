// Stand-in for the Unity engine: Font, a font asset (held, not rasterised).
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font() { }
	}
}
