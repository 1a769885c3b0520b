// Stand-in for the network game session: this machine hosts; the host adds it to a new object and fills players and config.
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MultiplayerGame : MonoBehaviour {
	public static MultiplayerGame instance;
	public MultiplayerGameConfig config = new MultiplayerGameConfig();
	public List<MultiplayerPlayer> players = new List<MultiplayerPlayer>();

	public virtual void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public virtual MultiplayerGameConfig GetGameConfig () { return config; }

	public virtual List<MultiplayerPlayer> GetPlayers () { return players; }

	public virtual bool IsServer () { return true; }

	protected virtual MultiplayerPlayer GetPlayer (int networkNum) {
		return players.Find(p => p.networkNum == networkNum);
	}

	public virtual void OnPlayerLostShips (int networkNum) {
		GetPlayer(networkNum).lostShips = true;
		Debug.Log("Multiplayer: player " + networkNum + " lost ships");
	}

	public virtual void OnPlayerVictory (int networkNum, int ownPlayers, int enemyPlayers) {
		MultiplayerPlayer p = GetPlayer(networkNum);
		p.victory = true;
		Debug.Log("Multiplayer: player " + networkNum + " victory " + ownPlayers + " vs " + enemyPlayers);
		if (p.isLocal) GameAnalytics.LogMissionVictory("Multiplayer");
	}

	public virtual void OnPlayerDefeat (int networkNum, int enemyPlayers, int ownPlayers) {
		MultiplayerPlayer p = GetPlayer(networkNum);
		p.defeat = true;
		Debug.Log("Multiplayer: player " + networkNum + " defeat " + ownPlayers + " vs " + enemyPlayers);
		if (p.isLocal) GameAnalytics.LogMissionDefeat("Multiplayer");
	}
}
