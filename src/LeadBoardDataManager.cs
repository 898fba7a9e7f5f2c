using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Tells how many percent of players a score beats, from the table in the streaming assets file
/// named "LeadBoard" in ResourceConfig: a header row, then rows of score and percentage, lowest
/// score first. A score takes the percentage of the highest row it reaches.
/// </summary>
public class LeadBoardDataManager
{
	private static LeadBoardDataManager s_instance;

	private List<int> m_scores = new List<int>();
	private List<int> m_percentages = new List<int>();

	public static LeadBoardDataManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new LeadBoardDataManager();
				s_instance.Load();
			}
			return s_instance;
		}
	}

	public int GetPercentage(int score)
	{
		int percentage = 0;
		for (int i = 0; i < m_scores.Count; i++)
		{
			if (score >= m_scores[i])
			{
				percentage = m_percentages[i];
			}
		}
		return percentage;
	}

	private void Load()
	{
		string filePath = Path.Combine(Application.streamingAssetsPath, ResourceConfig.ReferCsvDic["LeadBoard"]);
		int index = 0;
		using (CSVReader csv = new CSVReader(filePath, Encoding.UTF8, false))
		{
			while (csv.NextRow())
			{
				// The header row is skipped.
				if (index == 0)
				{
					index++;
					continue;
				}

				string scoreText = csv.ReadString();
				if (string.IsNullOrEmpty(scoreText))
				{
					continue;
				}

				m_scores.Add(int.Parse(scoreText));
				m_percentages.Add(csv.ReadInt());
			}
		}
	}
}
