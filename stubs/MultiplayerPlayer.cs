// Stand-in for the network game service's player record.
public class MultiplayerPlayer {
	public string name;
	public bool isLocal;
	public int networkNum;
	public eParty party;
	public MultiplayerTeam team;
	public bool lostShips, victory, defeat;
}
