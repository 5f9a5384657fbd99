// Stand-in for Unity's WWW and WWWForm: real HTTP requests, sent only to the server named by GAME_SERVER_URL.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// GAME_SERVER_URL (read at each request, a loopback address) replaces the scheme and host of the URL; unset or not on this machine, nothing is sent.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
		internal static int pending;
		volatile bool done;
		string body = "", failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Uri u, s;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u) || !Uri.TryCreate(server, UriKind.Absolute, out s) || !s.IsLoopback)
			{
				failure = "Couldn't resolve host";
				done = true;
				return;
			}
			Interlocked.Increment(ref pending);
			Task.Run(() => Send(s.GetLeftPart(UriPartial.Authority) + u.PathAndQuery, form));
		}

		async Task Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage r = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { failure = e.Message; }
			finally
			{
				done = true;
				Interlocked.Decrement(ref pending);
			}
		}

		public bool isDone { get { return done; } }
		public string text { get { return done ? body : ""; } }
		public string error { get { return done ? failure : null; } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }

		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
