// Stands in for the GameSparks Unity SDK (requests, responses, messages and real-time sessions) and talks to the stand-in server over HTTP.
// Every request, long poll and real-time send runs on a background task with HttpClient; every callback, message and
// packet is handed to the game's frame loop through StandIn.Engine.Post, as the real SDK runs them on Unity's main thread.
// Only the members the scripts use. RTData travels as JSON: {"<key>":{"i":5}|{"s":"text"}|{"v":[x,y]}|{"v":[x,y,z]}}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>A JSON object with typed reads, as GameSparks hands out its data.</summary>
    public class GSData
    {
        internal readonly JsonObject node;

        internal GSData(JsonObject node) { this.node = node ?? new JsonObject(); }

        public string JSON { get { return node.ToJsonString(); } }

        public bool ContainsKey(string key) { return node.ContainsKey(key); }

        /// <summary>The string under key; another scalar as its JSON text; null when absent or null.</summary>
        public string GetString(string key)
        {
            JsonValue v = node[key] as JsonValue;
            if (v == null) return null;
            return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        public double? GetNumber(string key) { return Num(node[key]); }

        public int? GetInt(string key) { double? d = GetNumber(key); return d.HasValue ? (int)d.Value : (int?)null; }

        public bool? GetBoolean(string key)
        {
            JsonNode n = node[key];
            if (n == null) return null;
            JsonValueKind k = n.GetValueKind();
            return k == JsonValueKind.True ? true : k == JsonValueKind.False ? false : (bool?)null;
        }

        public GSData GetGSData(string key) { JsonObject o = node[key] as JsonObject; return o == null ? null : new GSData(o); }

        public List<GSData> GetGSDataList(string key)
        {
            JsonArray a = node[key] as JsonArray;
            if (a == null) return null;
            List<GSData> list = new List<GSData>();
            foreach (JsonNode n in a)
            {
                if (n is JsonObject) list.Add(new GSData((JsonObject)n));
            }
            return list;
        }

        public override string ToString() { return JSON; }

        internal static double? Num(JsonNode n)
        {
            JsonValue v = n as JsonValue;
            double d;
            if (v != null && v.GetValueKind() == JsonValueKind.Number
                && double.TryParse(v.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return null;
        }

        internal static JsonObject Parse(string json)
        {
            try { return JsonNode.Parse(json) as JsonObject; }
            catch (Exception) { return null; }
        }
    }

    /// <summary>Data a script builds to send: participant data, custom queries, connection details.</summary>
    public class GSRequestData : GSData
    {
        public GSRequestData() : base(new JsonObject()) { }

        /// <summary>Reads a JSON object (anything else gives an empty one).</summary>
        public GSRequestData(string json) : base(Parse(json)) { }

        public GSRequestData AddString(string key, string value) { node[key] = value; return this; }
        public GSRequestData AddNumber(string key, long? value) { node[key] = value; return this; }
        public GSRequestData AddNumber(string key, double? value) { node[key] = value; return this; }
    }

    /// <summary>A list in GameSparks data, each entry read as T.</summary>
    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly IList<GSData> data;
        readonly Func<GSData, T> read;

        public GSEnumerable(IList<GSData> data, Func<GSData, T> read)
        {
            this.data = data ?? new List<GSData>();
            this.read = read;
        }

        public IEnumerator<T> GetEnumerator() { foreach (GSData d in data) yield return read(d); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The SDK's plumbing: HTTP to the stand-in server, the signed-in user, the message poll, reset.</summary>
    internal static class GS
    {
        internal static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);
        internal static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(120);
        static readonly HttpClient http = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly object gate = new object();
        static CancellationTokenSource life = new CancellationTokenSource();
        static int generation;
        static bool polling;
        static string userId;

        static GS() { StandIn.Engine.OnReset += Reset; }

        /// <summary>Makes sure the reset hook is in place (called from the types that hold static state).</summary>
        internal static void Touch() { }

        /// <summary>A new start of the app: stop every loop, forget the user and the listeners.</summary>
        static void Reset()
        {
            lock (gate)
            {
                life.Cancel();
                life = new CancellationTokenSource();
                generation++;
                polling = false;
                userId = null;
            }
            MatchFoundMessage.Listener = null;
            MatchNotFoundMessage.Listener = null;
        }

        internal static int Generation { get { lock (gate) return generation; } }
        internal static CancellationToken Life { get { lock (gate) return life.Token; } }
        internal static string UserId { get { lock (gate) return userId; } }

        /// <summary>Runs an action on the frame loop, unless the app was started anew since generation gen.</summary>
        internal static void Post(int gen, Action action)
        {
            StandIn.Engine.Post(() => { if (gen == Generation) action(); });
        }

        internal static JsonObject Error(string message) { return new JsonObject { ["error"] = message }; }

        internal static bool Failed(JsonObject answer) { return answer == null || answer.ContainsKey("error"); }

        /// <summary>GET (body null) or POST JSON to the server; a failure of any kind answers {"error":...}.</summary>
        internal static async Task<JsonObject> Call(string path, JsonObject body, TimeSpan timeout, CancellationToken ct)
        {
            try
            {
                using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(ct))
                {
                    cts.CancelAfter(timeout);
                    string url = StandIn.Settings.Server + path;
                    HttpResponseMessage r = body == null
                        ? await http.GetAsync(url, cts.Token)
                        : await http.PostAsync(url, new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json"), cts.Token);
                    using (r)
                    {
                        if (!r.IsSuccessStatusCode) return Error("http " + (int)r.StatusCode);
                        return GSData.Parse(await r.Content.ReadAsStringAsync(cts.Token)) ?? Error("bad answer");
                    }
                }
            }
            catch (Exception)
            {
                return Error("timeout");
            }
        }

        /// <summary>Waits before a failed poll is tried again; false when the loop should stop.</summary>
        internal static async Task<bool> Pause(CancellationToken ct)
        {
            try { await Task.Delay(500, ct); return true; } catch (OperationCanceledException) { return false; }
        }

        /// <summary>A sign-in succeeded: remember the user and start the message poll once.</summary>
        internal static void SignedIn(string id, int gen)
        {
            if (string.IsNullOrEmpty(id)) return;
            CancellationToken ct;
            lock (gate)
            {
                if (gen != generation) return;
                userId = id;
                if (polling) return;
                polling = true;
                ct = life.Token;
            }
            Task.Run(() => PollMessages(gen, ct));
        }

        static async Task PollMessages(int gen, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                JsonObject answer = await Call("/gs/messages?userId=" + Uri.EscapeDataString(UserId ?? string.Empty), null, PollTimeout, ct);
                if (ct.IsCancellationRequested) return;
                JsonArray list = Failed(answer) ? null : answer["messages"] as JsonArray;
                if (list == null)
                {
                    if (!await Pause(ct)) return;
                    continue;
                }
                foreach (JsonNode n in list)
                {
                    JsonObject o = n as JsonObject;
                    if (o == null) continue;
                    GSData m = new GSData(o);
                    string type = m.GetString("type");
                    if (type == "MatchFoundMessage")
                    {
                        MatchFoundMessage found = new MatchFoundMessage(m);
                        Post(gen, () => { Action<MatchFoundMessage> l = MatchFoundMessage.Listener; if (l != null) l(found); });
                    }
                    else if (type == "MatchNotFoundMessage")
                    {
                        MatchNotFoundMessage notFound = new MatchNotFoundMessage(m);
                        Post(gen, () => { Action<MatchNotFoundMessage> l = MatchNotFoundMessage.Listener; if (l != null) l(notFound); });
                    }
                }
            }
        }
    }
}

namespace GameSparks.Api.Responses
{
    /// <summary>What the server answered; an answer holding "error" has errors.</summary>
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data) { response = data ?? new GSData(null); }

        public bool HasErrors { get { return response.ContainsKey("error"); } }
        /// <summary>The error answer itself, e.g. {"error":"timeout"}; null without errors.</summary>
        public GSData Errors { get { return HasErrors ? response : null; } }
        public GSData ScriptData { get { return response.GetGSData("scriptData"); } }
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }
        public string UserId { get { return response.GetString("userId"); } }
        public string DisplayName { get { return response.GetString("displayName"); } }
    }

    /// <summary>Only named by the scripts (a callback type); no request answers with it here.</summary>
    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData data) : base(data) { }
        public string UserId { get { return response.GetString("userId"); } }
    }

    public class MatchmakingResponse : GSTypedResponse
    {
        public MatchmakingResponse(GSData data) : base(data) { }
    }

    public class ListGameFriendsResponse : GSTypedResponse
    {
        public ListGameFriendsResponse(GSData data) : base(data) { }

        public GSEnumerable<_Player> Friends
        {
            get { return new GSEnumerable<_Player>(response.GetGSDataList("friends"), d => new _Player(d)); }
        }

        public class _Player
        {
            readonly GSData data;
            public _Player(GSData data) { this.data = data; }
            public string Id { get { return data.GetString("id"); } }
            public string DisplayName { get { return data.GetString("displayName"); } }
            public bool? Online { get { return data.GetBoolean("online"); } }
        }
    }

    /// <summary>Where a real-time session lives; the scripts build it from a MatchFoundMessage.</summary>
    public class FindMatchResponse : GSTypedResponse
    {
        public FindMatchResponse(GSData data) : base(data) { }
        public string Host { get { return response.GetString("host"); } }
        public int? Port { get { return response.GetInt("port"); } }
        public string AccessToken { get { return response.GetString("accessToken"); } }
        public string MatchId { get { return response.GetString("matchId"); } }
    }
}

