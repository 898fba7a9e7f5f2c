/*
 * Checks the challenge table's lookups, the push-map thresholds, and a serialisable component
 * tree's round trip through a hashtable and JSON text. SerialisedPart is a test component with one
 * field of each kind the round trip has to carry: numbers, a bool, a string, an enum, an array, a
 * list, a vector, a nested part and a reference outside the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// child nests a second part in the tree. target points to an object outside it, which comes back
/// through the manager's references.
/// </summary>
public class SerialisedPart : SerialisableComponent
{
	public int count;
	public float speed;
	public bool isOn;
	public string label = string.Empty;
	public CSVData.CHALTYPE kind;
	public int[] values = new int[0];
	public List<string> tags = new List<string>();
	public Vector3 offset;
	public SerialisedPart child;
	public ItemSet target;
}

public class CsvAndSerialisationTests
{
	static Mission MainMission(string map)
	{
		return MissionManager.Instance.GetMissionByMissionName("Mission_Main_" + map);
	}

	[Fact]
	public void TheChallengeTableAnswersAChallengeByItsMap()
	{
		GameFixture.Reload();
		// Only the table manager is created; no scene is built.
		CSVDataMananger.CreateInstance();

		GameObject owner = new GameObject("Challenge_JurassicLark_Burn");
		// Kept inactive so Awake does not run on the component before the test sets it up.
		owner.SetActive(false);
		Challenge challenge = owner.AddComponent<Challenge_Burn>();
		// The mission name picks the row, which gives key JurassicLark, unlock level 1 and count
		// 3.
		challenge.SetChalType("Mission_Main_JurassicLark");

		Assert.Equal("JurassicLark", challenge.challengeData.key);
		Assert.Equal(1, challenge.challengeData.unlockLevel);
		Assert.Equal(3, challenge.challengeData.count);
		// Outside its own map's rows a challenge is still found; an unknown one is not.
		Assert.Same(challenge.challengeData, CSVDataMananger.Instance.GetChallengeData("Challenge_JurassicLark_Burn", "Moon"));
		Assert.Null(CSVDataMananger.Instance.GetChallengeData("Challenge_Unknown"));
	}

	[Fact]
	public void ThePushMapIsTheFirstThresholdCrossed()
	{
		GameFixture.Start();
		Assert.NotNull(CSVDataMananger.Instance);

		GameObject owner = new GameObject("Challenge_PenguinPeaks_Distance");
		owner.SetActive(false);
		Challenge challenge = owner.AddComponent<Challenge_Backflip>();
		// A finalised challenge worth 16 stars, added to PenguinPeaks so CountStars totals exactly
		// 16.
		challenge.rewardStars = 16;
		challenge.IsFinalised = true;
		MainMission("PenguinPeaks").challenges.Add(challenge);
		ChallengeManager.Instance.CountStars();
		Assert.Equal(16, ChallengeManager.Instance.TotalCurrentStars);

		Assert.Same(MainMission("JurassicLark"), CSVDataMananger.Instance.GetPushMap(0));
		Assert.Same(MainMission("TwisterCanyon"), CSVDataMananger.Instance.GetPushMap(5));
		// With 16 stars counted, starts 0 and 5 each pick a different map, and 15 picks none.
		Assert.Null(CSVDataMananger.Instance.GetPushMap(15));
	}

	[Fact]
	public void ASerialisableComponentTreeTurnsIntoATableAndBack()
	{
		GameFixture.Reload();
		// The engine builds every script into one assembly, where the serialiser finds the types it names.
		ResolveEventHandler resolve = (sender, args) => args.Name == typeof(SerialisedPart).FullName ? typeof(SerialisedPart).Assembly : null;
		AppDomain.CurrentDomain.TypeResolve += resolve;
		try
		{
			SerialisationManager manager = new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
			ItemSet target = new GameObject("equipment").AddComponent<ItemSet>();

			GameObject rootObject = new GameObject("Root");
			SerialisedPart root = rootObject.AddComponent<SerialisedPart>();
			// A second component on the root, checked to come back with its defaultIndex of 2.
			rootObject.AddComponent<ItemSet>().defaultIndex = 2;
			root.count = 3;
			root.speed = 1.5f;
			root.isOn = true;
			root.label = "front";
			root.values = new[] { 4, 5 };
			root.tags = new List<string> { "a", "b" };
			root.offset = new Vector3(1, 2, 3);
			root.target = target;
			root.child = new GameObject("Child").AddComponent<SerialisedPart>();
			root.child.count = 7;

			Hashtable table = (Hashtable)SerialisationUtils.Serialise(root);
			Assert.Equal("Root", table["_name"]);
			// The outside target is kept in the manager's References rather than copied into the
			// table.
			Assert.Contains(target, manager.References);

			// Stored as JSON text, as the tables are meant to be.
			Hashtable stored = (Hashtable)MiniJSON.jsonDecode(MiniJSON.jsonEncode(table));
			SerialisedPart copy = (SerialisedPart)SerialisationUtils.Deserialise(typeof(SerialisedPart), stored);

			Assert.Equal("Root", copy.gameObject.name);
			Assert.Equal(3, copy.count);
			Assert.Equal(1.5f, copy.speed);
			Assert.True(copy.isOn);
			Assert.Equal("front", copy.label);
			Assert.Equal(new[] { 4, 5 }, copy.values);
			Assert.Equal(new List<string> { "a", "b" }, copy.tags);
			Assert.Equal(new Vector3(1, 2, 3), copy.offset);
			// Deserialising resolves the reference back to the very same target instance.
			Assert.Same(target, copy.target);
			Assert.Equal(2, copy.GetComponent<ItemSet>().defaultIndex);
			Assert.Equal(7, copy.child.count);
			// The nested part is rebuilt as a child of the copy's transform.
			Assert.Same(copy.transform, copy.child.transform.parent);
		}
		finally
		{
			// Removed in finally so later tests never see the handler, even when an assertion
			// throws.
			AppDomain.CurrentDomain.TypeResolve -= resolve;
		}
	}
}
