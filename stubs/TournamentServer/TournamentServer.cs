// Stand-in for the tournament web service that the game calls under /v1/ (players, sessions,
// tournaments, matches, leaderboards and prizes). It is not that service: it keeps its state in
// memory, loads its tournaments from a JSON file, and computes every answer from what the game
// sent. Its own route POST /stand-in/tournaments/{id}/end ends a tournament now; the game never
// calls it. Start: dotnet run --project stubs/TournamentServer -- PORT FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public sealed class TournamentServer : IDisposable
{
    const int PageSize = 50;

    sealed class Tournament
    {
        public string id, title, description;
        public long start, end;
        public JsonElement[] prizes;
        public bool awarded;
    }

    sealed class Prize
    {
        public string id, status = "UNCLAIMED", owner;
        public JsonElement info;
    }

    sealed class Match
    {
        public string id, tournamentId, player;
        public int score;
        public readonly List<Prize> prizes = new List<Prize>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<Tournament> tournaments = new List<Tournament>();
    readonly List<Match> matches = new List<Match>();
    readonly Dictionary<string, string> playerNames = new Dictionary<string, string>();
    readonly Dictionary<string, (string key, string player, long expires)> sessions = new Dictionary<string, (string, string, long)>();
    readonly object gate = new object();
    int counter;
    volatile bool stopped;

    /// <summary>Tournament start and end are given in seconds from now (startSeconds, endSeconds).</summary>
    public TournamentServer(int port, string tournamentsJson)
    {
        long now = Now();
        foreach (var t in JsonDocument.Parse(tournamentsJson).RootElement.EnumerateArray())
        {
            tournaments.Add(new Tournament
            {
                id = t.GetProperty("tournamentId").GetString(),
                title = t.GetProperty("title").GetString(),
                description = t.GetProperty("description").GetString(),
                start = now + t.GetProperty("startSeconds").GetInt64() * 1000,
                end = now + t.GetProperty("endSeconds").GetInt64() * 1000,
                prizes = t.GetProperty("prizes").EnumerateArray().Select(p => p.Clone()).ToArray(),
            });
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        using var server = new TournamentServer(int.Parse(args[0]), File.ReadAllText(args[1]));
        server.Start();
        Console.WriteLine("tournament server stand-in on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (!stopped)
            {
                try
                {
                    Serve(listener.GetContext());
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
                {
                }
            }
        }) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        stopped = true;
        listener.Close();
    }

    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    string NewId(string kind) => kind + "-" + Interlocked.Increment(ref counter);

    /// <summary>Ends the tournament now: each ranked player gets the prize for their rank.</summary>
    public void EndTournament(string tournamentId)
    {
        lock (gate)
        {
            if (!End(tournamentId)) throw new ArgumentException("no tournament " + tournamentId);
        }
    }

    bool End(string tournamentId)
    {
        var ended = tournaments.FirstOrDefault(t => t.id == tournamentId);
        if (ended == null) return false;
        ended.end = Now();
        AwardEnded();
        return true;
    }

    void AwardEnded()
    {
        foreach (var t in tournaments.Where(t => !t.awarded && t.end <= Now()))
        {
            t.awarded = true;
            var ranked = Ranking(t.id);
            for (int rank = 0; rank < ranked.Count && rank < t.prizes.Length; rank++)
            {
                ranked[rank].prizes.Add(new Prize { id = NewId("prize"), owner = ranked[rank].player, info = t.prizes[rank] });
            }
        }
    }

    List<Match> Ranking(string tournamentId) => matches.Where(m => m.tournamentId == tournamentId).OrderByDescending(m => m.score).ToList();

    void Serve(HttpListenerContext context)
    {
        int status;
        object reply;
        try
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            lock (gate)
            {
                AwardEnded();
                (status, reply) = Route(context.Request, body == "" ? default : JsonDocument.Parse(body).RootElement);
            }
        }
        catch (JsonException)
        {
            (status, reply) = (400, new { message = "body is not JSON" });
        }
        catch (Exception e)
        {
            (status, reply) = (500, new { message = e.Message });
        }
        context.Response.StatusCode = status;
        byte[] bytes = reply == null ? Array.Empty<byte>() : Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    (int, object) Route(HttpListenerRequest request, JsonElement body)
    {
        string method = request.HttpMethod;
        string path = Regex.Replace(request.Url.AbsolutePath, "/+", "/").Trim('/');
        var end = Regex.Match(path, "^stand-in/tournaments/([^/]+)/end$");
        if (method == "POST" && end.Success)
        {
            string id = end.Groups[1].Value;
            return End(id) ? (200, new { tournamentId = id }) : (404, new { message = "tournamentId is invalid" });
        }
        if (!path.StartsWith("v1/") && path != "v1") return (404, new { message = "not found" });
        path = path.Length > 3 ? path.Substring(3) : "";

        if (method == "POST" && path == "players/register")
        {
            if (string.IsNullOrEmpty(request.Headers["x-api-key"])) return (403, new { message = "Missing Authentication Token" });
            string token = Guid.NewGuid().ToString("N");
            playerNames[token] = "";
            return (200, new { playerToken = token, externalPlayerId = NewId("player") });
        }
        if (method == "POST" && path == "players/auth")
        {
            string token = Text(body, "playerToken");
            if (token == null || !playerNames.ContainsKey(token)) return (401, new { message = "playerToken is invalid" });
            string id = Guid.NewGuid().ToString("N"), key = Guid.NewGuid().ToString("N");
            long expires = Now() / 1000 + 3600;
            sessions[id] = (key, token, expires);
            return (200, new { sessionId = id, sessionApiKey = key, sessionExpirationDate = expires });
        }

        string sessionId = request.Headers["session-Id"] ?? "";
        if (!sessions.TryGetValue(sessionId, out var session) || session.key != request.Headers["x-api-key"] || session.expires < Now() / 1000)
        {
            return (403, new { message = "Missing Authentication Token" });
        }
        string player = session.player;
        string[] parts = path.Split('/');
        Match match = parts[0] == "matches" && parts.Length > 1 ? matches.FirstOrDefault(m => m.id == parts[1]) : null;
        Match own = match?.player == player ? match : null;

        if (method == "PUT" && path == "players")
        {
            playerNames[player] = Text(body, "playerName") ?? "";
            return (200, new { playerName = playerNames[player] });
        }
        if (method == "GET" && path == "tournaments")
        {
            var open = tournaments.Where(t => t.start <= Now() && Now() < t.end).Select(t => new
            {
                tournamentId = t.id, t.title, t.description, dateStart = t.start, dateEnd = t.end,
                canEnter = !matches.Any(m => m.tournamentId == t.id && m.player == player),
            }).ToList();
            return (200, open.Count == 0 ? null : new { tournaments = open });
        }
        if (method == "POST" && parts.Length == 3 && parts[0] == "tournaments" && parts[2] == "enter")
        {
            var t = tournaments.FirstOrDefault(x => x.id == parts[1] && x.start <= Now() && Now() < x.end);
            if (t == null) return (404, new { message = "tournamentId is invalid" });
            if (matches.Any(m => m.tournamentId == t.id && m.player == player)) return (409, new { message = "tournament already entered" });
            var created = new Match { id = NewId("match"), tournamentId = t.id, player = player };
            matches.Add(created);
            return (200, new { matchId = created.id });
        }
        if (method == "GET" && path == "matches")
        {
            var mine = matches.Where(m => m.player == player);
            if (request.QueryString["filterBy"] == "unclaimed-prizes")
            {
                mine = mine.Where(m => m.prizes.Any(p => p.status == "UNCLAIMED")).Take(int.TryParse(request.QueryString["limit"], out int limit) ? limit : 15);
                if (!mine.Any()) return (200, null);
            }
            return (200, new { matches = mine.Select(m => new { matchId = m.id, m.tournamentId, m.score }).ToList() });
        }
        if (match == null && parts[0] == "matches" && parts.Length > 1) return (404, new { message = "matchId is invalid" });
        if (method == "POST" && parts.Length == 3 && parts[2] == "enter")
        {
            return own == null ? (403, new { message = "not your match" }) : (200, new { matchId = own.id });
        }
        if (method == "PUT" && parts.Length == 3 && parts[2] == "score")
        {
            if (own == null) return (403, new { message = "not your match" });
            if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty("score", out var score) || !score.TryGetInt32(out int value)) return (400, new { message = "score is missing" });
            own.score = Math.Max(own.score, value);
            return (200, new { matchId = own.id, score = own.score });
        }
        if (method == "GET" && parts.Length == 3 && parts[2] == "leaderboard")
        {
            int page = int.TryParse(request.QueryString["page"], out int p) && p > 1 ? p : 1;
            var ranked = Ranking(match.tournamentId);
            var rows = ranked.Skip((page - 1) * PageSize).Take(PageSize).Select(m => new
            {
                rank = ranked.IndexOf(m) + 1,
                playerName = playerNames.GetValueOrDefault(m.player, ""),
                score = m.score,
                isCurrentPlayer = m.player == player,
            }).ToList();
            string next = page * PageSize < ranked.Count ? "matches/" + match.id + "/leaderboard?page=" + (page + 1) : "";
            return (200, new { leaderboard = rows, next });
        }
        if (method == "GET" && parts.Length == 2)
        {
            if (own == null) return (403, new { message = "not your match" });
            return (200, new { matchId = own.id, own.tournamentId, awardedPrizes = own.prizes.Select(x => Describe(x, false)).ToList() });
        }
        if (method == "POST" && (path == "prizes/claim" || path == "prizes/fulfill"))
        {
            if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty("awardedPrizeIds", out var ids) || ids.ValueKind != JsonValueKind.Array)
            {
                return (400, new { message = "awardedPrizeIds is missing" });
            }
            string from = path == "prizes/claim" ? "UNCLAIMED" : "CLAIMED";
            var wanted = ids.EnumerateArray().Select(i => i.ToString()).ToHashSet();
            var moved = matches.SelectMany(m => m.prizes).Where(x => x.owner == player && x.status == from && wanted.Contains(x.id)).ToList();
            if (moved.Count == 0) return (400, new { message = "no " + from.ToLowerInvariant() + " prize with those ids" });
            moved.ForEach(x => x.status = from == "UNCLAIMED" ? "CLAIMED" : "FULFILLED");
            return (200, new { prizes = moved.Select(x => Describe(x, true)).ToList() });
        }
        return (404, new { message = "not found" });
    }

    static string Text(JsonElement body, string name) =>
        body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

    static Dictionary<string, string> Describe(Prize prize, bool withInfo)
    {
        var described = new Dictionary<string, string>
        {
            ["awardedPrizeId"] = prize.id,
            ["prizeTitle"] = Text(prize.info, "prizeTitle"),
            ["description"] = Text(prize.info, "description"),
            ["prizeInfoType"] = Text(prize.info, "prizeInfoType"),
            ["status"] = prize.status,
        };
        if (withInfo) described["prizeInfo"] = Text(prize.info, "prizeInfo");
        return described;
    }
}
