/*
 * Drives sea encounters through Host commands: each test sets Player fields, loads the sea, lets
 * frames or seconds pass, then checks ship positions, message texts, gold, reputation, the job and
 * the log. The escort tests take the job in a town area before loading the encounter area, because
 * the job must exist when the sea loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EncounterTests : GameTest
{
	static Ship[] Ships() { return (Ship[])Object.FindObjectsOfType(typeof(Ship)); }
	/// <summary>
	/// First throws when no ship has that name, which fails the test at that point.
	/// </summary>
	static Ship ShipNamed(string n) { return Ships().First(s => s.name == n); }
	static float Dist(string n) { return Vector3.Distance(ShipNamed(n).transform.position, ShipControl.GetShip().transform.position); }
	/// <summary>
	/// GameObject.Find sees only objects that are active in the hierarchy, so a window that exists
	/// but is inactive counts as closed.
	/// </summary>
	static bool Open(string n) { return GameObject.Find(n) != null; }

	// Takes the day's escort job in San Lucas (Spain): day 27 is mod 2 at level 6.
	static void TakeEscort()
	{
		Run("set Player.area 102", "set Player.day 27", "load sea", "frames 2", "open Window_Job", "close Window_Job");
		Assert.Equal(eJob.escort, Player.job.GetJobType());
	}

	[Fact]
	public void PatrolPaysOnceItsShipIsSunkAndTheBoxClosed()
	{
		int gold = Player.gold;
		Run("set Player.area 202", "load sea", "frames 5");
		// The third argument is a precision of two decimal places, so the frigate must sit 150
		// units from the player's ship.
		Assert.Equal(150, Dist("Ship_Frigate_1"), 2);
		Run("send MessageBox OnClick", "wait 3");
		Assert.False(Open("VictoryWindow"));
		Run("send Ship_Frigate_1 HitHull 10000 player", "wait 2");
		Assert.Equal("Victory! You take 175 coins from the enemy ships.", Text("VictoryText"));
		Assert.Equal(gold + 175, Player.gold);
		Assert.True(Open("Map"));
		Assert.Contains("Analytics: Gameplay/MissionVictory/patrol/1", log);
		Assert.Empty(errors);
	}

	[Theory]
	[InlineData(false, "tMeetPatrol")]
	[InlineData(true, "tJobMeetPatrol")]
	public void PatrolMessageTellsASmugglerItSearchesTheHold(bool smuggle, string key)
	{
		if (smuggle) Player.job.GenerateSmuggle(); else Player.job.Clear();
		Run("set Player.area 203", "load sea", "frames 5");
		Assert.Equal(Trl.Get(key), Text("MessageText"));
	}

	[Fact]
	public void WithoutAFreePointTheShipsStayWhereTheyWere()
	{
		Run("set Player.area 201", "load sea");
		// The rock stays at the origin with radius 1000, so it covers the brig's start at (0, 0,
		// 300), which is only 300 units away.
		new GameObject("Rock").AddComponent<SphereCollider>().radius = 1000;
		Run("frames 5");
		Assert.Equal(new Vector3(0, 0, 300), ShipNamed("Ship_Brig_1").transform.position);
	}

	[Fact]
	public void PiratesPayOnlyAfterTheBoxIsClosedAndOnlyTheFirstIsMoved()
	{
		int gold = Player.gold;
		Run("set Player.area 201", "load sea", "frames 5");
		Assert.Equal(Trl.Get("tMeetPirates"), Text("MessageText"));
		Assert.Equal(150, Dist("Ship_Brig_1"), 2);
		Assert.Equal(new Vector3(60, 0, 300), ShipNamed("Ship_Brig_2").transform.position);
		// Both brigs are sunk before the message box is closed, yet the 200 gold and the victory
		// window come only after the click.
		Run("send Ship_Brig_1 HitHull 10000 player", "send Ship_Brig_2 HitHull 10000 player", "wait 3");
		Assert.False(Open("VictoryWindow"));
		Run("send MessageBox OnClick", "wait 2");
		Assert.Equal(gold + 200, Player.gold);
		Assert.True(Open("VictoryWindow") && Open("Map"));
		Assert.Contains("Analytics: Gameplay/MissionVictory/pirates/1", log);
	}

	[Fact]
	public void EscortedShipIsAFriendThatFollowsThePlayer()
	{
		TakeEscort();
		int rep = Player.reputation[(int)eParty.spain];
		Run("set Player.area 201", "load sea", "frames 6");
		Ship e = ShipNamed("Ship_Fluyt_3");
		Assert.Equal(eParty.spain, e.party);
		// The fluyt starts between 195 and about 200 units away; after 30 seconds of following it
		// is 59 to 61 units away.
		Assert.InRange(Dist("Ship_Fluyt_3"), 195, 200.01f);
		Run("send MessageBox OnClick", "send Ship_Brig_1 HitHull 10000 player", "send Ship_Brig_2 HitHull 10000 player", "wait 30");
		Assert.True(Open("VictoryWindow"));
		Assert.InRange(Dist("Ship_Fluyt_3"), 59, 61);
		Assert.Equal(eJob.escort, Player.job.GetJobType());
		Assert.Equal(rep, Player.reputation[(int)eParty.spain]);
	}

	// Sunk, or gone over to another party (then sunk by the mission), the escort is lost.
	[Theory]
	[InlineData("send Ship_Fluyt_2 HitHull 10000 player")]
	[InlineData("send Ship_Fluyt_2 SetParty pirates")]
	public void LosingTheEscortedShipClearsTheJob(string cmd)
	{
		TakeEscort();
		int rep = Player.reputation[(int)eParty.spain];
		Run("set Player.area 200", "load sea", "frames 6", "send MessageBox OnClick", cmd, "wait 2");
		Assert.Null(GameObject.Find("Ship_Fluyt_2"));
		Assert.False(Player.job.Has());
		// Losing the escort costs 5 reputation with Spain and ends with the failure message
		// instead of the victory window.
		Assert.Equal(rep - 5, Player.reputation[(int)eParty.spain]);
		Assert.Equal(Trl.Get("tJobEscortFailure"), Text("MessageText"));
		Assert.False(Open("VictoryWindow"));
	}

	// Only an escort job at a pirate encounter brings its ship.
	[Theory]
	[InlineData(201, 27, 4)]
	[InlineData(202, 27, 2)]
	[InlineData(201, 26, 3)]
	public void OnlyAnEscortJobAtPiratesSpawnsTheEscortedShip(int area, int day, int ships)
	{
		// The counts include the player's ship: area 201 on day 27 has two brigs plus the fluyt,
		// which makes 4; area 202 has the patrol frigate, which makes 2; day 26 gives no escort,
		// so only the brigs come, which makes 3.
		Run("set Player.area 102", "set Player.day " + day, "load sea", "frames 2", "open Window_Job", "close Window_Job", "set Player.area " + area, "load sea", "frames 6");
		Assert.Equal(ships, Ships().Length);
	}
}
