using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The online services against the server stand-in on the loopback address: the start's login,
/// the tasks the game queues and their answers, the leaderboard panel and the player's name.
/// </summary>
public class OnlineTests
{
	/// <summary>Runs frames while the server answers in real time, until the condition holds.</summary>
	internal static void Wait(Func<bool> condition)
	{
		for (int i = 0; i < 5000 && !condition(); ++i)
		{
			Thread.Sleep(1);
			EngineLoop.RunFrame();
		}
		Assert.True(condition(), "condition not reached");
	}

	/// <summary>A fresh start of the game, pointed at the server by GameFixture.AgainstServer.</summary>
	static void StartOnline(bool waitForLogin = true)
	{
		GameFixture.Start();
		if (waitForLogin)
		{
			Wait(() => OnlineManager.Instance.IsLoggedIn && OnlineManager.Instance.CurrentTask == null);
		}
	}

	static T Run<T>(T task) where T : OnlineTask
	{
		OnlineManager.Instance.AddTask(task, null);
		Wait(() => task.IsDone);
		return task;
	}

	static string FirstMissionId { get { return MissionManager.Instance.mainMissions[0].MissionId; } }

	[Fact]
	public void TheStartLogsInAndSendsTheProfileDeviceAndSaveGame()
	{
		GameFixture.AgainstServer(server =>
		{
			server.SetConfigFlag("news_enabled", true);
			StartOnline();

			// Server status: its configuration is taken.
			Assert.True(OnlineManager.Instance.GetConfigFlag("news_enabled"));
			// Profile update: the id the server gave is the player's, and is sent from then on.
			GameServer.Server.Player player = Assert.Single(server.GetPlayers());
			Assert.Equal(player.Id, OnlineManager.Instance.LastPlayerId);
			Assert.Equal(player.Id, OnlineClient.Instance.PlayerId);
			// Device update.
			Assert.Equal(I2.Loc.LocalizationManager.CurrentLanguageCode, player.Device["language"]);
			// Save upload: the token comes back in the answer's header and names the stored save.
			SaveGameManager.Save();
			OnlineTask_UploadSaveGame upload = Run(new OnlineTask_UploadSaveGame(string.Empty));
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Finished, upload.Status);
			Assert.Equal(SaveGameManager.CurrentSaveGame.CompressedBytes, server.GetSaveGame(upload.Token));

			// A later name change sends the profile again.
			OnlineManager.Instance.PlayerName = "Skier";
			Wait(() => "Skier".Equals(server.GetPlayer(player.Id).Profile.GetValueOrDefault("name")));
			Assert.Single(server.GetPlayers());
		});
	}

	[Fact]
	public void ABestScoreReachesTheServerAndIsMarkedSubmitted()
	{
		GameFixture.AgainstServer(server =>
		{
			StartOnline();
			string missionId = FirstMissionId;
			SaveGameLeaderboardEntry entry = SaveGameManager.GenerateLeaderboardEntry("icon", "Skier", 500, Difficulty.Hard, "{\"run\":1}");
			SaveGameManager.AddLeaderboardEntry(missionId, entry);
			Wait(() => entry.IsSubmitted);

			GameServer.Server.Score score = Assert.Single(server.GetScores(missionId));
			Assert.Equal(OnlineManager.Instance.LastPlayerId, score.PlayerId);
			Assert.Equal(500, score.Value);
			Assert.Equal((int)Difficulty.Hard, score.Difficulty);
			Assert.Equal("{\"run\":1}", score.ExtraData);

			// A closed board refuses the score, which is still marked so it is not sent again.
			string otherMissionId = MissionManager.Instance.mainMissions[1].MissionId;
			server.CloseLeaderboard(otherMissionId);
			SaveGameLeaderboardEntry closedEntry = SaveGameManager.GenerateLeaderboardEntry("icon", "Skier", 300, Difficulty.Easy, string.Empty);
			SaveGameManager.AddLeaderboardEntry(otherMissionId, closedEntry);
			Wait(() => closedEntry.IsSubmitted);
			Assert.Empty(server.GetScores(otherMissionId));
		});
	}

	[Fact]
	public void ASecondPlayerFindsTheFirstAndGetsARankBelowIt()
	{
		GameFixture.AgainstServer(server =>
		{
			StartOnline();
			OnlineManager.Instance.PlayerName = "First";
			string firstId = OnlineManager.Instance.LastPlayerId;
			string missionId = FirstMissionId;
			SaveGameLeaderboardEntry best = SaveGameManager.GenerateLeaderboardEntry("icon", "First", 900, Difficulty.Easy, string.Empty);
			SaveGameManager.AddLeaderboardEntry(missionId, best);
			Wait(() => best.IsSubmitted && "First".Equals(server.GetPlayer(firstId).Profile.GetValueOrDefault("name")));

			// Another device: a new player.
			StartOnline();
			Assert.NotEqual(firstId, OnlineManager.Instance.LastPlayerId);

			// Friends by id: the known id gives the player, the unknown one is left out.
			OnlineTask_LookupFriendsById byId = Run(new OnlineTask_LookupFriendsById(new List<string> { firstId, "P999999" }));
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Finished, byId.Status);
			OnlinePlayer friend = Assert.Single(byId.FriendPlayers);
			Assert.Equal(firstId, friend.id);
			Assert.Equal("First", friend.name);

			// Friends by account: no account is linked, so none is asked for and none comes back.
			new OnlineAccount("ktplay", "icon_ktplay");
			OnlineTask_LookupAccountFriends byAccount = Run(new OnlineTask_LookupAccountFriends());
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Finished, byAccount.Status);
			Assert.Empty(byAccount.FriendPlayers);

			// Rank prediction: the global board shows the own best with the rank the server predicts.
			SaveGameManager.AddLeaderboardEntry(missionId, SaveGameManager.GenerateLeaderboardEntry("icon", "Second", 400, Difficulty.Easy, string.Empty));
			LeaderboardGroup group = LeaderboardManager.Instance.GetLeaderboardGroup(missionId);
			int predictedRank = -1;
			OnlineLeaderboard global = null;
			group.GlobalLeaderboardLoaded += (board, personalBest, rank, result) => { global = board; predictedRank = rank; };
			group.LoadLeaderboard(LeaderboardScope.Global);
			Wait(() => global != null);
			Assert.Equal(2, predictedRank);
			Assert.Equal(400, global.GetEntry(0).Score);
		});
	}

	[Fact]
	public void RatingTicketAndNetworkTimeAreSent()
	{
		GameFixture.AgainstServer(server =>
		{
			StartOnline();
			string missionId = FirstMissionId;

			// Mission rating: sent, then no longer waiting to be sent.
			SaveGameManager.CurrentSaveGame.SetMissionRating(missionId, 4);
			SaveGameMission mission = SaveGameManager.GetMisson(missionId);
			Wait(() => !mission.RatingRequiresSubmit);
			Assert.Equal(4, server.GetPlayer(OnlineManager.Instance.LastPlayerId).Ratings[missionId]);

			// Support ticket.
			OnlineTask_SubmitSupportTicket ticket = Run(new OnlineTask_SubmitSupportTicket("T1", "billing", "coins missing"));
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Finished, ticket.Status);
			GameServer.Server.SupportTicket stored = Assert.Single(server.GetSupportTickets());
			Assert.Equal(OnlineManager.Instance.LastPlayerId, stored.PlayerId);
			Assert.Equal("coins missing", stored.Body);

			// Network time: the server's clock.
			OnlineTask_NetworkTime time = Run(new OnlineTask_NetworkTime());
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Finished, time.Status);
			Assert.InRange(time.networkTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
		});
	}

	[Fact]
	public void AServerDownKeepsTheGameLoggedOutAndFailedRequestsReportTheirError()
	{
		GameFixture.AgainstServer(server =>
		{
			server.SetStatus("maintenance");
			StartOnline(false);

			// The rating waits behind the status check; the server refuses it from a player it
			// never gave an id: the task aborts with that error and the rating stays unsent.
			string missionId = FirstMissionId;
			SaveGameManager.CurrentSaveGame.SetMissionRating(missionId, 3);
			OnlineTask_SubmitMissionRating rating = OnlineManager.Instance.FindTask<OnlineTask_SubmitMissionRating>(t => t.MissionId == missionId);
			Wait(() => rating.IsDone);
			Assert.False(OnlineManager.Instance.IsLoggedIn);
			Assert.Empty(server.GetPlayers());
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Aborted, rating.Status);
			Assert.Equal(OnlineClient.Result.NotLoggedIn, rating.LastResult);
			Assert.True(SaveGameManager.GetMisson(missionId).RatingRequiresSubmit);

			// No server at all: a network error.
			server.Stop();
			OnlineTask_SubmitSupportTicket ticket = Run(new OnlineTask_SubmitSupportTicket("T2", "other", "hello"));
			Assert.Equal(OnlineTaskStatus.OnlineTaskStatus_Aborted, ticket.Status);
			Assert.Equal(OnlineClient.Result.NetworkError, ticket.LastResult);
		});
	}

	/// <summary>The inspector's part for a panel made in a test: every reference a blank child carrying it.</summary>
	static void Fill(Component target, int depth)
	{
		for (Type type = target.GetType(); type.Namespace != "UnityEngine"; type = type.BaseType)
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				bool isReference = typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType == typeof(GameObject);
				if (!isReference || field.FieldType.IsAbstract || (UnityEngine.Object)field.GetValue(target) || depth > 2)
					continue;
				var child = new GameObject(field.Name);
				child.transform.SetParent(target.transform, false);
				Component component = field.FieldType == typeof(GameObject) ? null : child.GetComponent(field.FieldType) ?? child.AddComponent(field.FieldType);
				if (component)
					Fill(component, depth + 1);
				field.SetValue(target, component ? component : (object)child);
			}
	}

	[Fact]
	public void TheLeaderboardPanelListsTheLocalBoardWithThePlayersRow()
	{
		GameFixture.AgainstServer(server =>
		{
			StartOnline(false);
			string missionId = FirstMissionId;
			SaveGameLeaderboardEntry mine = SaveGameManager.GenerateLeaderboardEntry("icon", "Skier", 500, Difficulty.Easy, string.Empty);
			SaveGameManager.AddLeaderboardEntry(missionId, SaveGameManager.GenerateLeaderboardEntry("icon", "Ann", 800, Difficulty.Easy, string.Empty));
			SaveGameManager.AddLeaderboardEntry(missionId, mine);
			SaveGameManager.AddLeaderboardEntry(missionId, SaveGameManager.GenerateLeaderboardEntry("icon", "Cid", 100, Difficulty.Easy, string.Empty));

			GameObject rowPrefab = EngineLoop.CreatePrefab("GUIElement_CommonLeaderboardEntry", typeof(GUIElement_CommonLeaderboardEntry));
			GUIElement_CommonLeaderboardEntry row = rowPrefab.GetComponent<GUIElement_CommonLeaderboardEntry>();
			Fill(row, 0);
			row.normalPlayerNameTheme = ScriptableObject.CreateInstance<GUILabelTheme>();
			GameObject panelObject = new GameObject("GUILeaderboard");
			panelObject.SetActive(false);
			GUILeaderboard panel = panelObject.AddComponent<GUILeaderboard>();
			Fill(panel, 0);
			panel.entryList.elementPrefab = rowPrefab.GetComponent<GUIElement_CommonLeaderboardEntry>();
			panelObject.SetActive(true);

			panel.Setup(LeaderboardManager.Instance.GetLeaderboardGroup(missionId), LeaderboardScope.Local, mine);

			Assert.Equal(3, panel.entryList.ElementCount);
			var rows = new List<GUIElement_CommonLeaderboardEntry>();
			for (int i = 0; i < 3; ++i)
				rows.Add(panel.entryList.GetElementAt<GUIElement_CommonLeaderboardEntry>(i));
			Assert.Equal(new[] { "1.", "2.", "3." }, rows.ConvertAll(r => r.rankLabel.text));
			Assert.Equal(new[] { "Ann", "Skier", "Cid" }, rows.ConvertAll(r => r.playerNameLabel.text));
			Assert.Equal(new[] { false, true, false }, rows.ConvertAll(r => r.highlightSprite.enabled));
			Assert.False(panel.myScoreRoot.activeSelf);
		});
	}

	[Fact]
	public void TheEditedNameIsCheckedAgainstTheBadWordList()
	{
		GameFixture.AgainstServer(server =>
		{
			StartOnline();
			GameObject nameObject = new GameObject("GUIPlayerName");
			nameObject.SetActive(false);
			GUIPlayerName playerName = nameObject.AddComponent<GUIPlayerName>();
			Fill(playerName, 0);
			playerName.online = true;
			UIInput input = playerName.nameInput;
			input.gameObject.AddComponent<GUINameInputValidator>();
			input.onChange.Add(new EventDelegate(playerName.OnNameInputModified));
			input.onSubmit.Add(new EventDelegate(playerName.OnNameInputSubmitted));
			nameObject.SetActive(true);
			EngineLoop.RunFrame();

			// An edit closed without typing leaves nothing behind for the next one.
			playerName.OnNameInputSelected();
			playerName.StopEditing();

			playerName.OnNameInputSelected();
			input.Insert("Bob\nshit");
			input.Submit();
			Assert.False(playerName.IsEditing);
			Assert.Equal("Bob*", OnlineManager.Instance.PlayerName);
			Wait(() => "Bob*".Equals(server.GetPlayer(OnlineManager.Instance.LastPlayerId).Profile.GetValueOrDefault("name")));

			string words = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, ResourceConfig.ReferCsvDic["Mod"]));
			Assert.True(GameTools.RegixName("what the shit", words.Replace("\r", string.Empty)));
			Assert.False(GameTools.RegixName("Skier", words.Replace("\r", string.Empty)));
		});
	}
}
