using UnityEngine;

public static class PlayerMulti {
	// One brig per network player (team A at z 0, team B facing it at z 300), the local player's steered; in PvE the config's playersCount pirate brigs follow it.
	public static void StartMission () {
		MultiplayerGame g = MultiplayerGame.instance;
		int a = 0, b = 0;
		ShipControl.ship = null;
		foreach (MultiplayerPlayer p in g.GetPlayers()) {
			Ship s = p.team == MultiplayerTeam.TeamA ? Spawn(new Vector3(a++ * 60, 0, 0), 0, p.party) : Spawn(new Vector3(b++ * 60, 0, 300), 180, p.party);
			if (p.isLocal) ShipControl.ship = s;
		}
		if (g.GetGameConfig().gameType == eMultiGameType.eMultiGameTypePvE)
			for (int i = 0; i < g.GetGameConfig().playersCount; i++)
				Spawn(new Vector3(i * 60, 0, 300), 180, eParty.pirates).SetBehaviour(eAI.follow);
	}

	static Ship Spawn (Vector3 position, float angle, eParty party) {
		Manifest m = new Manifest();
		m.Init(eManifest.ship, 1);
		m.SpawnShip(position, angle);
		m.ship.SetParty(party);
		return m.ship;
	}
}
