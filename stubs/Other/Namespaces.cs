// Stand-in for the namespaces Polymorph2010, ArabicSupport and Core.Json, which game files import; nothing in them is used.
namespace Polymorph2010
{
	public static class Polymorph2010Namespace
	{
	}
}

namespace ArabicSupport
{
	public static class ArabicSupportNamespace
	{
	}
}

namespace Core.Json
{
	public static class CoreJsonNamespace
	{
	}
}
