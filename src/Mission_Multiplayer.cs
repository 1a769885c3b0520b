using UnityEngine;
using System.Collections;

/// <summary>
/// Online mission; only the server decides lost ships, victory and defeat, checking once a second.
/// </summary>
[System.Serializable]
public class Mission_Multiplayer : MonoBehaviour
{
	protected bool delayedCallVictory = false;

	public virtual void Awake ()
	{
		// Runs in Awake so the multiplayer mission state is set before any Start, including this
		// one.
		PlayerMulti.StartMission ();
	}

	public virtual void Start ()
	{
		GameAnalytics.LogMissionStarted("Multiplayer");
		StartCoroutine_Auto (IdleVictory ());
		
		Mission_UI.DisableMap ();
		Mission_UI.HideMap ();
	}

		
	public virtual IEnumerator IdleVictory()
	{
		while (true)
		{
			yield return new WaitForSeconds (1.0f);
			
			if (MultiplayerGame.instance == null)
				continue;
					
			if (MultiplayerGame.instance.IsServer() == false)
				continue;
			
			// While a delayed result is pending no new check starts, so winners are not sent
			// twice.
			if (delayedCallVictory == true)
				continue;
			
			// check victory
			if (MultiplayerGame.instance.GetGameConfig().gameType == eMultiGameType.eMultiGameTypePvP)
				StartCoroutine_Auto(CheckVictoryPvP());
			else
			if (MultiplayerGame.instance.GetGameConfig().gameType == eMultiGameType.eMultiGameTypePvE)
				StartCoroutine_Auto(CheckVictoryPvE());
			else
				Debug.LogError("Check victory - unknown gameType=" + MultiplayerGame.instance.GetGameConfig().gameType);
		}
	}


	public virtual IEnumerator CheckVictoryPvP()
	{
		int i;
		
		int teamAShips = 0;
		int teamAPlayers = 0;
		int teamBShips = 0;
		int teamBPlayers = 0; 
		int count;
		
		MultiplayerPlayer player = null;
		for (i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
		{
			// check player ship count
			player = MultiplayerGame.instance.GetPlayers()[i];		
			// The two false flags are passed the same way in every count here, so totals stay
			// comparable.
			count = ShipsManager.GetNumberOfPartyShips(player.party, false, false);
			
			if (player.team == MultiplayerTeam.TeamA)
			{
				teamAShips += count;
				teamAPlayers++;
			}
			else
			{
				teamBShips += count;
				teamBPlayers++;
			}
		}
		
		// check for players that lost ships
		for (i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
		{
			// check player ship count
			player = MultiplayerGame.instance.GetPlayers()[i];		
			count = ShipsManager.GetNumberOfPartyShips(player.party, false, false);

			if (count != 0)
				continue;
			
			if (player.lostShips == true)
				continue;

			// don't check players with victory/defeat conditions - they will not be sent again
			if (player.victory == true || player.defeat == true)
				continue;
			
			// A player with no ships is only marked as having lost ships while teammates still
			// have ships; if the whole team is gone the defeat below covers it.
			if (player.team == MultiplayerTeam.TeamA && teamAShips > 0)
				MultiplayerGame.instance.OnPlayerLostShips(player.networkNum);
			else
			if (player.team != MultiplayerTeam.TeamA && teamBShips > 0)
				MultiplayerGame.instance.OnPlayerLostShips(player.networkNum);
		}
		
		// any of the team left?
		if (teamAShips > 0 && teamBShips > 0)
			yield break;
			
		// delayed call
		delayedCallVictory = true;
		// Team totals are taken before this wait and not counted again, so ships lost during the
		// delay do not change the result.
		yield return new WaitForSeconds (MultiplayerConfig.delayedVictoryTime);
		delayedCallVictory = false;
		
		// all alive players are considered as victors or defeated
		for (i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
		{
			// check player ship count
			player = MultiplayerGame.instance.GetPlayers()[i];		

			// don't check players with victory/defeat conditions - they will not be sent again
			if (player.victory == true || player.defeat == true)
				continue;

			if (player.team == MultiplayerTeam.TeamA)
			{
				// Team counts are passed own team first on victory and opposing team first on
				// defeat.
				if (teamAShips > 0)
					MultiplayerGame.instance.OnPlayerVictory(player.networkNum, teamAPlayers, teamBPlayers);
				else
					MultiplayerGame.instance.OnPlayerDefeat(player.networkNum, teamBPlayers, teamAPlayers);
			}
			else
			{
				if (teamBShips > 0)
					MultiplayerGame.instance.OnPlayerVictory(player.networkNum, teamBPlayers, teamAPlayers);
				else
					MultiplayerGame.instance.OnPlayerDefeat(player.networkNum, teamAPlayers, teamBPlayers);
			}
		}
	}


	public virtual IEnumerator CheckVictoryPvE()
	{
		int i;		
		int playersShips = 0;
		int playersCnt = 0;
		int aiShips = 0;
		int aiPlayersCnt = 0;
		int count;
		
		MultiplayerPlayer player = null;
		for (i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
		{
			// check player ship count
			player = MultiplayerGame.instance.GetPlayers()[i];		
			count = ShipsManager.GetNumberOfPartyShips(player.party, false, false);
			
			playersShips += count;
			playersCnt++;
		}

		// Every ship not owned by a network player counts as AI.
		aiShips = ShipsManager.GetNumberOfNonNetPlayerShips (false, false);
		// The opponent count passed on is the configured players count, not a count of AI ships.
		aiPlayersCnt = MultiplayerGame.instance.GetGameConfig().playersCount;
		
		// check for players that lost ships
		for (i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
		{
			// check player ship count
			player = MultiplayerGame.instance.GetPlayers()[i];		
			count = ShipsManager.GetNumberOfPartyShips(player.party, false, false);

			if (count != 0)
				continue;
			
			if (player.lostShips == true)
				continue;

			// don't check players with victory/defeat conditions - they will not be sent again
			if (player.victory == true || player.defeat == true)
				continue;
			
			if (playersShips > 0)
				MultiplayerGame.instance.OnPlayerLostShips(player.networkNum);
		}
		
		// any of the team left?
		if (playersShips > 0 && aiShips > 0)
			yield break;
			
		// delayed call
		delayedCallVictory = true;
		yield return new WaitForSeconds (MultiplayerConfig.delayedVictoryTime);
		delayedCallVictory = false;
		
		// all alive players are considered as victors or defeated
		for (i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
		{
			// check player ship count
			player = MultiplayerGame.instance.GetPlayers()[i];		

			// don't check players with victory/defeat conditions - they will not be sent again
			if (player.victory == true || player.defeat == true)
				continue;

			if (playersShips > 0)
				MultiplayerGame.instance.OnPlayerVictory(player.networkNum, playersCnt, aiPlayersCnt);
			else
				MultiplayerGame.instance.OnPlayerDefeat(player.networkNum, aiPlayersCnt, playersCnt);
		}
	}

	public virtual void Main () {}
}