namespace GameSparks.Api.Requests
{
    /// <summary>A request: Send posts it on a background task and calls back on the frame loop.</summary>
    public abstract class GSTypedRequest<TResponse> where TResponse : GSTypedResponse
    {
        internal abstract string Path { get; }
        /// <summary>The JSON body; null means the request cannot go (nobody signed in).</summary>
        internal abstract JsonObject Body();
        internal abstract TResponse Make(GSData data);
        internal virtual void Succeeded(JsonObject answer, int gen) { }

        public void Send(Action<TResponse> callback)
        {
            int gen = GS.Generation;
            CancellationToken ct = GS.Life;
            JsonObject body = Body();
            Task.Run(async () =>
            {
                JsonObject answer = body == null ? GS.Error("not authenticated") : await GS.Call(Path, body, GS.RequestTimeout, ct);
                if (!GS.Failed(answer)) Succeeded(answer, gen);
                TResponse response = Make(new GSData(answer));
                if (callback != null) GS.Post(gen, () => callback(response));
            });
        }
    }

    public abstract class GSAuthenticationRequest : GSTypedRequest<AuthenticationResponse>
    {
        internal override AuthenticationResponse Make(GSData data) { return new AuthenticationResponse(data); }
        internal override void Succeeded(JsonObject answer, int gen) { GS.SignedIn(new GSData(answer).GetString("userId"), gen); }
    }

