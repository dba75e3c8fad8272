// The stand-in for the game's web server and GameSparks' backend: the routes of one loopback server.
using System.Security;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServer;

public static class ServerHost
{
    /// <summary>Builds and starts the server on http://127.0.0.1:{port}; dispose the app to stop it.</summary>
    public static WebApplication Start(int port, string appVersion = null, string country = null, double? matchSeconds = null)
    {
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
        {
            Args = ["--hostBuilder:reloadConfigOnChange=false"],
            ContentRootPath = AppContext.BaseDirectory,
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        builder.Services.AddSingleton(_ => new Store(appVersion ?? "1.0", country ?? "India", matchSeconds ?? 20));
        var app = builder.Build();
        var store = app.Services.GetRequiredService<Store>();
        Map(app, store);
        app.StartAsync().GetAwaiter().GetResult();
        store.Port = new Uri(app.Urls.First()).Port;
        store.StartTimer();
        return app;
    }

    static readonly byte[] Picture = Png.Blank(64, 64), Avatar = Png.Blank(128, 128);

    static IResult Json(JsonNode node) => Results.Content(node.ToJsonString(), "application/json");
    static IResult Error(string message) => Json(new JsonObject { ["error"] = message });
    static string Host(HttpRequest r) => $"{r.Scheme}://{r.Host}";

    static async Task<Dictionary<string, string>> Form(HttpRequest r)
    {
        var fields = r.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
        if (r.HasFormContentType)
            foreach (var f in await r.ReadFormAsync()) fields[f.Key] = f.Value.ToString();
        return fields;
    }

    static async Task<JsonObject> Body(HttpRequest r)
    {
        try { return await JsonNode.ParseAsync(r.Body) as JsonObject ?? []; }
        catch (JsonException) { return []; }
    }

    static IResult SignedIn(Store store, string user) =>
        Json(new JsonObject { ["userId"] = user, ["displayName"] = store.Name(user) });

    static string Str(JsonObject o, string key) => o[key] is JsonValue v ? v.ToString() : null;

    static void Map(WebApplication app, Store store)
    {
        app.MapGet("/", () => "ok");

        app.MapPost("/snakeladder/v1/public/player/{action}", async (string action, HttpRequest r) =>
            Json(store.PlayerApi(action, await Form(r), Host(r))));
        app.MapMethods("/app_data/ludo_game_api_web/api/public/home/version/{n}", ["GET", "POST"], () =>
            Json(new JsonObject { ["response"] = "1", ["version"] = store.Version }));

        app.MapGet("/maps/api/geocode/xml", () =>
        {
            string name = SecurityElement.Escape(store.Country);
            // Here the short name is the first two letters upper-cased ("Germany" gives "GE"),
            // where the real Geocoding API gives the ISO 3166-1 alpha-2 code ("DE"); the query's
            // location is ignored and the same country always comes back.
            string code = SecurityElement.Escape(store.Country.Length >= 2 ? store.Country[..2].ToUpperInvariant() : store.Country);
            return Results.Content("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<GeocodeResponse><status>OK</status><result>" +
                $"<address_component><long_name>{name}</long_name><short_name>{code}</short_name>" +
                "<type>country</type><type>political</type></address_component></result></GeocodeResponse>", "application/xml");
        });

        app.MapGet("/{**path}", (string path) =>
        {
            string p = "/" + (path ?? "").ToLowerInvariant();
            if (!(p.EndsWith(".png") || p.EndsWith(".jpg") || p.EndsWith(".jpeg"))) return Results.NotFound();
            return Results.Bytes(p.StartsWith("/avatars/") ? Avatar : Picture, "image/png");
        });

        app.MapPost("/gs/auth/device", async (HttpRequest r) =>
        {
            var b = await Body(r);
            string device = Str(b, "deviceId");
            if (string.IsNullOrEmpty(device)) return Error("deviceId missing");
            return SignedIn(store, store.SignIn(false, device, Str(b, "displayName")));
        });
        app.MapPost("/gs/auth/facebook", async (HttpRequest r) =>
        {
            var b = await Body(r);
            // Any non-empty token is accepted without being checked with Facebook, unlike
            // GameSparks, whose Facebook sign-in validates the access token.
            string token = Str(b, "accessToken");
            if (string.IsNullOrEmpty(token)) return Error("accessToken missing");
            return SignedIn(store, store.SignIn(true, token, Str(b, "displayName")));
        });
        app.MapPost("/gs/matchmaking", async (HttpRequest r) =>
        {
            var b = await Body(r);
            string user = Str(b, "userId");
            if (string.IsNullOrEmpty(user)) return Error("userId missing");
            string table = b["participantData"] is JsonObject data ? Str(data, "table_id") : null;
            store.Search(user, Str(b, "shortCode") + "\n" + table);
            return Json(new JsonObject());
        });
        // Messages are long-polled here, each call waiting up to two seconds; GameSparks pushes
        // them to the client over a WebSocket.
        app.MapGet("/gs/messages", async (string userId, HttpContext c) =>
            Json(new JsonObject { ["messages"] = await store.Inbox(userId ?? "").Take(TimeSpan.FromSeconds(2), c.RequestAborted) }));
        app.MapPost("/gs/friends", async (HttpRequest r) =>
            Json(new JsonObject { ["friends"] = store.Friends(Str(await Body(r), "userId")) }));

        // The real-time relay runs over HTTP calls and polls here, where GameSparks real-time
        // clients open a socket to the host and port given in MatchFoundMessage.
        app.MapPost("/rt/connect", async (HttpRequest r) =>
        {
            var (match, peer) = store.Session(Str(await Body(r), "accessToken"));
            if (peer == null) return Error("unknown accessToken");
            store.Connect(match, peer);
            return Json(new JsonObject { ["peerId"] = peer.PeerId });
        });
        app.MapPost("/rt/send", async (HttpRequest r) =>
        {
            var b = await Body(r);
            var (match, peer) = store.Session(Str(b, "accessToken"));
            if (peer == null) return Error("unknown accessToken");
            if (!int.TryParse(Str(b, "opCode"), out int opCode)) return Error("opCode missing");
            store.Send(match, peer, opCode, b["data"]);
            return Json(new JsonObject());
        });
        app.MapGet("/rt/poll", async (string accessToken, HttpContext c) =>
        {
            var (match, peer) = store.Session(accessToken);
            if (peer == null) return Error("unknown accessToken");
            store.Heartbeat(match, peer);
            var events = await peer.Events.Take(TimeSpan.FromSeconds(1), c.RequestAborted);
            store.Heartbeat(match, peer);
            return Json(new JsonObject { ["events"] = events });
        });
        app.MapPost("/rt/disconnect", async (HttpRequest r) =>
        {
            var (match, peer) = store.Session(Str(await Body(r), "accessToken"));
            if (peer == null) return Error("unknown accessToken");
            store.Disconnect(match, peer);
            return Json(new JsonObject());
        });
    }
}
