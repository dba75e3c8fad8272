// The stand-in for the game's web server and GameSparks' backend: the in-memory state of one server.
using System.Globalization;
using System.Text.Json.Nodes;

namespace StandInServer;

public sealed class Player
{
    public int Id, Gold, Level = 1, Xp, Points, Won, Lost;
    public string Name, Pic, Country, Fcm, GsId;
}

/// <summary>Pending messages or events of one receiver, taken by a long poll.</summary>
public sealed class Mailbox(object gate)
{
    readonly List<JsonNode> items = [];
    TaskCompletionSource signal = New();

    static TaskCompletionSource New() => new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>Call with the store's lock held.</summary>
    public void Add(JsonNode item)
    {
        items.Add(item);
        signal.TrySetResult();
        signal = New();
    }

    public async Task<JsonArray> Take(TimeSpan wait, CancellationToken aborted)
    {
        var end = DateTime.UtcNow + wait;
        while (true)
        {
            Task added;
            if (aborted.IsCancellationRequested) return [];
            lock (gate)
            {
                if (items.Count > 0 || DateTime.UtcNow >= end)
                {
                    var taken = new JsonArray(items.ToArray());
                    items.Clear();
                    return taken;
                }
                added = signal.Task;
            }
            var left = end - DateTime.UtcNow;
            if (left > TimeSpan.Zero) await Task.WhenAny(added, Task.Delay(left, aborted));
        }
    }
}

public sealed class Peer
{
    public int PeerId;
    public string Token;
    public bool Connected, Dropped;
    public DateTime LastPoll;
    public Mailbox Events;
    public bool Live => Connected && !Dropped;
}

public sealed class Match
{
    public string Id;
    public List<Peer> Peers = [];
}

public sealed class Store : IDisposable
{
    public readonly object Gate = new();
    public readonly string Version, Country;
    public readonly double MatchSeconds;
    public int Port;

    readonly Dictionary<int, Player> players = [];
    readonly Dictionary<string, Player> guests = [], facebook = [];
    readonly Dictionary<string, string> deviceUsers = [], tokenUsers = [], names = [];
    readonly HashSet<string> facebookUsers = [];
    readonly Dictionary<string, Mailbox> inboxes = [];
    readonly List<(string User, string Key, DateTime Since)> searches = [];
    readonly List<Match> matches = [];
    readonly Dictionary<string, (Match Match, Peer Peer)> tokens = [];
    int nextUser = 1, nextMatch = 1;
    Timer timer;

    public Store(string version, string country, double matchSeconds)
    {
        Version = version; Country = country; MatchSeconds = matchSeconds;
    }

    public void StartTimer() => timer = new Timer(_ => Tick(), null, 250, 250);
    public void Dispose() => timer?.Dispose();

