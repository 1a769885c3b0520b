using UnityEngine;
using Xunit;

public class MultiplayerTests : GameTest, System.IDisposable
{
	// GameTest's static reset does not re-run initializers on .NET 10: put back what these tests set.
	public new void Dispose()
	{
		Scenes.multiGameType = eMultiGameType.eMultiGameTypePvP;
		Scenes.multiHour = 12;
		Scenes.multiAllowStorm = false;
		CloudSave_UserSession.logged_account_id = 0;
		base.Dispose();
	}

	static void Sink(params string[] ships)
	{
		foreach (string s in ships) Run("send " + s + " HitHull 10000 player");
	}

	[Fact]
	public void PvpSinkingTheRemoteShipGivesVictoryAndDefeat()
	{
		Run("load MultiStart", "wait 2");
		Sink("Ship_Brig_1");
		Run("wait 5");
		Assert.Contains("Multiplayer: player 0 victory 1 vs 1", log);
		Assert.Contains("Multiplayer: player 1 defeat 1 vs 1", log);
		Assert.Contains("Analytics: Gameplay/MissionVictory/Multiplayer/1", log);
		Assert.Empty(errors);
	}

	// The session's hour (not Player.hour, 12: ambient 9) and storm decide the ambient; storm only from 6 to 21.
	[Theory]
	[InlineData(13, true, 5)]
	[InlineData(23, true, 10)]
	[InlineData(7, false, 2)]
	public void SessionHourAndStormPickTheAmbient(int hour, bool storm, int ambient)
	{
		Run("set Scenes.multiHour " + hour, "set Scenes.multiAllowStorm " + storm, "load MultiStart", "wait 1");
		Assert.Equal(ambient, Find<SceneBuilder>().ambientType);
		Assert.Equal(storm && ambient == 5, Weather.storm);
	}

	// A third TeamA player without ships is marked once; the teams' counts go own team first on
	// victory, and the enemy's first on defeat (the stand-in logs own vs enemy).
	[Fact]
	public void PvpPlayerWithoutShipsLosesShipsWhileTeamFightsOn()
	{
		Run("load MultiStart", "wait 2");
		MultiplayerGame.instance.players.Add(new MultiplayerPlayer { networkNum = 2, party = eParty.france, team = MultiplayerTeam.TeamA });
		Run("wait 3");
		Sink("Ship_Brig_1");
		Run("wait 5");
		Assert.Single(log, "Multiplayer: player 2 lost ships");
		Assert.Contains("Multiplayer: player 0 victory 2 vs 1", log);
		Assert.Contains("Multiplayer: player 2 victory 2 vs 1", log);
		Assert.Contains("Multiplayer: player 1 defeat 1 vs 2", log);
	}

	// Team totals are taken before the delay: the local ship sinking during it keeps the victory.
	[Fact]
	public void PvpShipsLostDuringTheDelayDoNotChangeTheResult()
	{
		Run("load MultiStart", "wait 2");
		Sink("Ship_Brig_1");
		Run("wait 1.5");
		Sink("Ship_Brig_0");
		Run("wait 5");
		Assert.Contains("Multiplayer: player 0 victory 1 vs 1", log);
		Assert.Contains("Multiplayer: player 1 defeat 1 vs 1", log);
		Assert.DoesNotContain(log, l => l.Contains("player 0 defeat") || l.Contains("lost ships"));
	}

	// PvE: both players on one side against the AI; the AI side counts as the configured players count.
	[Theory]
	[InlineData("victory 2 vs 3", "Ship_Brig_2", "Ship_Brig_3")]
	[InlineData("defeat 2 vs 3", "Ship_Brig_0", "Ship_Brig_1")]
	public void PveEndsWhenTheAiOrThePlayersAreGone(string result, string first, string second)
	{
		Run("set Scenes.multiGameType eMultiGameTypePvE", "load MultiStart", "wait 2", "set MultiplayerGame.instance.config.playersCount 3");
		Assert.Equal(4, ((Ship[])Object.FindObjectsOfType(typeof(Ship))).Length);
		Sink(first);
		Run("wait 2");
		Assert.DoesNotContain(log, l => l.Contains(" vs "));
		Sink(second);
		Run("wait 5");
		Assert.Contains("Multiplayer: player 0 " + result, log);
		Assert.Contains("Multiplayer: player 1 " + result, log);
		Assert.Equal(result.StartsWith("defeat"), log.Contains("Multiplayer: player 0 lost ships"));
		Assert.Empty(errors);
	}

	[Fact]
	public void UnknownGameTypeIsLoggedAsError()
	{
		Run("load MultiStart", "set MultiplayerGame.instance.config.gameType 7", "wait 2");
		Assert.Contains("Check victory - unknown gameType=7", errors);
	}

	[Fact]
	public void TestCommandsSendScoreAndShowScoresAndLeaderboard()
	{
		Run("set CloudSave_UserSession.logged_account_id 8", "send MainMenu OnTestCmd1",
			"set CloudSave_UserSession.logged_account_id 7", "send MainMenu OnTestCmd1", "send MainMenu OnTestCmd1",
			"send MainMenu OnTestCmd2", "send MainMenu OnTestCmd3");
		Assert.Equal(3, log.FindAll(l => l == "CallbackSendPlayerScore").Count);
		Assert.Contains("CallbackGetPlayerScore  gamesCnt: 0 2 2  scores: 0 110 110  positions: 0 1 1", log);
		int i = log.IndexOf("leaderboard TOTAL");
		Assert.Equal("1. Player7 (7) 110 2 (You)", log[i + 1]);
		Assert.Equal("2. Player8 (8) 55 1 ", log[i + 2]);
	}

	[Theory]
	[InlineData(false, "NotLoggedIn")]
	[InlineData(true, "RequestFailed")]
	public void TestCommandsLogTheirErrorCallbacks(bool signedIn, string code)
	{
		if (signedIn) Run("set CloudSave_UserSession.logged_account_id 7");
		WebServer.Stop();
		Run("send MainMenu OnTestCmd1", "send MainMenu OnTestCmd2", "send MainMenu OnTestCmd3");
		foreach (string c in new[] { "SendPlayerScore", "GetPlayerScore", "GetScoreLeaderboard" })
			Assert.Contains("Callback" + c + "Error: " + code, log);
	}
}
