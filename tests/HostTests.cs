/*
 * Checks the host's scene flow: starting a game passes through the loading scene to a sea mission,
 * and an unknown scene loads empty with a log line instead of an error.
 */
using UnityEngine;
using Xunit;

public class HostTests : GameTest
{
	[Fact]
	public void StartGameGoesThroughLoadingToTheSeaMission()
	{
		Run("send MainMenu OnStartGame");
		// The loading scene stays current until five seconds of waiting carry the game to sea.
		Assert.Equal("loading", Application.loadedLevelName);
		Run("wait 5");
		Assert.Equal("sea", Application.loadedLevelName);
		Assert.Contains("Analytics: Gameplay/MissionStarted/town/1", log);
		Assert.Single((Ship[])Object.FindObjectsOfType(typeof(Ship)));
		Assert.Empty(errors);
	}

	[Fact]
	public void MultiStartRunsTheMultiplayerMissionAndUnknownScenesLoadEmpty()
	{
		Run("load MultiStart", "wait 2");
		Assert.Equal("sea", Application.loadedLevelName);
		Assert.NotNull(Find<Mission_Multiplayer>());
		Assert.Equal(2, ((Ship[])Object.FindObjectsOfType(typeof(Ship))).Length);
		Run("load ShipsBook");
		Assert.Contains("Scene ShipsBook has no objects here: it loads empty.", log);
		Assert.Empty(errors);
	}
}