    public class DeviceAuthenticationRequest : GSAuthenticationRequest
    {
        internal override string Path { get { return "/gs/auth/device"; } }
        internal override JsonObject Body() { return new JsonObject { ["deviceId"] = StandIn.Settings.DeviceId }; }
    }

    public class FacebookConnectRequest : GSAuthenticationRequest
    {
        string accessToken;

        public FacebookConnectRequest SetAccessToken(string token) { accessToken = token; return this; }
        /// <summary>Segments do not travel to the stand-in server.</summary>
        public FacebookConnectRequest SetSegments(GSData segments) { return this; }

        internal override string Path { get { return "/gs/auth/facebook"; } }
        internal override JsonObject Body() { return new JsonObject { ["accessToken"] = accessToken }; }
    }

    public class MatchmakingRequest : GSTypedRequest<MatchmakingResponse>
    {
        string shortCode;
        long skill;
        GSData participantData, customQuery;

        public MatchmakingRequest SetMatchShortCode(string code) { shortCode = code; return this; }
        public MatchmakingRequest SetSkill(long value) { skill = value; return this; }
        public MatchmakingRequest SetParticipantData(GSData data) { participantData = data; return this; }
        public MatchmakingRequest SetCustomQuery(GSData query) { customQuery = query; return this; }

