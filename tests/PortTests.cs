/*
 * Checks the port windows through the game's command runner. The job window picks a job from the
 * day, the owned upgrade, the home party and the port, and sets its price. Job.Check settles a job
 * against Player.area, paying gold, changing reputation and clearing the job. The crew window
 * hires and dismisses sailors from a shared static pool, limited by ship capacity, pool size and
 * gold. Port(area) must run first in each test, because every window is opened in the sea scene it
 * loads.
 */
using UnityEngine;
using Xunit;

public class PortTests : GameTest
{
	/// <summary>
	/// Player.area is set before the load so the scene is built for that port, and the one-second
	/// wait lets the scene run before the next command.
	/// </summary>
	static void Port(int area) { Run("set Player.area " + area, "load sea", "wait 1"); }

	[Fact]
	public void JobWindowOffersTheDaysJobAndDontTakeClearsIt()
	{
		Port(102);
		Run("set Player.day 2", "open Window_Job");
		// Day 2 at area 102 gives a cocoa delivery priced 50. Newlines are replaced with spaces so
		// the window text can be matched as one line.
		Assert.StartsWith("Deliver cocoa to " + Map.GetLocationName(Player.job.GetArea()), Text("JobText").Replace("\n", " "));
		Assert.Equal(50, Player.job.price);
		Run("send Window_Job DontTake");
		Assert.False(Player.job.Has());
		Assert.Empty(errors);
	}

	/// <summary>
	/// Each row gives the day, the owned upgrade, the expected type, a piece of GetText, the start
	/// of GetLocationText after its newline, the port, and the home party. For example, day 27
	/// gives an escort at 102 but cargo at area 0, while day 6 gives protectTown at 102 as Spain
	/// but cargo at 106 as Holland.
	/// </summary>
	[Theory]
	[InlineData(0, 17, eJob.passenger, "passenger?", "Passenger trip")]
	[InlineData(0, 0, eJob.cargo)]
	[InlineData(1, 26, eJob.smuggle, "patrols.")]
	[InlineData(1, 0, eJob.cargo)]
	[InlineData(27, 0, eJob.escort, "Escort the ", "Escort the ")]
	[InlineData(22, 0, eJob.cargo)]
	[InlineData(27, 0, eJob.cargo, "a unit.", "Deliver ", 0)]
	[InlineData(30, 0, eJob.escort, "Escort the ", "Escort the ", 0, "spain")]
	[InlineData(3, 17, eJob.cure, "are sick", "Medicine")]
	[InlineData(3, 0, eJob.cargo)]
	[InlineData(5, 0, eJob.attackTown, "Reward: 1500", "Attack the town", 102, "spain")]
	[InlineData(6, 0, eJob.protectTown, "Reward: 1000", "Protect the town", 102, "spain")]
	[InlineData(6, 0, eJob.cargo, "a unit.", "Deliver ", 106, "holland")]
	public void DayAndStandingChooseTheJob(int day, int upgrade, eJob type, string text = "a unit.", string mapText = "Deliver ", int area = 102, string home = "freelancer")
	{
		Port(area);
		Run("set Player.homeParty " + home, "set Player.day " + day, "set Player.upgrade.owned " + upgrade, "open Window_Job");
		Job j = Player.job;
		Assert.Equal(type, j.GetJobType());
		Assert.Contains(text, j.GetText());
		Assert.Contains(Map.GetLocationName(j.GetArea()), j.GetText());
		Assert.StartsWith("\n" + mapText, j.GetLocationText());
		// The destination is never the port where the job was offered.
		Assert.NotEqual(area, j.GetArea());
		if (type == eJob.escort) Assert.Equal(eParty.spain, j.party);
		if (type == eJob.protectTown) Assert.True(Party.IsEnemy(j.party, eParty.spain));
	}

