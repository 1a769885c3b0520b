// Stand-in for Unity's WWW: a GET request run in the background with HttpClient (file:// read from disk).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		string body, failure;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://")) { body = File.ReadAllText(new Uri(url).LocalPath); return; }
					using (HttpResponseMessage r = await client.GetAsync(url))
					{
						if ((int)r.StatusCode != 200) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
						else body = await r.Content.ReadAsStringAsync();
					}
				}
				catch (Exception e) { failure = e.Message; }
			});
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return isDone && body != null ? body : ""; } }
		public string error { get { return isDone ? failure : null; } }
		/// <summary>Frames are not wall-clock: a coroutine waiting on a request holds its frame until the answer.</summary>
		internal void WaitDone() { task.Wait(15000); }
	}
}
