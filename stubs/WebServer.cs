// Stand-in for the maker's web server: serves the files of a folder and keeps leaderboard scores in memory.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

public static class WebServer {
	public static string url;
	static HttpListener listener;
	static string dir;
	static readonly object sync = new object();
	static Dictionary<int, int[]> games, points;
	static int types = Enum.GetValues(typeof(MultiplayerScoreType)).Length;

	// Starts on a free loopback port and returns the base url (no trailing slash).
	public static string Start (string filesDir) {
		Stop();
		TcpListener t = new TcpListener(IPAddress.Loopback, 0);
		t.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port;
		t.Stop();
		dir = filesDir;
		games = new Dictionary<int, int[]>();
		points = new Dictionary<int, int[]>();
		HttpListener l = listener = new HttpListener();
		l.Prefixes.Add(url + "/");
		l.Start();
		new Thread(() => { try { while (true) Serve(l.GetContext()); } catch (Exception) {} }) { IsBackground = true }.Start();
		return url;
	}

	public static void Stop () {
		if (listener != null) listener.Close();
		listener = null;
	}

	static void Serve (HttpListenerContext c) {
		string p = c.Request.Url.AbsolutePath.TrimStart('/'), reply;
		var q = c.Request.QueryString;
		int code = 200;
		lock (sync) {
			if (p.StartsWith("score/")) {
				int a = int.Parse(q["account"]);
				if (!games.ContainsKey(a)) { games[a] = new int[types]; points[a] = new int[types]; }
				if (p == "score/send") {
					int t = int.Parse(q["type"]);
					foreach (int i in new[] { (int)MultiplayerScoreType.Total, t }.Distinct()) {
						games[a][i] += int.Parse(q["games"]);
						points[a][i] += int.Parse(q["points"]);
					}
					reply = "OK";
				} else if (p == "score/get") {
					reply = string.Join(" ", games[a]) + "\n" + string.Join(" ", points[a]) + "\n"
						+ string.Join(" ", Enumerable.Range(0, types).Select(i => Board(i).IndexOf(a) + 1));
				} else {
					int t = int.Parse(q["type"]);
					List<int> b = Board(t);
					int start = q["top"] == "1" ? 0 : Math.Max(0, b.IndexOf(a) - 5);
					reply = string.Join("\n", b.Skip(start).Take(10).Select((id, i) =>
						(start + i + 1) + ";" + id + ";" + points[id][t] + ";" + games[id][t] + ";Player" + id));
				}
			} else if (File.Exists(Path.Combine(dir, Path.GetFileName(p)))) {
				reply = File.ReadAllText(Path.Combine(dir, Path.GetFileName(p)));
			} else {
				code = 404;
				reply = "Not Found";
			}
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		c.Response.StatusCode = code;
		c.Response.ContentType = "text/plain; charset=utf-8";
		c.Response.OutputStream.Write(bytes, 0, bytes.Length);
		c.Response.Close();
	}

	// Accounts with games of that score type, most points first.
	static List<int> Board (int t) {
		return games.Keys.Where(a => games[a][t] > 0).OrderByDescending(a => points[a][t]).ThenBy(a => a).ToList();
	}
}
