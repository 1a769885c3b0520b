// Stand-in for the network game service's game settings.
public class MultiplayerGameConfig {
	public int hour = 12;
	public bool allowStorm;
	public eMultiGameType gameType;
	public int playersCount;
}
