// Stand-in for the Unity engine: Physics2D settings (no simulation; the values are held).
namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
	}
}