    static JsonObject Status(string s) => new() { ["status"] = s };
    static int Int(Dictionary<string, string> f, string key) =>
        int.TryParse(f.GetValueOrDefault(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;

    // ---- the game's web API ----

    public JsonObject PlayerApi(string action, Dictionary<string, string> f, string host)
    {
        lock (Gate)
        {
            if (action == "login_guest" || action == "login_facebook") return Login(action == "login_facebook", f, host);
            if (!players.TryGetValue(Int(f, "player_id"), out var p))
                return action == "info" ? new JsonObject { ["status"] = "0", ["info"] = null } : Status("0");
            switch (action)
            {
                case "info":
                    return new JsonObject
                    {
                        ["status"] = "1",
                        ["info"] = new JsonObject
                        {
                            ["name"] = p.Name, ["profile_pic_url"] = p.Pic, ["level"] = p.Level,
                            ["rank"] = 1 + players.Values.Count(o => o.Points > p.Points), ["points"] = p.Points,
                            ["gold"] = p.Gold, ["country"] = p.Country, ["won_count"] = p.Won, ["lost_count"] = p.Lost, ["xp"] = p.Xp,
                        },
                    };
                case "update_gold":
                    p.Gold += Int(f, "gold_amount");
                    return new JsonObject { ["status"] = "1", ["gold"] = p.Gold };
                case "update_fcm_id":
                    p.Fcm = f.GetValueOrDefault("fcm_id");
                    return Status("1");
                case "result":
                    if (f.GetValueOrDefault("winning_status") == "1") p.Won++; else p.Lost++;
                    p.Points += Int(f, "earn_gold");
                    p.Gold += Int(f, "earn_gold"); // the winnings of an online game are paid with its result
                    p.Xp += Int(f, "xp");
                    p.Level = Math.Max(p.Level, Int(f, "level"));
                    return Status("1");
                case "setavatar":
                    p.Pic = $"{host}/avatars/{Uri.EscapeDataString(f.GetValueOrDefault("avatar_id", ""))}.png";
                    return Status("1");
                default:
                    return Status("0");
            }
        }
    }

    JsonObject Login(bool viaFacebook, Dictionary<string, string> f, string host)
    {
        string key = f.GetValueOrDefault(viaFacebook ? "fb_id" : "device_id", "");
        var map = viaFacebook ? facebook : guests;
        Player p = null;
        if (!viaFacebook) players.TryGetValue(Int(f, "player_id"), out p);
        if (p == null) map.TryGetValue(key, out p);
        bool isNew = p == null;
        if (isNew)
        {
            p = new Player { Id = 1001 + players.Count, Pic = $"{host}/pics/guest.png" };
            players[p.Id] = p;
            map[key] = p;
        }
        if (viaFacebook)
        {
            p.Name = f.GetValueOrDefault("full_name", p.Name);
            if (!string.IsNullOrEmpty(f.GetValueOrDefault("profile_pic"))) p.Pic = f["profile_pic"];
        }
        else if (f.TryGetValue("fcm_id", out var fcm)) p.Fcm = fcm;
        if (!string.IsNullOrEmpty(f.GetValueOrDefault("country_name"))) p.Country = f["country_name"];
        p.GsId = f.GetValueOrDefault("gamespark_id", p.GsId);
        return new JsonObject
        {
            ["status"] = "1", ["player_id"] = p.Id.ToString(CultureInfo.InvariantCulture), ["gamespark_id"] = p.GsId,
            ["flag_path"] = $"{host}/flags/{Uri.EscapeDataString(p.Country ?? Country)}.png",
            ["msg"] = isNew ? "User successfully registered" : "User successfully logged in",
        };
    }

    // ---- GameSparks: sign-in, matchmaking, messages, friends ----

    public string SignIn(bool viaFacebook, string key, string displayName)
    {
        lock (Gate)
        {
            var map = viaFacebook ? tokenUsers : deviceUsers;
            // The Facebook user is keyed by the access token itself, so a new token for the same
            // account makes a new user; GameSparks links the sign-in to the Facebook account.
            if (!map.TryGetValue(key, out var user)) map[key] = user = $"user-{nextUser++}";
            if (viaFacebook) facebookUsers.Add(user);
            if (!string.IsNullOrEmpty(displayName) || !names.ContainsKey(user)) names[user] = string.IsNullOrEmpty(displayName) ? user : displayName;
            return user;
        }
    }

    public string Name(string user)
    {
        lock (Gate) return names.GetValueOrDefault(user, user);
    }

    public Mailbox Inbox(string user)
    {
        lock (Gate)
        {
            if (!inboxes.TryGetValue(user, out var box)) inboxes[user] = box = new Mailbox(Gate);
            return box;
        }
    }

    /// <summary>
    /// Every other user who has signed in through Facebook is listed and shown as online;
    /// GameSparks lists only the player's Facebook friends who play the game, with their real
    /// online state.
    /// </summary>
    public JsonArray Friends(string user)
    {
        lock (Gate)
            return new JsonArray(facebookUsers.Where(u => u != user).Select(u =>
                (JsonNode)new JsonObject { ["id"] = u, ["displayName"] = names.GetValueOrDefault(u, u), ["online"] = true }).ToArray());
    }

    public void Search(string user, string key)
    {
        lock (Gate)
        {
            searches.RemoveAll(s => s.User == user);
            // Two searches are matched as soon as their short code and table key are equal, with
            // no skill rule; GameSparks matchmaking compares player skill against the thresholds
            // set for the match short code.
            int found = searches.FindIndex(s => s.Key == key);
            if (found < 0)
            {
                searches.Add((user, key, DateTime.UtcNow));
                return;
            }
            string[] users = [searches[found].User, user];
            searches.RemoveAt(found);
            var match = new Match { Id = $"match-{nextMatch++}" };
            matches.Add(match);
            var participants = new JsonArray(users.Select((u, i) =>
                (JsonNode)new JsonObject { ["id"] = u, ["displayName"] = names.GetValueOrDefault(u, u), ["peerId"] = i + 1 }).ToArray());
            for (int i = 0; i < 2; i++)
            {
                var peer = new Peer { PeerId = i + 1, Token = Guid.NewGuid().ToString("N"), Events = new Mailbox(Gate) };
                match.Peers.Add(peer);
                tokens[peer.Token] = (match, peer);
                Inbox(users[i]).Add(new JsonObject
                {
                    ["type"] = "MatchFoundMessage", ["matchId"] = match.Id, ["host"] = "127.0.0.1", ["port"] = Port,
                    ["accessToken"] = peer.Token, ["participants"] = participants.DeepClone(),
                });
            }
        }
    }

    void Tick()
    {
        lock (Gate)
        {
            var now = DateTime.UtcNow;
            foreach (var s in searches.Where(s => (now - s.Since).TotalSeconds >= MatchSeconds).ToList())
            {
                searches.Remove(s);
                Inbox(s.User).Add(new JsonObject { ["type"] = "MatchNotFoundMessage" });
            }
            foreach (var m in matches)
                foreach (var p in m.Peers.Where(p => p.Live && (now - p.LastPoll).TotalSeconds > 3))
                {
                    p.Dropped = true;
                    Tell(m, p, "disconnect");
                }
        }
    }

    // ---- GameSparks: the real-time relay ----

    public (Match Match, Peer Peer) Session(string token)
    {
        lock (Gate) return tokens.GetValueOrDefault(token ?? "");
    }

    void Tell(Match m, Peer about, string type)
    {
        foreach (var o in m.Peers.Where(o => o != about && o.Live))
            o.Events.Add(new JsonObject { ["type"] = type, ["peerId"] = about.PeerId });
    }

    public void Connect(Match m, Peer p)
    {
        lock (Gate)
        {
            p.Connected = true;
            p.Dropped = false;
            p.LastPoll = DateTime.UtcNow;
            Tell(m, p, "connect");
            foreach (var o in m.Peers.Where(o => o != p && o.Live))
                p.Events.Add(new JsonObject { ["type"] = "connect", ["peerId"] = o.PeerId });
        }
    }

    public void Heartbeat(Match m, Peer p)
    {
        lock (Gate)
        {
            p.LastPoll = DateTime.UtcNow;
            if (!p.Dropped) return;
            p.Dropped = false;
            Tell(m, p, "connect");
        }
    }

    public void Disconnect(Match m, Peer p)
    {
        lock (Gate)
        {
            if (p.Live) Tell(m, p, "disconnect");
            p.Connected = p.Dropped = false;
        }
    }

    /// <summary>
    /// Data always goes to every other live peer, with no delivery choice; the GameSparks real-time
    /// SDK can send to a chosen list of peer IDs and with a reliable or unreliable delivery intent.
    /// </summary>
    public void Send(Match m, Peer from, int opCode, JsonNode data)
    {
        lock (Gate)
            foreach (var o in m.Peers.Where(o => o != from && o.Live))
                o.Events.Add(new JsonObject { ["type"] = "packet", ["opCode"] = opCode, ["sender"] = from.PeerId, ["data"] = data?.DeepClone() });
    }
}
