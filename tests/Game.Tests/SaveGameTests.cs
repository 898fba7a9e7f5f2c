/*
 * Tests SaveGame, the store behind SaveGameManager. Coin, token and item changes are named
 * transactions, and properties and strings are kept beside them; everything is written to
 * SaveGameManager.SaveGamePath and read back. Some tests go through SaveGameManager after
 * GameFixture.Start or Reload, while others build SaveGame objects directly and merge them with
 * ApplyLocalChanges. LoadFile reads a written file into a new SaveGame.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

public class SaveGameTests
{
	const string Booster = "Item_Booster_CoinMagnet";

	/// <summary>
	/// LoadFile fails the test at once when Load returns false, so a file that cannot be read does
	/// not show up later as wrong values.
	/// </summary>
	static SaveGame LoadFile(string path)
	{
		SaveGame saveGame = new SaveGame();
		Assert.True(saveGame.Load(path));
		return saveGame;
	}

	[Fact]
	public void TheStartCreatesTheSaveFileAndTheNextRunLoadsItBack()
	{
		GameFixture.StartAtSetup();
		string dataPath = GameFixture.DataPath;
		string savePath = SaveGameManager.SaveGamePath;
		// A first run sets the player up; the end of the setup writes the save file.
		foreach (string button in new[] { "maleButton", "SureEditName", "snowboardButton", "easyButton" })
			Program.Execute(button);
		Assert.True(File.Exists(savePath));
		string playerName = SaveGameManager.LocalPlayerName;
		Assert.False(string.IsNullOrEmpty(playerName));

		SaveGameManager.AddCoins(500, "coins");
		SaveGameManager.AddTokens(20, "tokens");
		// Spends 200 coins on 2 boosters, so the 500 coins leave the 300 that are checked after
		// the restart.
		SaveGameManager.CoinBuyItem(200, Booster, 2, "buy");
		SaveGameManager.SetProperty("runs", 7);
		SaveGameManager.SetString("nickname", "Ana");
		Assert.True(SaveGameManager.Save());

		GameFixture.Start(dataPath);
		// The restart reads the intro flag, the player's name and every value from the file
		// written by setup and Save.
		Assert.True(GUIScreen.Get<GUIScreen_Tutorials>().HasShownIntro);
		Assert.Equal(playerName, SaveGameManager.LocalPlayerName);
		Assert.Equal(300, SaveGameManager.Coins);
		Assert.Equal(20, SaveGameManager.Tokens);
		Assert.Equal(2, SaveGameManager.GetItem(Booster).Count);
		Assert.Equal(7, SaveGameManager.GetProperty("runs"));
		Assert.Equal("Ana", SaveGameManager.GetString("nickname", null));
	}

	[Fact]
	public void PurchasesGoThroughTheLedgerAndAreRefusedWhenFundsAreShort()
	{
		GameFixture.Reload();
		SaveGameManager.AddCoins(300, "gift");
		SaveGameManager.AddTokens(5, "tokens");

		SaveGameManager.CoinBuyItem(200, Booster, 1, "buy1");
		// A retried purchase is not charged twice; one beyond the balance is refused.
		SaveGameManager.CoinBuyItem(200, Booster, 1, "buy1");
		// After the first buy, 300 − 200 leaves 100, which is below 200, so buy2 is refused; the
		// repeated id buy1 was not charged again.
		SaveGameManager.CoinBuyItem(200, Booster, 1, "buy2");
		// 10 tokens are more than the 5 held, so this buy is refused and the booster count stays
		// 1.
		SaveGameManager.TokenBuyItem(10, Booster, 1, "buy3");
		Assert.Equal(100, SaveGameManager.Coins);
		Assert.Equal(5, SaveGameManager.Tokens);
		Assert.Equal(1, SaveGameManager.GetItem(Booster).Count);

		// The balances are the ledger replayed.
		SaveGameManager.Save();
		SaveGame reloaded = LoadFile(SaveGameManager.SaveGamePath);
		Assert.Equal(100, reloaded.Coins);
		Assert.Equal(5, reloaded.Tokens);
		Assert.Equal(1, reloaded.GetItem(Booster).Count);
	}

	[Fact]
	public void CoinAndTokenTransactionsAddNoNamelessItem()
	{
		GameFixture.Reload();
		SaveGameManager.AddCoins(10, "coins");
		SaveGameManager.AddTokens(10, "tokens");

		// Reads the private m_items dictionary by reflection; coin and token transactions carry no
		// item name, so the dictionary must stay empty.
		var items = (Dictionary<string, SaveGameItem>)typeof(SaveGame)
			.GetField("m_items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SaveGameManager.CurrentSaveGame);
		Assert.Empty(items);
	}

	[Fact]
	public void ASecondCopyMergesIn()
	{
		GameFixture.Reload();
		// Both copies share the first transaction; each spent its coins on another item.
		SaveGame current = new SaveGame();
		current.AddCoins(100, "start");
		current.CoinBuyItem(100, "Item_Booster_PocketRocket", 1, "buyRocket");
		current.SetProperty("best", 10);
		SaveGame local = new SaveGame();
		local.AddCoins(100, "start");
		local.CoinBuyItem(100, Booster, 1, "buyMagnet");
		local.AddCoins(1000, "gift");
		local.SetProperty("best", 5);
		local.SetProperty("runs", 3);
		local.SetString("nickname", "Ana");

		// The shared "start" transaction counts once and both buys apply: 100 + 1000 − 100 − 100 =
		// 900. The current copy's best of 10 stays over the local copy's 5, while runs and
		// nickname come from the local copy.
		current.ApplyLocalChanges(local);

		// The purchase waits for the gift's coins and is then applied once.
		Assert.Equal(900, current.Coins);
		Assert.Equal(1, current.GetItem(Booster).Count);
		Assert.Equal(1, current.GetItem("Item_Booster_PocketRocket").Count);
		Assert.Equal(10, current.GetProperty("best"));
		Assert.Equal(3, current.GetProperty("runs"));
		Assert.Equal("Ana", current.GetString("nickname"));
	}

	/// <summary>
	/// A challenge value that only the merged-in copy has must survive a save to merged.dat and a
	/// reload.
	/// </summary>
	[Fact]
	public void AKeyOnlyTheOtherCopyHasIsSavedAfterTheMerge()
	{
		GameFixture.Reload();
		SaveGame current = new SaveGame();
		SaveGame local = new SaveGame();
		local.SetChallengeValue("Challenge_PenguinPeaks_Distance", 3);

		current.ApplyLocalChanges(local);

		string path = Path.Combine(GameFixture.DataPath, "merged.dat");
		Assert.True(current.Save(path));
		Assert.Equal(3, LoadFile(path).GetChallengeValue("Challenge_PenguinPeaks_Distance"));
	}

	[Fact]
	public void AnOlderUnscrambledFileLoads()
	{
		GameFixture.Reload();
		// Plain JSON, compressed with gzip only and written straight to the save path, holds the
		// transactions, properties and strings that LoadGame must read.
		string json = "{\"transactions\":[{\"id\":\"a\",\"coins\":250},{\"id\":\"b\",\"item_name\":\"" + Booster + "\",\"item_count\":2}],"
			+ "\"properties\":{\"runs\":4},\"strings\":[{\"key\":\"nickname\",\"value\":\"Ana\",\"timestamp\":1}]}";
		byte[] bytes = Encoding.UTF8.GetBytes(json);
		File.WriteAllBytes(SaveGameManager.SaveGamePath, CompressionUtils.CompressBinaryGzip(bytes, bytes.Length));

		SaveGameManager.LoadGame();

		Assert.Equal(250, SaveGameManager.Coins);
		Assert.Equal(2, SaveGameManager.GetItem(Booster).Count);
		Assert.Equal(4, SaveGameManager.GetProperty("runs"));
		Assert.Equal("Ana", SaveGameManager.GetString("nickname", null));
	}

	[Fact]
	public void ACorruptFileIsRefusedAndTheGameStartsFresh()
	{
		GameFixture.Reload();
		SaveGameManager.AddCoins(250, "coins");
		SaveGameManager.Save();
		byte[] bytes = File.ReadAllBytes(SaveGameManager.SaveGamePath);
		// The range operator keeps the first half of the bytes, which cuts the file off partway
		// through.
		File.WriteAllBytes(SaveGameManager.SaveGamePath, bytes[..(bytes.Length / 2)]);

		SaveGame saveGame = new SaveGame();
		Assert.False(saveGame.Load(SaveGameManager.SaveGamePath));

		// Reloading over the bad file starts with 0 coins instead of the 250 that were saved.
		GameFixture.Reload(GameFixture.DataPath);
		Assert.Equal(0, SaveGameManager.Coins);
	}
}
