/// <summary>
/// One leaderboard row: rank, player name, account id, points and games played.
/// </summary>
public class LeaderboardScore {
	public int position;
	public string playerName;
	public int account_id;
	public int points;
	public int gamesCnt;
}
