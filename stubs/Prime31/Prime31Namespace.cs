// Stand-in for Prime31's namespace Prime31, which a game file imports; nothing in it is used.
namespace Prime31
{
	public static class Prime31Namespace
	{
	}
}
