// Stands in for the game's server: the lobby list and every request of the game's Server client,
// answered from its own state (accounts made by auth, wins reported, friends synced, saves
// uploaded and handed back) and its data file of special events and custom prices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using LitJson;

public class GameServerHost
{
	private class Account
	{
		public string id, uid, name, save, hash;
		public int sl;
		public readonly List<string> friends = new List<string>();
		public readonly Dictionary<string, Dictionary<int, int[]>> wins = new Dictionary<string, Dictionary<int, int[]>>();
		public readonly List<JsonData> bonuses = new List<JsonData>(), gifts = new List<JsonData>();
	}

	private readonly HttpListener listener = new HttpListener();
	private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	private readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
	private readonly string eventsPath;
	public readonly int port;

	/// <summary>
	/// While set, pings are answered {"error":"ServerOverloaded"}.
	/// </summary>
	public bool overloaded;

	private GameServerHost(int port, string eventsPath)
	{
		this.port = port;
		this.eventsPath = eventsPath ?? Path.Combine(AppContext.BaseDirectory, "events.json");
	}

	/// <summary>
	/// Listens on 127.0.0.1:port; the special events and custom prices come from eventsPath
	/// (events.json beside the server when null), read anew for each request.
	/// </summary>
	public static GameServerHost Start(int port, string eventsPath = null)
	{
		GameServerHost host = new GameServerHost(port, eventsPath);
		host.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		host.listener.Start();
		Task.Run(host.Listen);
		return host;
	}

	public void Stop()
	{
		listener.Close();
	}

	/// <summary>
	/// Queues a bonus (BonusKind name) for the account logged in with loginId; the next login or
	/// ping delivers it.
	/// </summary>
	public void QueueBonus(string loginId, string kind, int amount)
	{
		JsonData bonus = new JsonData();
		bonus["kind"] = kind;
		bonus["amount"] = amount;
		Queue(loginId, a => a.bonuses.Add(bonus));
	}

	/// <summary>
	/// Queues a gift (GiftType name) from another account; the next ping delivers it.
	/// </summary>
	public void QueueGift(string loginId, string type, string fromLoginId)
	{
		JsonData gift = new JsonData();
		gift["type"] = type;
		gift["fromId"] = fromLoginId;
		gift["fromName"] = fromLoginId;
		Queue(loginId, a => a.gifts.Add(gift));
	}

	/// <summary>
	/// The statistics signal level the next ping sends.
	/// </summary>
	public void SetSignalLevel(string loginId, int level)
	{
		Queue(loginId, a => a.sl = level);
	}

	private void Queue(string loginId, Action<Account> change)
	{
		lock (accounts)
		{
			change(GetAccount(loginId));
		}
	}

