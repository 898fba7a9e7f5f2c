using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the new-player rewards, one a login day, and their listeners: NoviceItemsLoaded runs after
/// a reward has been given.
/// </summary>
public class NoviceAwardManager
{
	public const string FileName = "novice_award.txt";

	private static NoviceAwardManager s_instance;

	public Action NoviceItemsLoaded;

	private List<NoviceAwardData> m_items;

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

	/// <summary>
	/// The rewards in day order, read on first use from StreamingAssets/Config/novice_award.txt:
	/// one NoviceAwardData as JSON a line, its index the login day it is given on.
	/// </summary>
	public List<NoviceAwardData> Items
	{
		get
		{
			if (m_items == null)
			{
				m_items = new List<NoviceAwardData>();
				string filePath = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Config"), FileName);
				foreach (string line in File.Exists(filePath) ? File.ReadAllLines(filePath) : new string[0])
				{
					if (line.Trim().StartsWith("{"))
					{
						m_items.Add(JsonUtility.FromJson<NoviceAwardData>(line));
					}
				}
			}
			return m_items;
		}
	}

	/// <summary>The reward of the given login day (1 the first), or null past the last one.</summary>
	public NoviceAwardData GetDay(int day)
	{
		return Items.Find(data => data.index == day);
	}
}