        internal override string Path { get { return "/gs/matchmaking"; } }
        internal override MatchmakingResponse Make(GSData data) { return new MatchmakingResponse(data); }

        internal override JsonObject Body()
        {
            string user = GS.UserId;
            if (user == null) return null;
            return new JsonObject
            {
                ["userId"] = user,
                ["shortCode"] = shortCode,
                ["skill"] = skill,
                ["participantData"] = participantData == null ? new JsonObject() : participantData.node.DeepClone(),
                ["customQuery"] = customQuery == null ? new JsonObject() : customQuery.node.DeepClone(),
            };
        }
    }

    public class ListGameFriendsRequest : GSTypedRequest<ListGameFriendsResponse>
    {
        internal override string Path { get { return "/gs/friends"; } }
        internal override ListGameFriendsResponse Make(GSData data) { return new ListGameFriendsResponse(data); }

        internal override JsonObject Body()
        {
            string user = GS.UserId;
            return user == null ? null : new JsonObject { ["userId"] = user };
        }
    }
}

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage
    {
        protected readonly GSData data;
        protected GSMessage(GSData data) { this.data = data ?? new GSData(null); }
    }

    /// <summary>Matchmaking paired this player: where the real-time session is and who is in it.</summary>
    public class MatchFoundMessage : GSMessage
    {
        /// <summary>Called on the frame loop for each MatchFoundMessage; forgotten when the engine resets.</summary>
        public static Action<MatchFoundMessage> Listener;

        static MatchFoundMessage() { GS.Touch(); }

        public MatchFoundMessage(GSData data) : base(data) { }

        public string MatchId { get { return data.GetString("matchId"); } }
        public string Host { get { return data.GetString("host"); } }
        public int? Port { get { return data.GetInt("port"); } }
        public string AccessToken { get { return data.GetString("accessToken"); } }

        public GSEnumerable<_Participant> Participants
        {
            get { return new GSEnumerable<_Participant>(data.GetGSDataList("participants"), d => new _Participant(d)); }
        }

        public class _Participant
        {
            readonly GSData data;
            public _Participant(GSData data) { this.data = data; }
            public string Id { get { return data.GetString("id"); } }
            public string DisplayName { get { return data.GetString("displayName"); } }
            public int? PeerId { get { return data.GetInt("peerId"); } }
        }
    }

    /// <summary>Matchmaking gave up.</summary>
    public class MatchNotFoundMessage : GSMessage
    {
        /// <summary>Called on the frame loop for each MatchNotFoundMessage; forgotten when the engine resets.</summary>
        public static Action<MatchNotFoundMessage> Listener;

        static MatchNotFoundMessage() { GS.Touch(); }

        public MatchNotFoundMessage(GSData data) : base(data) { }
    }
}

namespace GameSparks.Platforms
{
    /// <summary>A timer the SDK can be driven by.</summary>
    public interface IGameSparksTimer { }
}

namespace GameSparks.RT
{
    public static class GameSparksRT
    {
        /// <summary>The stand-in relay delivers everything reliably and in order.</summary>
        public enum DeliveryIntent { RELIABLE, UNRELIABLE, UNRELIABLE_SEQUENCED }
    }

    /// <summary>A packet's payload: ints, strings and vectors under small numeric keys.</summary>
    public class RTData : IDisposable
    {
        // long for SetInt, string (maybe null) for SetString, float[2] or float[3] for the vectors.
        readonly SortedDictionary<uint, object> values = new SortedDictionary<uint, object>();

        public static RTData Get() { return new RTData(); }

        public void Dispose() { }

        public RTData SetInt(uint index, int value) { values[index] = (long)value; return this; }
        public RTData SetString(uint index, string value) { values[index] = value; return this; }
        public RTData SetVector2(uint index, Vector2 value) { values[index] = new[] { value.x, value.y }; return this; }
        public RTData SetVector3(uint index, Vector3 value) { values[index] = new[] { value.x, value.y, value.z }; return this; }

