// Stands in for the game server's database: players, messages, best scores, hub accounts, push tokens and logs, kept in a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
	public sealed class Store
	{
		public Dictionary<string, Player> Players { get; set; } = new Dictionary<string, Player>();
		public Dictionary<string, RankEntry> Scores { get; set; } = new Dictionary<string, RankEntry>();
		public Dictionary<string, HubAccount> HubAccounts { get; set; } = new Dictionary<string, HubAccount>();
		public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
		public List<LogEntry> Logs { get; set; } = new List<LogEntry>();
		public int NextKey { get; set; } = 1;

		public Player Get(string loginid, bool create)
		{
			Player p;
			if (!Players.TryGetValue(loginid, out p) && create)
				Players[loginid] = p = new Player { Key = NextKey++ };
			return p;
		}

		public static Store Load(string path)
		{
			return File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
		}

		public void Save(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
			File.Move(path + ".tmp", path, true);
		}
	}

	public sealed class Player
	{
		public int Key { get; set; }
		public string UserData { get; set; }              // the body the client last saved, as sent
		public List<Message> Messages { get; set; } = new List<Message>();
		public int NextSeq { get; set; } = 1;
		public List<int> RewardedEvents { get; set; } = new List<int>();
		public int AttendanceDays { get; set; }           // days of attendance claimed
		public string AttendanceDate { get; set; }        // the UTC day of the last claim, yyyy-MM-dd
		public List<string> Blocked { get; set; } = new List<string>();   // ids whose gifts the player refuses (BlockMessage)
	}

	public sealed class Message
	{
		public int msg_seq { get; set; }
		public int userkey { get; set; }
		public double expire { get; set; }
		public bool is_new { get; set; }
		public int item_type { get; set; }
		public int item_index { get; set; }
		public int item_count { get; set; }
		public string msg_img { get; set; }
		public string msg_title { get; set; }
		public string msg_body { get; set; }
	}

	public sealed class RankEntry
	{
		public int best_score { get; set; }
		public string nickname { get; set; }
		public string public_data { get; set; }
		public string country { get; set; }
		public double season { get; set; }               // the reset time of the week the score belongs to
	}

	public sealed class HubAccount
	{
		public string pw { get; set; }
		public string nickname { get; set; }
	}

	public sealed class LogEntry
	{
		public string Loginid { get; set; }
		public string Mode { get; set; }
		public string Body { get; set; }
		public double Time { get; set; }
	}
}