	[Fact]
	public void PricesFollowDistanceReputationAndShip()
	{
		Port(102);
		Run("set Player.upgrade.owned 17", "set Player.reputationPassenger 12", "set Player.day 3", "open Window_Job");
		Job j = Player.job;
		// This is the expected base price: 10 plus the distance in miles, capped at 500, divided
		// by 16 with integer division. For 500 miles that is 10+31=41, so a cure job costs 205 and
		// a passenger job costs (int)61.5=61.
		System.Func<int> d = () => 10 + Mathf.Min(500, Map.GetDistanceInMiles(102, j.GetArea())) / 16;
		for (int i = 0; i < 20; i++)
		{
			bool cure = j.GetJobType() == eJob.cure;
			Assert.Equal(cure ? d() * 5 : (int)(d() * 1.5f), j.price);
			j.Generate();
			// With upgrade 17 on day 3, each Generate switches between a cure job and a non-cure
			// job.
			Assert.NotEqual(cure, j.GetJobType() == eJob.cure);
		}
		// Day 27 with maxMap 1 gives an escort. Its price is 50 plus fifty times the port fee of
		// its ship, and regenerating keeps the same ship.
		Run("set Player.day 27", "set Player.maxMap 1");
		j.Generate();
		int ship = j.ship;
		Assert.Equal(50 + ShipData.GetPortFee(ship) * 50, j.price);
		for (int i = 0; i < 5; i++) { j.Generate(); Assert.Equal(ship, j.ship); }
		Run("set Player.day 1", "set Player.upgrade.owned 26");
		j.Generate();
		Assert.Equal(Cargo.SellPriceSmuggler((int)eCargo.sugar), j.price);
	}

	[Fact]
	public void ReachingTheJobsTownPaysThePassenger()
	{
		Port(102);
		Run("set Player.upgrade.owned 17", "set Player.day 0", "open Window_Job", "close Window_Job");
		int price = Player.job.price;
		// The starting gold is 100, so arriving at the job's town adds exactly the quoted price.
		Port(Player.job.GetArea());
		Assert.Equal("The passenger paid you " + price + " coins", Text("MessageText"));
		Assert.Equal(100 + price, Player.gold);
		Assert.False(Player.job.Has());
	}

	// where: the job's town, another port, sea, start port
	[Theory]
	[InlineData(0, 17, 0, "The passenger paid", 1, 1)]
	[InlineData(0, 17, 1, "passenger left", 0, -1)]
	[InlineData(0, 17, 2, "", 0, 0)]
	[InlineData(0, 17, 3, "", 0, 0)]
	[InlineData(3, 17, 0, "medicine arrived", 1, 1)]
	[InlineData(3, 17, 1, "medicine was for", 0, -1)]
	[InlineData(27, 0, 0, "reached port", 1, 5)]
	[InlineData(27, 0, 1, "You left the ship", 0, -2)]
	[InlineData(1, 0, 0, "Cargo delivered", 5, 0)]
	[InlineData(1, 0, 1, "did not reach", 0, 0)]
	[InlineData(1, 0, 3, "", 0, 0)]
	public void ArrivingSettlesTheJob(int day, int upgrade, int where, string text, int pay, int rep)
	{
		Port(102);
		Run("set Player.day " + day, "set Player.upgrade.owned " + upgrade, "open Window_Job");
		Job j = Player.job;
		// Row index 1 uses area 100, or area 101 when the job's own town is 100, so the "other
		// port" is never the destination.
		Player.area = new[] { j.GetArea(), j.GetArea() == 100 ? 101 : 100, 200, 102 }[where];
		int price = j.price;
		string t = j.Check();
		// An empty expected text means Check returns "" and the job stays active, which is
		// asserted below.
		Assert.True(text == "" ? t == "" : t.Contains(text), t);
		Assert.Equal(100 + price * pay, Player.gold);
		Assert.Equal(rep, Player.reputationPassenger + Player.reputation[(int)eParty.spain]);
		Assert.Equal(text == "", j.Has());
		// Rows with pay 5 are cargo deliveries. They pay five times the price and empty that cargo
		// from the flagship.
		if (pay == 5) Assert.Equal(0, Player.fleet[0].cargo[(int)j.cargo]);
	}

