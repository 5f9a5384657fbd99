// Stands in for the game's server: answers the paths and modes that DataStream posts, over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		const string Seed = "CHECKSUM_SEED_PLACEHOLDER";   // DataStream.PARAMETER_CHECKSUM_SEED
		const double ClockWindow = 60;                      // DataStream.getTimeCheck accepts +-60 s
		const double MessageLife = 7 * 86400;
		public static bool Paid;   // the store's receipt check: billing is unpaid; only code among the tests sets this
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonDocumentOptions Comments = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };

		readonly string dataDir, storePath;
		readonly HttpListener listener = new HttpListener();
		Store store;
		bool stopped;

		public int Port { get; }

		public Server(int port, string dataDir, string storePath)
		{
			Port = port;
			this.dataDir = dataDir;
			this.storePath = storePath;
		}

		public void Start()
		{
			store = Store.Load(storePath);
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		// Once disposed it writes the store no more: a request still being answered must not overwrite what a test or
		// the next server on the same store path wrote after it.
		public void Dispose()
		{
			if (listener.IsListening) listener.Stop();
			listener.Close();
			if (store != null) lock (store) stopped = true;
		}

		// A hub account that auto_login_check.php accepts (the server's --hub-account option).
		public void HubAccount(string id, string pw, string nickname)
		{
			lock (store) { store.HubAccounts[id] = new HubAccount { pw = pw, nickname = nickname }; Changed(); }
		}

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			(int status, string text) reply;
			string type = "application/json";
			try
			{
				var req = ctx.Request;
				var query = Parse(req.Url.Query.TrimStart('?'));
				var form = Parse(req.HasEntityBody ? new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd() : "");
				string file = Path.GetFileName(req.Url.AbsolutePath);
				switch (file)
				{
					case "token.php": reply = (200, Token(query)); type = "text/plain"; break;
					case "popup_info.php": reply = Popup(form); break;
					case "auto_login_check.php": reply = Hub(query, form); break;
					case "update_result.php": case "get_ranking.php": case "get_ranking_friends.php": case "get_time.php": reply = Rank(file, form); break;
					default: reply = Mode(form); break;
				}
			}
			catch (Exception e) { reply = (500, Fail("SERVER_ERROR " + e.Message)); }
			byte[] bytes = Encoding.UTF8.GetBytes(reply.text);
			try
			{
				ctx.Response.StatusCode = reply.status;
				ctx.Response.ContentType = type + "; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }   // the listener stopped, or the client left, while answering
		}

		// Posts with mode/head/body[/extend]/check, answered in DataStream.ClsReturn's shape.
		(int, string) Mode(Dictionary<string, string> f)
		{
			string mode = Get(f, "mode"), head = Get(f, "head"), body = Get(f, "body"), extend = Get(f, "extend");
			if (Get(f, "check") != Sum(head + body + extend)) return (400, Fail("CHECK_ERROR"));
			JsonElement h = Doc(head);
			string id = Str(h, "Loginid");
			if (id == "") id = Str(h, "Hubid");   // a player signed in only through the hub
			double now = Now();
			if (mode != "GetConData" && mode != "SendLog" && Math.Abs(Num(h, "ct") - now) > ClockWindow) return (200, Fail("TIME_ERROR"));
			lock (store)
			{
				Player p = store.Get(id, false);
				switch (mode)
				{
					case "GetConData":          // DataStream.getInitConnectData (ConnectDataManager.getInitConnectData)
						return (200, Ok(Stamp(Data("connect.json"), now)));
					case "ReadBalanceData":     // DataStream.getBalanceData
					case "ReadBalanceDataDebug":
						return (200, Ok(Stamp(Data("balance_data.json"), now)));
					case "ReadBalanceDataSub":  // DataStream.getBalanceSubData
						return (200, Ok(Stamp(Data("balance_sub.json"), now)));
					case "MakeBalanceData":     // DataStream.makeBalanceData (ConnectDataManager.setBalanceData): the client reads no reply; the table is echoed
						return (200, Ok(body));
					case "ReadUserData":        // DataStream.getUserData (ConnectDataManager.getUserData); body {"FacebookNick","HubNick"}
						if (p == null || p.UserData == null) return (200, Fail("USER_NOT_FOUND"));
						return (200, Cls(true, "", Stamp(p.UserData, now, id), Extend(p, now), true));
					case "SaveUserData":        // DataStream.putUserData from ConnectDataManager.setUserData
					case "SaveUserDataTutorial": // ... from setUserDataTutorial
					case "SaveUserDataGameResult": // ... from setUserDataGameResult; its reply carries the extend
						p = store.Get(id, true);
						p.UserData = body;
						if (Str(Doc(extend), "attendanceComplete") == "Y" && p.AttendanceDate != Day(now)) { p.AttendanceDays++; p.AttendanceDate = Day(now); }  // AttendanceUI's claim
						Changed();
						return (200, Ok("", mode == "SaveUserDataGameResult" ? Extend(p, now) : ""));
					case "DeleteUserData":      // DataStream.SetDeleteUserData
						store.Players.Remove(id);
						store.Scores.Remove(id);
						Changed();
						return (200, Ok(""));
					case "CheckAndUpdateUser":  // DataStream.setEventBannerUserData; extend {"ImageBannerEventIndex":n}: data/events.json's reward for event n, added once
						int ev = (int)Num(Doc(extend), "ImageBannerEventIndex");
						p = store.Get(id, true);
						if (p.RewardedEvents.Contains(ev)) return (200, Fail("ALREADY_REWARDED"));
						p.RewardedEvents.Add(ev);
						var user = JsonNode.Parse(body).AsObject();
						var e = JsonNode.Parse(Data("events.json"), null, Comments)[ev.ToString(CultureInfo.InvariantCulture)];
						if (e != null) foreach (var prize in e["Reward"].AsObject()) user[prize.Key] = (int)user[prize.Key] + (int)prize.Value;
						p.UserData = user.ToJsonString(Json);   // kept with the reward; the message is for this answer only
						Changed();
						if (e != null) { user["SpecialReward_flag"] = true; user["SpecialRewardMessageList"] = new JsonArray((string)e["Message"]); }
						return (200, Ok(Stamp(user.ToJsonString(Json), now)));
					case "SaveBoss3Event":      // DataStream.EventBoss3
					case "SaveInvite40Event":   // DataStream.EventInvite40
					case "SendLog":             // DataStream.SendLog (glog/put.php)
						store.Logs.Add(new LogEntry { Loginid = id, Mode = mode, Body = body, Time = now });
						Changed();
						return (200, Ok(""));
					case "SaveChargeData":      // DataStream.SendIABValidateReceipt / SendTstoreValidateReceipt: no receipt passes unless a test sets Paid
						if (!Paid) return (200, Fail("RECEIPT_INVALID"));
						JsonElement receipt = Doc(body);
						var paid = new Dictionary<string, object> { ["ProductId"] = Str(receipt, "ProductId"), ["ServerStamp"] = now };
						foreach (string k in new[] { "OrderId", "Txid" }) if (receipt.TryGetProperty(k, out JsonElement v)) paid[k] = v.GetString();
						return (200, Ok(Ser(paid)));
					case "GetInviteCount":      // DataStream.GetInviteCount; body = the FB.AppRequest answer {"to":[ids]}
						JsonElement to = Doc(body);
						int n = to.ValueKind == JsonValueKind.Object && to.TryGetProperty("to", out to) && to.ValueKind == JsonValueKind.Array ? to.GetArrayLength() : 0;
						return (200, Ok(Ser(new { invite = n })));
					case "GetMessageList":      // DataStream.GetMessageList
						var list = Live(p, now);
						list.ForEach(m => m.is_new = false);
						Changed();
						return (200, Ok(Messages(list, now)));
					case "OpenMessage":         // DataStream.OpenMessage; body {"msg_seq":n}
						int seq = (int)Num(Doc(body), "msg_seq");
						var one = Live(p, now).Where(m => m.msg_seq == seq).ToList();
						if (one.Count == 0) return (200, Fail("MESSAGE_NOT_FOUND"));
						p.Messages.Remove(one[0]);
						Changed();
						return (200, Ok(Messages(one, now)));
					case "OpenAllMessage":      // DataStream.OpenAllMessage
						var all = Live(p, now);
						if (p != null) p.Messages.Clear();
						Changed();
						return (200, Ok(Messages(all, now)));
					case "GetTimeAndMessageCount": // DataStream.GetTimeAndMessageCount
						var live = Live(p, now);
						double reset = Reset(now);
						return (200, Ok(Ser(new { count_new = live.Count(m => m.is_new), count_total = live.Count, current_time = now, reset_time = reset, remained = (int)(reset - now) })));
					case "SendMessage":         // DataStream.PostMessage: a gift from the player in head to body {"to","item_type","item_index","item_count","msg_img","msg_title","msg_body"}
						JsonElement g = Doc(body);
						int from = store.Get(id, true).Key;
						Player r = store.Get(Str(g, "to"), true);
						if (r.Blocked.Contains(id)) return (200, Fail("MESSAGE_BLOCKED"));
						var msg = new Message { msg_seq = r.NextSeq++, userkey = from, expire = now + MessageLife, is_new = true,
							item_type = (int)Num(g, "item_type"), item_index = (int)Num(g, "item_index"), item_count = (int)Num(g, "item_count"),
							msg_img = Str(g, "msg_img"), msg_title = Str(g, "msg_title"), msg_body = Str(g, "msg_body") };
						r.Messages.Add(msg);
						Changed();
						return (200, Ok(Ser(new { msg.msg_seq })));
					case "BlockMessage":        // DataStream.PostMessage: body {"to","block":1|0}: the player in head stops (1) or resumes (0) taking gifts from "to"
						JsonElement bm = Doc(body);
						p = store.Get(id, true);
						p.Blocked.Remove(Str(bm, "to"));
						if (Num(bm, "block") != 0) p.Blocked.Add(Str(bm, "to"));
						Changed();
						return (200, Ok(""));
				}
			}
			return (400, Fail("UNKNOWN_MODE"));
		}

		// DataStream.GetPopup_info: form data (the header) and check = MD5(data+seed); reply status and PopUpList.
		(int, string) Popup(Dictionary<string, string> f)
		{
			if (Get(f, "check") != Sum(Get(f, "data"))) return (400, "{\"status\":0}");
			var o = JsonNode.Parse(Data("popup_info.json"), null, Comments).AsObject();
			o["status"] = 1;
			return (200, o.ToJsonString(Json));
		}

		// DataStream.setHubAutoLogin: query loginid/loginpw checked against the stored hub accounts.
		(int, string) Hub(Dictionary<string, string> q, Dictionary<string, string> f)
		{
			if (Get(f, "check") != Sum(Get(f, "head") + Get(f, "body"))) return (400, Fail("CHECK_ERROR"));
			HubAccount a;
			lock (store) store.HubAccounts.TryGetValue(Get(q, "loginid"), out a);
			bool ok = a != null && a.pw == Get(q, "loginpw");
			return (200, Ser(new Dictionary<string, object> { ["result"] = ok, ["error_msg"] = ok ? "" : "Login failed", ["data"] = "", ["check"] = Sum(""),
				["extend"] = "", ["status"] = ok ? 1 : 0, ["nickname"] = ok ? a.nickname ?? "" : "" }));
		}

		// The rank paths: form body and check = MD5(body+seed) (get_time.php posts nothing); answered in the shape KakaoLeaderBoard/KakaoMyInfo parse.
		(int, string) Rank(string file, Dictionary<string, string> f)
		{
			string body = Get(f, "body");
			if (file != "get_time.php" && Get(f, "check") != Sum(body)) return (400, "{\"status\":0}");
			JsonElement b = Doc(body);
			string id = Str(b, "user_id");
			double now = Now(), season = Reset(now);
			lock (store)
			{
				if (file == "get_time.php")    // DataStream.SetServerTimeData
					return (200, Ser(new { status = 1, current_time = now, reset_time = season, remained = (int)(season - now) }));
				if (file == "update_result.php") // DataStream.SetWorldRankingGameResult; body {"user_id","nickname","score","public_data","country"}
				{
					RankEntry e;
					if (!store.Scores.TryGetValue(id, out e) || e.season != season) store.Scores[id] = e = new RankEntry { season = season };
					e.best_score = Math.Max(e.best_score, (int)Num(b, "score"));
					e.nickname = Str(b, "nickname");
					e.public_data = Str(b, "public_data");
					e.country = Str(b, "country");
					Changed();
					return (200, Ser(new { status = 1, e.best_score }));
				}
				// get_ranking.php: DataStream.SetWorldRankingData, body {"user_id"}; get_ranking_friends.php: DataStream.SetFriendsRankingData, body {"user_id","friends":[ids]}
				HashSet<string> ids = null;
				if (file == "get_ranking_friends.php")
				{
					ids = new HashSet<string> { id };
					if (b.ValueKind == JsonValueKind.Object && b.TryGetProperty("friends", out var fr) && fr.ValueKind == JsonValueKind.Array)
						foreach (var x in fr.EnumerateArray()) ids.Add(x.ToString());
				}
				var top = store.Scores.Where(s => s.Value.season == season && (ids == null || ids.Contains(s.Key)))
					.OrderByDescending(s => s.Value.best_score).ThenBy(s => s.Key, StringComparer.Ordinal)
					.Select((s, i) => new { rank = i + 1, user_id = s.Key, s.Value.best_score, s.Value.nickname, s.Value.public_data, s.Value.country }).ToList();
				var me = top.FirstOrDefault(t => t.user_id == id);
				return (200, Ser(new { status = 1, page_next = false,
					my_rank = new { max_rank = top.Count, rank = me == null ? 0 : me.rank, best_score = me == null ? 0 : me.best_score }, top_rank = top }));
			}
		}

		// DataStream.SetPushToken: GET token.php?mode=SaveToken&...&udid=..&token=..; the client reads "1" or "0".
		string Token(Dictionary<string, string> q)
		{
			if (Get(q, "mode") != "SaveToken" || Get(q, "udid") == "") return "0";
			lock (store) { store.Tokens[Get(q, "udid")] = Get(q, "token"); Changed(); }
			return "1";
		}

		List<Message> Live(Player p, double now)
		{
			if (p == null) return new List<Message>();
			p.Messages.RemoveAll(m => m.expire <= now);
			return p.Messages.ToList();
		}

		static string Messages(List<Message> list, double now)
		{
			return Ser(new { messages = list.Select(m => new { m.msg_seq, m.userkey, remained_sec = (int)(m.expire - now),
				m.item_type, m.item_index, m.item_count, m.msg_img, m.msg_title, m.msg_body }) });
		}

		void Changed() { if (!stopped) store.Save(storePath); }

		string Data(string name) { return File.ReadAllText(Path.Combine(dataDir, name)); }

		// data/user_extend.json, the extend of ReadUserData and SaveUserDataGameResult, with the player's attendance:
		// today's day (from 0, one a claimed day) and shown only while today is not yet claimed.
		string Extend(Player p, double now)
		{
			string path = Path.Combine(dataDir, "user_extend.json");
			if (!File.Exists(path)) return "";
			var o = JsonNode.Parse(File.ReadAllText(path), null, Comments).AsObject();
			if (o["AttendanceData"] is JsonObject a && a["Items"] is JsonArray items && items.Count > 0)
			{
				a["CurrentDay"] = p.AttendanceDays % items.Count;
				if (p.AttendanceDate == Day(now)) a["IsInitialize"] = false;
			}
			return o.ToJsonString(Json);
		}

		static string Day(double now) { return DateTime.UnixEpoch.AddSeconds(now).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }

		// The stored JSON with its ServerStamp set to now, which the client compares with its clock; the user data read
		// back also carries the id under which the ranking rows carry the player (WrankUserKey).
		static string Stamp(string json, double now, string rankKey = null)
		{
			var o = JsonNode.Parse(json, null, Comments).AsObject();
			o["ServerStamp"] = now;
			if (rankKey != null) o["WrankUserKey"] = rankKey;
			return o.ToJsonString(Json);
		}

		static string Ok(string data, string extend = "") { return Cls(true, "", data, extend, false); }
		static string Fail(string error) { return Cls(false, error, "", "", false); }

		// DataStream.ClsReturn; check = MD5(data+seed), for ReadUserData MD5(data+extend+seed).
		static string Cls(bool result, string error, string data, string extend, bool checkExtend)
		{
			return Ser(new Dictionary<string, object> { ["result"] = result, ["error_msg"] = error, ["data"] = data,
				["check"] = Sum(data + (checkExtend ? extend : "")), ["extend"] = extend });
		}

		static string Sum(string s) { return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s + Seed))); }
		static string Ser(object o) { return JsonSerializer.Serialize(o, Json); }
		static double Now() { return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds; }

		// The weekly ranking reset: next Monday 00:00 UTC.
		static double Reset(double now)
		{
			DateTime day = DateTime.UnixEpoch.AddSeconds(now).Date;
			int d = ((int)DayOfWeek.Monday - (int)day.DayOfWeek + 7) % 7;
			return (day.AddDays(d == 0 ? 7 : d) - DateTime.UnixEpoch).TotalSeconds;
		}

		static Dictionary<string, string> Parse(string s)
		{
			var d = new Dictionary<string, string>();
			foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int i = pair.IndexOf('=');
				d[Unescape(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : Unescape(pair.Substring(i + 1));
			}
			return d;
		}

		static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
		static string Get(Dictionary<string, string> d, string k) { string v; return d.TryGetValue(k, out v) ? v : ""; }

		static JsonElement Doc(string s)
		{
			try { return JsonDocument.Parse(s).RootElement; } catch (JsonException) { return default; }
		}

		static string Str(JsonElement e, string k)
		{
			JsonElement v;
			if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(k, out v) || v.ValueKind == JsonValueKind.Null) return "";
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
		}

		static double Num(JsonElement e, string k)
		{
			JsonElement v;
			if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(k, out v)) return 0;
			double x;
			if (v.ValueKind == JsonValueKind.Number) return v.GetDouble();
			return double.TryParse(Str(e, k), NumberStyles.Float, CultureInfo.InvariantCulture, out x) ? x : 0;
		}
	}
}
