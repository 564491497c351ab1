/*
 * Runs a tournament HTTP server in the test process on a free loopback port and points the game at
 * it through the GAME_WEB_HOST environment variable, which Dispose clears before stopping the
 * server. SignIn and Join call the game's own tournament component, then run half a second of
 * engine time so its requests finish. Call, Rival and Score reach the same server directly to add
 * other players and read the leaderboard.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using SelroZa;
using UnityEngine;

/// <summary>The tournament server stand-in, in-process on a free loopback port, with the game pointed at it.</summary>
public sealed class TournamentFixture : IDisposable
{
    /// <summary>
    /// One open tournament, started 60 seconds back and ending 604800 seconds, a week, ahead. As
    /// the tests read them, spot 1 gets the first star prize and spot 4 the physical prize.
    /// </summary>
    public const string OpenTournament = @"[{""tournamentId"":""t1"",""title"":""Weekly Climb"",""description"":""Climb high"",""startSeconds"":-60,""endSeconds"":604800,
        ""prizes"":[{""prizeTitle"":""Golden star"",""description"":""5000 stars"",""prizeInfoType"":""VENDOR"",""prizeInfo"":""GOLDEN_STAR_5000""},
                    {""prizeTitle"":""Silver star"",""description"":""3000 stars"",""prizeInfoType"":""VENDOR"",""prizeInfo"":""SILVER_STAR_3000""},
                    {""prizeTitle"":""Bronze star"",""description"":""1500 stars"",""prizeInfoType"":""VENDOR"",""prizeInfo"":""BRONZE_STAR_1500""},
                    {""prizeTitle"":""Gift card"",""description"":""By mail"",""prizeInfoType"":""AMAZON_PHYSICAL"",""prizeInfo"":""https://example.com/gift""}]}]";

    /// <summary>
    /// One client is shared by every fixture and call.
    /// </summary>
    static readonly HttpClient client = new HttpClient();
    public readonly TournamentServer server;
    readonly string host;

    public TournamentFixture(string tournaments = OpenTournament)
    {
        // Port 0 lets the system pick a free port; the probe is stopped so the server can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        host = "http://127.0.0.1:" + port;
        server = new TournamentServer(port, tournaments);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_WEB_HOST", host);
    }

    public void Dispose()
    {
        // Cleared first so that later tests without a fixture do not send requests to this host.
        Environment.SetEnvironmentVariable("GAME_WEB_HOST", null);
        server.Dispose();
    }

    /// <summary>Registers the launched game's player and signs in, as the code does when it is online.</summary>
    public static AmazonToutnamentsStandard SignIn(GameManager game)
    {
        game._amazonTournament.PlayerRegister();
        EngineHost.Run(0.5f);
        return game._amazonTournament;
    }

    public static AmazonToutnamentsStandard Join(GameManager game)
    {
        var tournament = SignIn(game);
        tournament.PlayerJoinTournament();
        EngineHost.Run(0.5f);
        return tournament;
    }

    public JsonElement Call(HttpMethod method, string path, string body = null, string session = null, string key = null)
    {
        var request = new HttpRequestMessage(method, host + "/v1/" + path);
        if (body != null) request.Content = new StringContent(body, Encoding.UTF8, "application/json");
        // Every request carries an API key, "test" unless one is given; the session header is
        // added only when a session is passed.
        request.Headers.Add("x-api-key", key ?? "test");
        if (session != null) request.Headers.Add("session-Id", session);
        string text = client.Send(request).Content.ReadAsStringAsync().Result;
        // An empty body gives a default JsonElement instead of a parse error.
        return text == "" ? default : JsonDocument.Parse(text).RootElement;
    }

    /// <summary>Another player who enters the first tournament and scores.</summary>
    public void Rival(string name, int score)
    {
        // A rival takes the same steps as a player: register for a token, trade it for a session
        // and key, set a name, enter t1 for a match and put the score on that match.
        string token = Call(HttpMethod.Post, "players/register", "{}").GetProperty("playerToken").GetString();
        var auth = Call(HttpMethod.Post, "players/auth", "{\"playerToken\":\"" + token + "\"}");
        string session = auth.GetProperty("sessionId").GetString(), key = auth.GetProperty("sessionApiKey").GetString();
        Call(HttpMethod.Put, "players/", "{\"playerName\":\"" + name + "\"}", session, key);
        string match = Call(HttpMethod.Post, "tournaments/t1/enter", "{}", session, key).GetProperty("matchId").GetString();
        Call(HttpMethod.Put, "matches/" + match + "/score", "{\"score\":" + score + "}", session, key);
    }

    /// <summary>The player's best score on the server, read from the leaderboard.</summary>
    public int Score(AmazonToutnamentsStandard tournament) =>
        Call(HttpMethod.Get, "matches/" + PlayerPrefs.GetString("matchId") + "/leaderboard", null, tournament.sessionId, tournament.sessionApiKey)
            .GetProperty("leaderboard").EnumerateArray().First(r => r.GetProperty("isCurrentPlayer").GetBoolean()).GetProperty("score").GetInt32();
}
