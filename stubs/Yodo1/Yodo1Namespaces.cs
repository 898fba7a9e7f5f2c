// Stand-in for the publisher SDK's namespaces Yodo1 and Yodo1.Analytics, which game files import; nothing in them is used.
namespace Yodo1
{
	public static class Yodo1Namespace
	{
	}
}

namespace Yodo1.Analytics
{
	public static class Yodo1AnalyticsNamespace
	{
	}
}