        object Value(uint index) { object v; return values.TryGetValue(index, out v) ? v : null; }

        public int? GetInt(uint index) { object v = Value(index); return v is long ? (int)(long)v : (int?)null; }
        public string GetString(uint index) { return Value(index) as string; }

        public Vector2? GetVector2(uint index)
        {
            float[] f = Value(index) as float[];
            return f == null ? (Vector2?)null : new Vector2(f[0], f[1]);
        }

        public Vector3? GetVector3(uint index)
        {
            float[] f = Value(index) as float[];
            return f == null ? (Vector3?)null : new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
        }

        public override string ToString() { return ToJson().ToJsonString(); }

        internal JsonObject ToJson()
        {
            JsonObject o = new JsonObject();
            foreach (KeyValuePair<uint, object> kv in values)
            {
                string key = kv.Key.ToString(CultureInfo.InvariantCulture);
                float[] f = kv.Value as float[];
                if (kv.Value is long) o[key] = new JsonObject { ["i"] = (long)kv.Value };
                else if (f != null)
                {
                    JsonArray a = new JsonArray();
                    foreach (float x in f) a.Add(x);
                    o[key] = new JsonObject { ["v"] = a };
                }
                else o[key] = new JsonObject { ["s"] = (string)kv.Value };
            }
            return o;
        }

        /// <summary>Reads what ToJson wrote; null for JSON null or anything that is not an object.</summary>
        internal static RTData FromJson(JsonNode node)
        {
            JsonObject o = node as JsonObject;
            if (o == null) return null;
            RTData data = new RTData();
            foreach (KeyValuePair<string, JsonNode> kv in o)
            {
                uint key;
                JsonObject v = kv.Value as JsonObject;
                if (v == null || !uint.TryParse(kv.Key, NumberStyles.None, CultureInfo.InvariantCulture, out key)) continue;
                JsonNode n;
                if (v.TryGetPropertyValue("i", out n) && GSData.Num(n).HasValue) data.values[key] = (long)GSData.Num(n).Value;
                else if (v.TryGetPropertyValue("s", out n)) data.values[key] = new GSData(v).GetString("s");
                else if (v.TryGetPropertyValue("v", out n) && n is JsonArray)
                {
                    JsonArray a = (JsonArray)n;
                    if (a.Count < 2) continue;
                    float[] f = new float[a.Count > 2 ? 3 : 2];
                    for (int i = 0; i < f.Length; i++) f[i] = (float)(GSData.Num(a[i]) ?? 0);
                    data.values[key] = f;
                }
            }
            return data;
        }
    }

    /// <summary>A packet another peer sent: its op code, the sender's peer id and the data (null if none was sent).</summary>
    public class RTPacket
    {
        public RTPacket(int opCode, int sender, RTData data) { OpCode = opCode; Sender = sender; Data = data; }

        public int OpCode { get; private set; }
        public int Sender { get; private set; }
        public RTData Data { get; private set; }
    }

    /// <summary>
    /// A real-time session through the stand-in server's relay. Connect, sends and disconnects go out one after
    /// another in the order they were made; events come from a long poll while connected. Nothing is delivered
    /// after Disconnect, after the component is destroyed or after the engine is reset.
    /// </summary>
    public class GameSparksRTUnity : MonoBehaviour
    {
        sealed class Session { public string token; public int gen; public CancellationTokenSource cts; }

        string accessToken;
        Action<int> onPlayerConnect, onPlayerDisconnect;
        Action<bool> onReady;
        Action<RTPacket> onPacket;
        Session session;                        // from Connect until Disconnect or a failed connect
        Task queue = Task.CompletedTask;        // connect, sends and disconnects, in order
        readonly object gate = new object();

        /// <summary>This player's peer id once connected.</summary>
        public int? PeerId { get; private set; }

