using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the tutorial pages, in sets, and remembers in the save game which sets the player has
/// viewed.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	[Serializable]
	public class Page
	{
		public string textureName;
		public string description;
		public TutorialButtonAction buttonAction = TutorialButtonAction.None;
		public string buttonText;
		public CommentMessage[] commentMessages = new CommentMessage[0];
	}

	[Serializable]
	public class PageSet
	{
		public string name;
		public Page[] pages = new Page[0];
	}

	const string ViewedKeyPrefix = "tutorial_viewed_";

	public static TutorialManager Instance { get; private set; }

	// The intro's pages, which a first run shows before the character setup: a picture and its text each.
	public PageSet[] pageSets =
	{
		new PageSet { name = "intro", pages = new[]
		{
			new Page { textureName = "tutorial_intro_1", description = "TUTORIAL_INTRO_1" },
			new Page { textureName = "tutorial_intro_2", description = "TUTORIAL_INTRO_2" },
			new Page { textureName = "tutorial_intro_3", description = "TUTORIAL_INTRO_3" },
		} },
	};

	public bool HasUnviewedPageSets()
	{
		return GetPageSetsToShow().Count > 0;
	}

	/// <summary>
	/// The sets not yet viewed, in their order.
	/// </summary>
	public List<PageSet> GetPageSetsToShow()
	{
		List<PageSet> toShow = new List<PageSet>();
		foreach (PageSet pageSet in pageSets)
		{
			if (!IsViewed(pageSet))
			{
				toShow.Add(pageSet);
			}
		}
		return toShow;
	}

	public List<PageSet> GetViewedPageSets()
	{
		List<PageSet> viewed = new List<PageSet>();
		foreach (PageSet pageSet in pageSets)
		{
			if (IsViewed(pageSet))
			{
				viewed.Add(pageSet);
			}
		}
		return viewed;
	}

	public void MarkPageSetViewed(PageSet pageSet)
	{
		if (pageSet == null || IsViewed(pageSet))
		{
			return;
		}
		SaveGameManager.SetProperty(ViewedKeyPrefix + pageSet.name, 1);
	}

	bool IsViewed(PageSet pageSet)
	{
		return SaveGameManager.GetProperty(ViewedKeyPrefix + pageSet.name) == 1;
	}

	void Awake()
	{
		Instance = this;
	}
}
