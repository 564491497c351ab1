/*
 * Checks the tournament flow against a TournamentFixture server: registration and sign-in, open
 * and ended tournament lists, joining, score uploads, leaderboard pages, and ending a tournament,
 * then claiming and fulfilling its prize. Each test creates the fixture with using before
 * launching, and runs engine time after each call so the game handles the responses. The
 * playerToken and matchId kept in PlayerPrefs are checked across a quit and a relaunch on the same
 * prefs file.
 */
using System;
using System.Linq;
using SelroZa;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TournamentTests
{
    [Fact]
    public void RegisteringSignsInLoadsTheTournamentAndSendsAGeneratedName()
    {
        using var fixture = new TournamentFixture();
        string prefs = Launch.NewPrefs();
        var game = Launch.Game(prefs);
        // Launching alone does not register: half a second on, no token is saved.
        EngineHost.Run(0.5f);
        Assert.Equal("", PlayerPrefs.GetString("playerToken"));

        // Signing in saves a token, opens a session, sends a generated name and fills in the open
        // tournament's title and description.
        var tournament = TournamentFixture.SignIn(game);
        Assert.NotEqual("", PlayerPrefs.GetString("playerToken"));
        Assert.False(string.IsNullOrEmpty(tournament.sessionId));
        Assert.StartsWith("HelixPlayer", game._statsManager.playerName);
        Assert.True(Launch.Logged("player name done {\"playerName\":\"" + game._statsManager.playerName + "\"}"));
        Assert.Equal("Weekly Climb", tournament.tournamtentTitleText.text);
        Assert.Equal("Climb high", tournament.tournamtentDescriptionText.text);
        Assert.True(Launch.Shows("tournamentButton"));

        // Two seconds later the countdown reads a little under a week, between 604790 and 604799
        // seconds.
        EngineHost.Run(2f);
        var left = TimeSpan.Parse(tournament.countDownTimer.countDownText.text);
        Assert.InRange(left.TotalSeconds, 604800 - 10, 604800 - 1);

        string token = PlayerPrefs.GetString("playerToken");
        Application.Quit();
        // The relaunch authenticates with the saved token instead of registering again, so the
        // token is unchanged.
        game = Launch.Game(prefs);
        game._amazonTournament.PlayerAuth();
        EngineHost.Run(0.5f);
        Assert.Equal(token, PlayerPrefs.GetString("playerToken"));
        Assert.Equal("Weekly Climb", game._amazonTournament.tournamtentTitleText.text);
    }

    [Fact]
    public void WithNoOpenTournamentTheNoTournamentsButtonShowsAndEndedOnesAreChecked()
    {
        // Moving the start 600 seconds ahead leaves nothing open, so the game shows the
        // no-tournaments button and checks for ended tournaments, finding none.
        using var fixture = new TournamentFixture(TournamentFixture.OpenTournament.Replace("\"startSeconds\":-60", "\"startSeconds\":600"));
        var game = Launch.Game();
        TournamentFixture.SignIn(game);
        Assert.True(Launch.Shows("tournamentButtonNoTournaments"));
        Assert.False(Launch.Shows("tournamentButton"));
        Assert.True(Launch.Logged("#calling GetEndedTournaments there are no tournaments"));
    }

    [Fact]
    public void FailedRequestChangesNothing()
    {
        var game = Launch.Game();
        // No tournament server answers here, so sign-in must leave the token, session and title
        // unset; the variable is cleared straight after.
        Environment.SetEnvironmentVariable("GAME_WEB_HOST", "http://127.0.0.1:9");
        var tournament = TournamentFixture.SignIn(game);
        Environment.SetEnvironmentVariable("GAME_WEB_HOST", null);
        Assert.Equal("", PlayerPrefs.GetString("playerToken"));
        Assert.Null(tournament.sessionId);
        Assert.Equal("", tournament.tournamtentTitleText.text);
    }

    [Fact]
    public void JoiningEntersTheMatchAndAnEnteredTournamentIsFoundAgain()
    {
        using var fixture = new TournamentFixture();
        string prefs = Launch.NewPrefs();
        var game = Launch.Game(prefs);
        // Joining enters t1, saves a match id and marks the tournament active.
        var tournament = TournamentFixture.Join(game);
        string matchId = PlayerPrefs.GetString("matchId");
        Assert.StartsWith("match-", matchId);
        Assert.True(Launch.Shows("tournamentButtonEntered"));
        Assert.False(Launch.Shows("tournamentButton"));
        Assert.True(game.tournamentActive);

        Application.Quit();
        // After a relaunch, auth finds the entered tournament and its match again.
        game = Launch.Game(prefs);
        game._amazonTournament.PlayerAuth();
        EngineHost.Run(0.5f);
        Assert.Equal(matchId, game._amazonTournament.matchId);
        Assert.True(Launch.Shows("tournamentButtonEntered"));
        Assert.False(Launch.Shows("tournamentButton"));
    }

    [Fact]
    public void ScoresGoOutOnCalls_1_4_7_12_AndTheCycleRestartsAfter14()
    {
        using var fixture = new TournamentFixture();
        var game = Launch.Game();
        var tournament = TournamentFixture.Join(game);
        game.StartGame();
        var scores = new int[16];
        // The server's best score is read after each completion. It changes only on calls 1, 4, 7,
        // 12 and 15, each time to the call's count, so call 15 starts a new 14-call cycle the way
        // call 1 did.
        for (int call = 1; call <= 15; call++)
        {
            game.CompleteLevel();
            EngineHost.Run(0.3f);
            scores[call] = fixture.Score(tournament);
        }
        Assert.Equal(new[] { 1, 1, 1, 4, 4, 4, 7, 7, 7, 7, 7, 12, 12, 12, 15 }, scores.Skip(1));
        Assert.Equal(15, PlayerPrefs.GetInt("tournamentScoreCount"));
    }

    [Fact]
    public void LeaderboardDrawsTheFirst25RowsAndThePlayersOwnRowFromALaterPage()
    {
        using var fixture = new TournamentFixture();
        // Sixty rivals score 10 to 69, so the player, with no completed level, ranks 61st, beyond
        // the first page of 25.
        for (int i = 0; i < 60; i++) fixture.Rival("rival" + i, 10 + i);
        var game = Launch.Game();
        var tournament = TournamentFixture.Join(game);
        tournament.ShowLeaderBoardPanel();
        // Opening the leaderboard turns jumping off.
        Assert.False(game.allowJump);
        EngineHost.Run(0.5f);
        var rows = tournament.leaderboardParent.Cast<Transform>().Select(t => t.GetComponent<SetupLeaderBoardElement>()).ToList();
        // The 25 first-page rows plus the player's own row, taken from a later page, make 26.
        Assert.Equal(26, rows.Count);
        Assert.Equal("1", rows[0].ranknumber.text);
        Assert.Equal("rival59", rows[0].playername.text);
        Assert.Equal("69", rows[0].score.text);
        Assert.True(rows[25].isCurrentPlayer);
        Assert.Equal("61", rows[25].ranknumber.text);
        Assert.Equal(game._statsManager.playerName, rows[25].playername.text);
        Assert.True(Launch.Shows("tournamentEnteredleaderboardPanel"));
    }

    [Fact]
    public void UnknownMatchDrawsNoLeaderboard()
    {
        using var fixture = new TournamentFixture();
        var game = Launch.Game();
        var tournament = TournamentFixture.SignIn(game);
        // A match id the server does not know yields no rows and shows the no-rank notice.
        tournament.matchId = "match-404";
        tournament.ShowLeaderBoardPanel();
        EngineHost.Run(0.5f);
        Assert.Equal(0, tournament.leaderboardParent.childCount);
        Assert.True(Launch.Shows("leaderboardNoRank"));
    }

    static AmazonStupEndedPanel EndAndShowPrize(TournamentFixture fixture, GameManager game)
    {
        // The server ends t1, CheckTournaments then finds it and shows the ended button, and the
        // panel is opened.
        fixture.server.EndTournament("t1");
        game._amazonTournament.CheckTournaments();
        EngineHost.Run(0.5f);
        Assert.True(Launch.Shows("tournamentButtonEnded"));
        game._amazonTournament.ShowEndedPanel();
        return game._amazonTournament.tournamentEndedPanel.GetComponent<AmazonStupEndedPanel>();
    }

    [Fact]
    public void EndedTournamentShowsRankAndRewardAndTheClaimedStarsAreCredited()
    {
        using var fixture = new TournamentFixture();
        var game = Launch.Game();
        TournamentFixture.Join(game);
        // One completion puts the player, the only entrant, at spot 1 with the first prize.
        game.CompleteLevel();
        EngineHost.Run(0.5f);
        var panel = EndAndShowPrize(fixture, game);
        Assert.False(game.tournamentActive);
        Assert.Equal("Golden star", panel.tournamentTitleText.text);
        Assert.Equal("You finished tournement at spot #1", panel.tournamentRankText.text);
        Assert.Equal("5000 stars", panel.tournamentRewardText.text);

        string session = panel.currentSessionID;
        // A claim with an expired session fails and leaves the claim button shown; the real
        // session then claims.
        panel.currentSessionID = "expired";
        panel.ClaimPrize();
        EngineHost.Run(0.2f);
        Assert.True(panel.ClaimButton.activeSelf);
        panel.currentSessionID = session;
        panel.ClaimPrize();
        EngineHost.Run(0.2f);
        Assert.False(panel.ClaimButton.activeSelf);
        // Fulfilling credits the 5000 stars, closes the panel, shows the reward text and clears
        // the saved tournament flag.
        panel.FullFilePrize();
        EngineHost.Run(0.2f);
        Assert.Equal(5000, game.premiumCoins);
        Assert.Equal("Golden star", panel.tournamentRewardTitletext.text);
        Assert.False(Launch.Shows("tournamentEndedPanel") || Launch.Shows("tournamentButtonEnded"));
        Assert.True(Launch.Shows("tournamentRewardPaneltext"));
        Assert.Equal(0, PlayerPrefs.GetInt("tournamentActive"));

        // A second fulfilment credits nothing more.
        panel.FullFilePrize();
        EngineHost.Run(0.2f);
        Assert.Equal(5000, game.premiumCoins);
    }

    [Fact]
    public void PhysicalPrizeOpensItsAddressAndCreditsNoStars()
    {
        using var fixture = new TournamentFixture();
        // Three rivals scoring 100 to 102 push the player to spot 4, the physical prize;
        // fulfilling it opens the prize's URL instead of crediting stars.
        for (int i = 0; i < 3; i++) fixture.Rival("rival" + i, 100 + i);
        var game = Launch.Game();
        TournamentFixture.Join(game);
        var panel = EndAndShowPrize(fixture, game);
        Assert.Equal("You finished tournement at spot #4", panel.tournamentRankText.text);
        panel.ClaimPrize();
        EngineHost.Run(0.2f);
        panel.FullFilePrize();
        EngineHost.Run(0.2f);
        Assert.True(Launch.Logged("Application.OpenURL: https://example.com/gift"));
        Assert.Equal(0, game.premiumCoins);
        Assert.False(Launch.Shows("tournamentEndedPanel"));
    }
}
