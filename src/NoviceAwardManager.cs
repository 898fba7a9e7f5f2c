using System;

/// <summary>
/// Keeps the new-player rewards' listeners: NoviceItemsLoaded runs after a reward has been given.
/// </summary>
public class NoviceAwardManager
{
	private static NoviceAwardManager s_instance;

	public Action NoviceItemsLoaded;

	public static NoviceAwardManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new NoviceAwardManager();
			}
			return s_instance;
		}
	}
}
