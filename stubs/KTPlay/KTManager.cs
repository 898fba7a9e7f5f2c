// Stand-in for KTPlay's KTManager: opening the community window; there is none, so it is only logged.
using System;

public static class KTManager
{
	public static void ShowKT()
	{
		Console.Error.WriteLine("[KTPlay] ShowKT");
	}
}