	[Fact]
	public void CargoIsPaidForWhatAllShipsCarry()
	{
		Port(102);
		Run("set Player.day 1", "open Window_Job");
		Job j = Player.job;
		var m = new Manifest();
		m.cargo[(int)eCargo.sugar] = 3;
		Player.fleet.Add(m);
		Player.area = j.GetArea();
		// The 192 coins include the 3 sugar on the added ship. The later check with no cargo pays
		// nothing, so gold ends at 100+192=292.
		Assert.Equal("Cargo delivered. You were paid 192 coins.", j.Check());
		Assert.Equal(0, m.cargo[(int)eCargo.sugar]);
		Player.area = 102;
		j.Generate();
		Player.area = j.GetArea();
		Assert.Equal(Trl.Get("tJobCargoNoCargo"), j.Check());
		Assert.Equal(292, Player.gold);
	}

	[Fact]
	public void CrewWindowHiresAndDismissesSailors()
	{
		Port(102);
		Run("open Window_Crew");
		// Hiring 10 on top of 12 aboard shows 22 of 40 and costs 20 gold, which is 2 a sailor.
		// Dismissing 12 leaves 10 aboard, costs 1 captain reputation, and puts the pool up by 2
		// net.
		int pool = Window_Crew.crew;
		Run("send Window_Crew AddCrew 10");
		Assert.Equal("Crew aboard: 22 of 40", Text("CrewText"));
		Assert.Equal(80, Player.gold);
		Run("send Window_Crew AddCrew -12", "close Window_Crew");
		Assert.Equal(10, Player.fleet[0].crew);
		Assert.Equal(-1, Player.reputationCaptain);
		Run("open Window_Crew");
		Assert.Equal(pool + 2, Window_Crew.crew);
		Assert.Equal("30", Text("CrewButton2"));
	}

	[Theory]
	[InlineData(101, 15, 19)]
	[InlineData(103, 30, 34)]
	[InlineData(100, 200, 219)]
	[InlineData(0, 30, 32)]
	[InlineData(103, 60, 68, 0, "spain")]
	[InlineData(102, 180, 198, 12)]
	[InlineData(100, 200, 219, -8, "england")]
	public void HiringPoolFollowsTownSizeHomeAndReputation(int area, int min, int max, int rep = 0, string home = "freelancer")
	{
		// Home party and reputation are set before the port loads, so they count when the pool is
		// rolled. Spain at 103 doubles the 30–34 range, and reputation 12 at 102 gives 180–198.
		Run("set Player.homeParty " + home, "set Player.reputationCaptain " + rep);
		Port(area);
		Run("open Window_Crew");
		Assert.InRange(Window_Crew.crew, min, max);
	}

	[Theory]
	[InlineData(100, 0, 99, 12, 100, 40, 44, 71)]
	[InlineData(100, 0, 5, 12, 100, 17, 90, 0)]
	[InlineData(100, 0, 5, 0, 100, 12, 76, 0)]
	[InlineData(7, 1, 99, 12, 100, 14, 1, 97)]
	[InlineData(100, 0, 99, 12, -50, 0, 100, 111)]
	public void HiringStopsAtPoolCapacityAndGold(int gold, int maxMap, int pool, int aboard, int add, int crew, int goldLeft, int poolLeft)
	{
		Port(102);
		// Opening and closing the window first creates the pool, so the set that follows overrides
		// it.
		Run("open Window_Crew", "close Window_Crew", "set Window_Crew.crew " + pool, "set Player.maxMap " + maxMap, "set Player.gold " + gold);
		Player.fleet[0].crew = aboard;
		Run("open Window_Crew", "send Window_Crew AddCrew " + add);
		// In row 1, capacity limits the hire to 28, costing 56 (44 left) and leaving 71 in the
		// pool. In row 4, maxMap 1 costs 3 a sailor, so 7 gold buys 2. A negative add returns all
		// 12 to the pool (99+12=111) at no cost.
		Assert.Equal(crew, Player.fleet[0].crew);
		Assert.Equal(goldLeft, Player.gold);
		Assert.Equal(poolLeft, Window_Crew.crew);
	}
}