	private async Task Listen()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}

			string answer;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				string body = reader.ReadToEnd();
				try
				{
					lock (accounts)
					{
						answer = context.Request.Url.AbsolutePath == "/lobby" ? Lobby() : Answer(JsonMapper.ToObject(body)).ToJson();
					}
				}
				catch (Exception e)
				{
					answer = Error("BadRequest: " + e.Message).ToJson();
				}
			}

			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private string Lobby()
	{
		return "{\"s\":[{\"url\":\"http://127.0.0.1:" + port + "/\"}]}";
	}

	private JsonData Answer(JsonData request)
	{
		string type = (string)request["_t"];
		if (type == "AuthRequest")
		{
			return Login((string)request["id"]);
		}

		Account account;
		if (!request.ContainsKey("session") || !sessions.TryGetValue((string)request["session"], out account))
		{
			return Error("NotAuthorized");
		}

		switch (type)
		{
			case "PingRequest":
				return overloaded ? Error("ServerOverloaded") : Ping(account);
			case "SpecialEventRequest":
				return FromDataFile("events", (string)request["gameId"]);
			case "CustomPricesRequest":
				return FromDataFile("prices", (string)request["gameId"]);
			case "LevelWinRequest":
				ReportWin(account, request);
				return Ok();
			case "GetStarsRequest":
				return Stars(account);
			case "SyncFriendsRequest":
				return Friends(account, request.ContainsKey("items") ? request["items"] : null);
			case "SaveRequest":
				account.save = (string)request["save"];
				account.hash = (string)request["hash"];
				return Ok();
			case "GetSaveRequest":
				return Save(account);
			default:
				return Error("UnknownRequest " + type);
		}
	}

	private Account GetAccount(string loginId)
	{
		Account account;
		if (!accounts.TryGetValue(loginId, out account))
		{
			account = new Account { id = loginId, uid = (accounts.Count + 1).ToString() };
			accounts[loginId] = account;
		}

		return account;
	}

	/// <summary>
	/// Makes the account on its first login; each login gets a new session.
	/// </summary>
	private JsonData Login(string loginId)
	{
		Account account = GetAccount(loginId);
		string session = Guid.NewGuid().ToString("N");
		sessions[session] = account;

		JsonData token = new JsonData();
		token["uid"] = account.uid;
		token["session"] = session;
		JsonData answer = new JsonData();
		answer["_t"] = "LoginData";
		answer["token"] = token;
		answer["bonuses"] = Take(account.bonuses);
		return answer;
	}

	private JsonData Ping(Account account)
	{
		JsonData answer = new JsonData();
		answer["_t"] = "P";
		answer["bonuses"] = Take(account.bonuses);
		answer["gifts"] = Take(account.gifts);
		answer["sl"] = account.sl;
		account.sl = 0;
		return answer;
	}

	/// <summary>
	/// Keeps the best score of a level and its most stars.
	/// </summary>
	private static void ReportWin(Account account, JsonData request)
	{
		string campaign = request["campaign"].ToString();
		if (!account.wins.ContainsKey(campaign))
		{
			account.wins[campaign] = new Dictionary<int, int[]>();
		}

		int level = (int)request["level"];
		int[] old;
		account.wins[campaign].TryGetValue(level, out old);
		old = old ?? new int[2];
		account.wins[campaign][level] = new[] { Math.Max(old[0], (int)request["scores"]), Math.Max(old[1], (int)request["stars"]) };
	}

	/// <summary>
	/// The save and hash last uploaded for the account; none before its first upload.
	/// </summary>
	private static JsonData Save(Account account)
	{
		JsonData answer = Object();
		answer["_t"] = "GetSaveResponse";
		if (account.save != null)
		{
			answer["save"] = account.save;
			answer["hash"] = account.hash;
		}

		return answer;
	}

	private static JsonData Stars(Account account)
	{
		JsonData answer = new JsonData();
		answer["_t"] = "GetStarsResponse";
		answer["stars"] = Levels(account, 1);
		return answer;
	}

	/// <summary>
	/// By campaign, by level index: the score (what 0) or the stars (what 1).
	/// </summary>
	private static JsonData Levels(Account account, int what)
	{
		JsonData campaigns = Object();
		foreach (KeyValuePair<string, Dictionary<int, int[]>> campaign in account.wins)
		{
			JsonData levels = Object();
			foreach (KeyValuePair<int, int[]> level in campaign.Value)
			{
				levels[level.Key.ToString()] = level.Value[what];
			}

			campaigns[campaign.Key] = levels;
		}

		return campaigns;
	}

	/// <summary>
	/// The items (SyncFriend) become friends of the account, both ways; the answer lists the
	/// account's friends with their scores.
	/// </summary>
	private JsonData Friends(Account account, JsonData items)
	{
		for (int i = 0; items != null && i < items.Count; i++)
		{
			Account friend = GetAccount((string)items[i]["id"]);
			friend.name = friend.name ?? (string)items[i]["name"];
			if (friend != account && !account.friends.Contains(friend.id))
			{
				account.friends.Add(friend.id);
				friend.friends.Add(account.id);
			}
		}

		JsonData friends = new JsonData();
		friends.SetJsonType(JsonType.Array);
		foreach (string id in account.friends)
		{
			JsonData levels = Levels(accounts[id], 0);
			JsonData campaigns = Object();
			foreach (string campaign in levels.Keys)
			{
				JsonData info = new JsonData();
				info["levelScores"] = levels[campaign];
				campaigns[campaign] = info;
			}

			JsonData friend = new JsonData();
			friend["id"] = id;
			friend["name"] = accounts[id].name ?? id;
			friend["friendInfoResponse"] = new JsonData();
			friend["friendInfoResponse"]["campaigns"] = new JsonData();
			friend["friendInfoResponse"]["campaigns"]["levels"] = campaigns;
			friends.Add(friend);
		}

		JsonData answer = new JsonData();
		answer["_t"] = "GetFriendsResponse";
		answer["friends"] = friends;
		return answer;
	}

	/// <summary>
	/// The list of the data file (an object of "events" and "prices" lists) with the items of the
	/// game asked for; items without a gameId are for every game.
	/// </summary>
	private JsonData FromDataFile(string list, string gameId)
	{
		JsonData all = JsonMapper.ToObject(File.ReadAllText(eventsPath))[list];
		JsonData answer = new JsonData();
		answer.SetJsonType(JsonType.Array);
		for (int i = 0; i < all.Count; i++)
		{
			if (!all[i].ContainsKey("gameId") || (string)all[i]["gameId"] == gameId)
			{
				answer.Add(all[i]);
			}
		}

		return answer;
	}

	private static JsonData Take(List<JsonData> queue)
	{
		JsonData list = new JsonData();
		list.SetJsonType(JsonType.Array);
		foreach (JsonData item in queue)
		{
			list.Add(item);
		}

		queue.Clear();
		return list;
	}

	private static JsonData Object()
	{
		JsonData data = new JsonData();
		data.SetJsonType(JsonType.Object);
		return data;
	}

	private static JsonData Ok()
	{
		JsonData data = Object();
		data["ok"] = true;
		return data;
	}

	private static JsonData Error(string error)
	{
		JsonData data = new JsonData();
		data["error"] = error;
		return data;
	}
}