        public void Configure(FindMatchResponse response, Action<int> onPlayerConnect, Action<int> onPlayerDisconnect,
            Action<bool> onReady, Action<RTPacket> onPacket)
        {
            if (session != null) Disconnect();
            accessToken = response == null ? null : response.AccessToken;
            this.onPlayerConnect = onPlayerConnect;
            this.onPlayerDisconnect = onPlayerDisconnect;
            this.onReady = onReady;
            this.onPacket = onPacket;
        }

        /// <summary>Connects with the configured access token; onReady(true) or onReady(false) follows on the frame loop.</summary>
        public void Connect()
        {
            if (session != null) return;
            Session s = new Session { token = accessToken, gen = GS.Generation, cts = CancellationTokenSource.CreateLinkedTokenSource(GS.Life) };
            session = s;
            Enqueue(async () =>
            {
                JsonObject answer = string.IsNullOrEmpty(s.token) ? GS.Error("no access token")
                    : await GS.Call("/rt/connect", new JsonObject { ["accessToken"] = s.token }, GS.RequestTimeout, s.cts.Token);
                bool ok = !GS.Failed(answer);
                int? peer = ok ? new GSData(answer).GetInt("peerId") : null;
                Deliver(s, () =>
                {
                    if (ok) PeerId = peer;
                    else session = null;
                    if (onReady != null) onReady(ok);
                });
                if (ok && !s.cts.IsCancellationRequested) _ = Task.Run(() => Poll(s));
            });
        }

        public void Disconnect()
        {
            Session s = session;
            if (s == null) return;
            session = null;
            PeerId = null;
            s.cts.Cancel();
            CancellationToken life = GS.Life;
            Enqueue(() => GS.Call("/rt/disconnect", new JsonObject { ["accessToken"] = s.token }, GS.RequestTimeout, life));
        }

        /// <summary>Relays data (null allowed) to the other peer; dropped when not connected. Intent and targets are not used.</summary>
        public void SendData(uint opCode, GameSparksRT.DeliveryIntent intent, RTData data, params int[] targetPlayers)
        {
            Session s = session;
            if (s == null) return;
            JsonObject body = new JsonObject
            {
                ["accessToken"] = s.token,
                ["opCode"] = (long)opCode,
                ["data"] = data == null ? null : data.ToJson(),
            };
            CancellationToken life = GS.Life;
            Enqueue(() => GS.Call("/rt/send", body, GS.RequestTimeout, life));
        }

        void OnDestroy() { Disconnect(); }

        void Enqueue(Func<Task> job)
        {
            lock (gate)
            {
                queue = queue.ContinueWith(_ => job(), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>Runs on the frame loop if this session is still the current one and the component lives.</summary>
        void Deliver(Session s, Action action)
        {
            GS.Post(s.gen, () => { if (session == s && !destroyed) action(); });
        }

        async Task Poll(Session s)
        {
            CancellationToken ct = s.cts.Token;
            while (!ct.IsCancellationRequested)
            {
                JsonObject answer = await GS.Call("/rt/poll?accessToken=" + Uri.EscapeDataString(s.token), null, GS.PollTimeout, ct);
                if (ct.IsCancellationRequested) return;
                JsonArray events = GS.Failed(answer) ? null : answer["events"] as JsonArray;
                if (events == null)
                {
                    if (!await GS.Pause(ct)) return;
                    continue;
                }
                foreach (JsonNode n in events)
                {
                    JsonObject o = n as JsonObject;
                    if (o == null) continue;
                    GSData e = new GSData(o);
                    int peer = e.GetInt("peerId") ?? 0;
                    switch (e.GetString("type"))
                    {
                        case "packet":
                            RTPacket packet = new RTPacket(e.GetInt("opCode") ?? 0, e.GetInt("sender") ?? 0, RTData.FromJson(o["data"]));
                            Deliver(s, () => { if (onPacket != null) onPacket(packet); });
                            break;
                        case "connect":
                            Deliver(s, () => { if (onPlayerConnect != null) onPlayerConnect(peer); });
                            break;
                        case "disconnect":
                            Deliver(s, () => { if (onPlayerDisconnect != null) onPlayerDisconnect(peer); });
                            break;
                    }
                }
            }
        }
    }
}
