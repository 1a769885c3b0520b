using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Leaderboard requests to MultiplayerConfig.wwwUrl for the signed-in account, run by a hidden object kept across scenes.
/// </summary>
[System.Serializable]
public class MultiplayerWWW : MonoBehaviour {
	protected static MultiplayerWWW runner;

	// type: a MultiplayerScoreType game type; games and points are added to it and to Total (seconds, the game's length, is not ranked).
	public static void SendPlayerScore (int type, int games, int points, int seconds, Action ok, Action<MultiplayerWWWErrorCode> error) {
		Request("send", "&type=" + type + "&games=" + games + "&points=" + points, error, text => ok());
	}

	// Per score type: games played, points and leaderboard position (0: not on it).
	public static void GetPlayerScore (Action<int[], int[], int[]> ok, Action<MultiplayerWWWErrorCode> error) {
		Request("get", "", error, text => {
			string[] l = text.Split('\n');
			ok(Ints(l[0]), Ints(l[1]), Ints(l[2]));
		});
	}

	// top: the first ten; else ten around the signed-in account.
	public static void GetScoreLeaderboard (int type, bool top, Action<int, LeaderboardScore[]> ok, Action<MultiplayerWWWErrorCode> error) {
		Request("board", "&type=" + type + "&top=" + (top ? 1 : 0), error, text => {
			string[] l = text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			LeaderboardScore[] b = new LeaderboardScore[l.Length];
			for (int i = 0; i < l.Length; i++) {
				string[] f = l[i].Split(';');
				b[i] = new LeaderboardScore { position = int.Parse(f[0]), account_id = int.Parse(f[1]), points = int.Parse(f[2]), gamesCnt = int.Parse(f[3]), playerName = f[4] };
			}
			ok(type, b);
		});
	}

	protected static int[] Ints (string s) {
		return Array.ConvertAll(s.Split(' '), int.Parse);
	}

	protected static void Request (string cmd, string args, Action<MultiplayerWWWErrorCode> error, Action<string> ok) {
		int account = CloudSave_UserSession.logged_account_id;
		if (account <= 0) { error(MultiplayerWWWErrorCode.NotLoggedIn); return; }
		if (!runner) {
			GameObject go = new GameObject("MultiplayerWWW");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<MultiplayerWWW>();
		}
		runner.StartCoroutine(runner.Get(MultiplayerConfig.wwwUrl + "/score/" + cmd + "?account=" + account + args, error, ok));
	}

	protected virtual IEnumerator Get (string url, Action<MultiplayerWWWErrorCode> error, Action<string> ok) {
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("MultiplayerWWW: " + url + " failed: " + www.error);
			error(MultiplayerWWWErrorCode.RequestFailed);
		} else
			ok(www.text);
	}
}
