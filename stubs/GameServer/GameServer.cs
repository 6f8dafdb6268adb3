// Stands in for the game's server (a separate program, not rebuilt): a small HTTP server on 127.0.0.1, on a port
// chosen when started, answering the Home/... JSON posts of REST_UserAccount and EVTELIO.GameSession.REST_API from
// the posted data and its own memory (users by id and device, sessions by id). Errors are {exception_title, exception}.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
	public readonly int port;
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<long, JObject> users = new Dictionary<long, JObject>();
	readonly Dictionary<long, JObject> sessions = new Dictionary<long, JObject>();
	static readonly string[] serverKept = { "user_id", "device_udid", "account_password", "session_password", "session_id", "player1_user_id", "player2_user_id", "session_type" };
	long lastId;

	public GameServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Url { get { return "http://127.0.0.1:" + port + "/"; } }

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd(), reply;
			try { lock (users) reply = body.Length == 0 ? "{}" : Answer(context.Request.Url.AbsolutePath.TrimStart('/'), (JObject)JObject.Parse(body)["data"]).ToString(Formatting.None); }
			catch (Exception e) { reply = Error("Server Error", e.Message).ToString(Formatting.None); }
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	JToken Answer(string path, JObject data)
	{
		string device = (string)data["device_udid"], password = (string)data["session_password"];
		JObject user = data["user_id"] != null && users.ContainsKey((long)data["user_id"]) ? users[(long)data["user_id"]] : null;
		switch (path)
		{
		case "Home/LoginUserGuest":
			user = users.Values.FirstOrDefault(u => (string)u["device_udid"] == device) ?? NewUser(device);
			if ((string)user["account_password"] != "") return Error("Password Error", "This device's account has a password: log in with it or reset the guest account.");
			return new JObject { ["user"] = user };
		case "Home/ResetGuestAccount":
			foreach (JObject u in users.Values.Where(u => (string)u["device_udid"] == device).ToList()) u["device_udid"] = "";
			return NewUser(device);
		case "Home/LoginLiveUserNameEmail":
			user = users.Values.FirstOrDefault(u => ((string)u["account_name"] == (string)data["account_name"] && (string)data["account_name"] != "" || (string)u["email"] == (string)data["email"] && (string)data["email"] != "") && (string)u["session_password"] == password);
			return user == null ? Error("Login Error", "No account with that name or e-mail and password.") : new JObject { ["user"] = user };
		case "Home/SubmitUserSessionData":
			JObject session = sessions.ContainsKey((long)data["session_id"]) ? sessions[(long)data["session_id"]] : null;
			if (session == null || user == null || !Plays(session, user)) return Error("Session Error", "No such game session for this player.");
			return Merge(session, (JObject)data["session_data"]);
		}
		if (user == null || (string)user["session_password"] != password) return Error("Password Error", "Wrong user or password.");
		long id = (long)user["user_id"];
		switch (path)
		{
		case "Home/SaveUserData":
			return Merge(user, JObject.Parse((string)data["user"]));
		case "Home/GetUpdatedUserAndTokenData":
			return user;
		case "Home/UpdateAccountPassword":
			if ((string)data["new_password"] != (string)data["new_password_confirmation"]) return Error("Password Error", "The new password and its confirmation differ.");
			user["account_password"] = user["session_password"] = data["new_password"];
			return user;
		case "Home/CreateNewHotSeatGameSession":
			return NewSession(0, user, (long)data["user_target_id"]);
		case "Home/CreateNewRandomOpponentGameSession":
			return NewSession(1, user, users.Keys.Where(k => k != id).DefaultIfEmpty(-1).Last());
		case "Home/CreateNewEmailOrUserGameSession":
			JObject target = users.Values.FirstOrDefault(u => (long)u["user_id"] != id && ((string)u["email"] == (string)data["email"] && (string)data["email"] != "" || (string)u["account_name"] == (string)data["account_name"] && (string)data["account_name"] != "" || (long)u["user_id"] == (long)data["user_target_id"]));
			return target == null ? Error("Opponent Error", "No player with that e-mail or name.") : NewSession(2, user, (long)target["user_id"]);
		case "Home/CreateNewFacebookGameSession":
			return NewSession(3, user, (long)data["user_target_id"]);
		case "Home/StartUserRound":
			JObject started = sessions.ContainsKey((long)data["session_id"]) ? sessions[(long)data["session_id"]] : null;
			if (started == null || !Plays(started, user)) return Error("Session Error", "No such game session for this player.");
			started["session_started"] = true;
			return started;
		case "Home/GetUpdatedGameSessionData":
			var mine = sessions.Values.Where(s => Plays(s, user)).ToList();
			Func<JObject, bool> over = s => (long)s["game_winner"] >= 0 || (bool)s["game_tied"];
			return new JObject { ["user"] = user, ["your_games"] = new JArray(mine.Where(s => !over(s) && (long)s["current_player_id"] == id)),
				["their_games"] = new JArray(mine.Where(s => !over(s) && (long)s["current_player_id"] != id)), ["old_games"] = new JArray(mine.Where(over)) };
		}
		return Error("Server Error", "Unknown call " + path);
	}

	JObject NewUser(string device)
	{
		long id = ++lastId;
		return users[id] = new JObject { ["user_id"] = id, ["device_udid"] = device, ["account_type"] = "guest", ["account_name"] = "", ["email"] = "", ["account_password"] = "", ["session_password"] = "guest" + id, ["logged_in"] = true };
	}

	JObject NewSession(int type, JObject user, long opponent)
	{
		long id = ++lastId, player = (long)user["user_id"];
		return sessions[id] = new JObject { ["session_id"] = id, ["session_type"] = type, ["player1_user_id"] = player, ["player2_user_id"] = opponent,
			["current_player_id"] = player, ["next_player_id"] = opponent, ["current_round"] = 0, ["player1_session_score"] = 0, ["player2_session_score"] = 0,
			["game_winner"] = -1, ["game_tied"] = false, ["player1_name"] = user["account_name"], ["player2_name"] = users.ContainsKey(opponent) ? users[opponent]["account_name"] : "",
			["game_rounds"] = new JArray(new JObject { ["session_id"] = id, ["round_index"] = 0, ["game_boards"] = new JArray() }) };
	}

	static bool Plays(JObject session, JObject user) { return (long)session["player1_user_id"] == (long)user["user_id"] || (long)session["player2_user_id"] == (long)user["user_id"]; }

	// What a client posts replaces the stored fields, except the ids and passwords the server keeps.
	static JObject Merge(JObject stored, JObject posted)
	{
		foreach (JProperty p in posted.Properties()) if (!serverKept.Contains(p.Name)) stored[p.Name] = p.Value;
		return stored;
	}

	static JObject Error(string title, string text) { return new JObject { ["exception_title"] = title, ["exception"] = text }; }
}
