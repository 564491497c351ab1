/*
 * Drives a launched game through fever mode, level completion, death, screen switches, skill
 * messages, notification panels and quitting. It checks the results in tower pieces, PlayerPrefs,
 * visible objects and log lines. Each test starts from Launch.Game, which resets the engine host
 * on a fresh prefs file, seeds Random and runs the first frame. EngineHost.Frame and
 * EngineHost.Run then advance one frame or a span of seconds, so work the game delays, such as a
 * save, a rebuild or a message timeout, happens only after them.
 */
using System.Linq;
using SelroZa;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    [Fact]
    public void FeverPreparesAtMaxLessOneThenBuildsTheStarLevel()
    {
        var game = Launch.Game();
        var setup = game._setupGameManager;
        // Nine calls leave the meter one short of its default maximum of ten: the player's ready
        // effect is on, but fire mode has not started.
        for (int i = 0; i < 9; i++) setup.SetupFeverPowerUpSlider();
        Assert.True(setup.createdPlayer.GetComponent<PrepareForFeaverMode>().feverReadyEffect.activeSelf);
        Assert.False(setup.fireMode);

        // The tenth call fills the meter; the frame after it lets the fever tower replace the
        // level before Launch.Tower reads it.
        setup.SetupFeverPowerUpSlider();
        EngineHost.Frame();
        string[] tower = Launch.Tower(game);
        Assert.Equal("feverModeStartObject", tower.First());
        // On a fresh game the fever tower has ten star pieces between its start and end objects;
        // the next test shows the count stops at 60.
        Assert.Equal(10, tower.Count(p => p == "level_feverModeStars"));
        Assert.Equal("feverModeEndObject", tower.Last());
        Assert.Equal(0f, setup.feeverPowerSlider.value);
        Assert.True(setup.feverBall.activeSelf && !setup.normalBall.activeSelf);
        Assert.Equal(10f, setup.createdPlayer.GetComponent<Jump>().jumpValue);
        Assert.Same(setup._skyboxSetup.feverSkybox, RenderSettings.skybox);
        Assert.True(Launch.Shows("feverModeGameCanvas"));
        // Starting fever raises the saved meter maximum by one, here from 10 to 11; the next test
        // shows it holds at 25.
        Assert.Equal(11f, PlayerPrefs.GetFloat("sliderFeverPowerMax"));
    }

    [Fact]
    public void FeverStarsStopAtSixtyAndTheMeterMaxAtTwentyFive()
    {
        var game = Launch.Game();
        var setup = game._setupGameManager;
        // A high level and a maximum already at 25 push both values to their caps, and 25 calls
        // fill that meter exactly.
        game.playerLevel = 70;
        setup.sliderFeverPowerMax = 25;
        for (int i = 0; i < 25; i++) setup.SetupFeverPowerUpSlider();
        EngineHost.Frame();
        Assert.Equal(60, Launch.Tower(game).Count(p => p == "level_feverModeStars"));
        Assert.Equal(25f, PlayerPrefs.GetFloat("sliderFeverPowerMax"));
    }

    [Fact]
    public void CompletingALevelSavesItAndBuildsTheNextAfterAFifthOfASecond()
    {
        var game = Launch.Game();
        game.StartGame();
        // Completion takes effect in memory at once: level 0 becomes 1, jumping is off, and the
        // sound, progression event and score report all happen, but the save waits.
        game.CompleteLevel();
        Assert.Equal(1, game.playerLevel);
        Assert.False(game.allowJump);
        Assert.True(Launch.Logged("AudioSource winSound: Play"));
        Assert.True(Launch.Logged("GameAnalytics: progression Complete game 1"));
        Assert.True(Launch.Logged("Social.ReportScore 1 to levels"));
        Assert.Equal(0, PlayerPrefs.GetInt("playerLevel"));

        // After a quarter second, past the 0.2 second delay, the level is saved and the next one
        // is built: level 1 gives 1 + 10 = 11 piece codes.
        EngineHost.Run(0.25f);
        Assert.Equal(1, PlayerPrefs.GetInt("playerLevel"));
        Assert.Equal(11, Launch.Codes(game).Length);
        Assert.Equal("1", game._setupGameManager.currentLevel.text);
        Assert.Equal(0, PlayerPrefs.GetInt("tournamentScoreCount"));
    }

    [Fact]
    public void CompletingATournamentLevelCountsItsScore()
    {
        var game = Launch.Game();
        game.ActivateTournament();
        // With a tournament active, each completion adds one to the saved count, so two
        // completions give 2.
        game.CompleteLevel();
        game.CompleteLevel();
        Assert.Equal(2, PlayerPrefs.GetInt("tournamentScoreCount"));
    }

    [Fact]
    public void DyingBuildsANewLevelWithJumpingOff()
    {
        var game = Launch.Game();
        game.StartGame();
        int[] before = Launch.Codes(game);
        // Death logs a failed level and builds a new layout; Random has moved on since launch, so
        // the codes differ from those before.
        game.RebootLevelAfterDeath();
        EngineHost.Frame();
        Assert.False(game.allowJump);
        Assert.False(Launch.Shows("clickButton"));
        Assert.True(Launch.Logged("GameAnalytics: progression Fail game"));
        Assert.NotEqual(before, Launch.Codes(game));
    }

    [Fact]
    public void StartPauseResumeAndMainScreenSwitchTheScreens()
    {
        var game = Launch.Game();
        game.StartGame();
        Assert.False(Launch.Shows("mainScreen"));
        Assert.True(Launch.Shows("clickButton") && Launch.Shows("pauseButton"));
        Assert.True(game.allowJump && game.gameStarted);
        Assert.False(Launch.Shows("noAdsButtonAndroid"));

        // PauseGame toggles: the first call freezes time and shows the main screen and no-ads
        // button, and the second restores time and jumping.
        game.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.isPaused && Launch.Shows("mainScreen") && Launch.Shows("noAdsButtonAndroid"));
        Assert.False(game.allowJump || Launch.Shows("clickButton"));

        game.PauseGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.isPaused || Launch.Shows("mainScreen"));
        Assert.True(game.allowJump && Launch.Shows("noAdsButtonAndroid"));

        // StopGame and ResumeGame switch the jumping and started flags off and back on.
        game.StopGame();
        Assert.False(game.allowJump || game.gameStarted);
        game.ResumeGame();
        Assert.True(game.allowJump && game.gameStarted);

        game.MainScreen();
        Assert.True(Launch.Shows("mainScreen") && Launch.Shows("tournamentButtonPanel"));
        Assert.False(Launch.Shows("shopScreen") || Launch.Shows("clickButton") || game.allowJump);

        game.EntereingKosTriger();
        Assert.True(Launch.Logged("Animator endlevelAnimation: endfocus"));
    }

    [Theory]
    [InlineData(1, 3, "Pointer!")]
    [InlineData(2, 12, "speedy")]
    [InlineData(3, 5, "jumpyyy")]
    public void SkillCallsInTimeShowTheirMessageFor27Seconds(int skill, int calls, string message)
    {
        var game = Launch.Game();
        var scoring = game._gamePlayScoring;
        // Skill 1 needs 3 calls close together to show its message, skill 2 needs 12 and skill 3
        // needs 5.
        for (int i = 0; i < calls; i++)
        {
            typeof(GamePlayScoringSystem).GetMethod("IncreaseSkill" + skill).Invoke(scoring, null);
        }
        EngineHost.Frame();
        Assert.True(Launch.Shows("scoringCanvasObject"));
        Assert.Equal(message, scoring.scoreMessagetext.text);
        // The message is still shown 2.6 seconds on and is gone by 2.8, so it lasts about 2.7
        // seconds.
        EngineHost.Run(2.6f);
        Assert.True(Launch.Shows("scoringCanvasObject"));
        EngineHost.Run(0.2f);
        Assert.False(Launch.Shows("scoringCanvasObject"));
    }

    [Fact]
    public void TooFewSkillCallsInTimeShowNothing()
    {
        var game = Launch.Game();
        var scoring = game._gamePlayScoring;
        scoring.IncreaseSkill1();
        scoring.IncreaseSkill1();
        // Because 1.1 seconds pass, the first two skill 1 calls no longer count towards the third;
        // four skill 3 calls are one short of five.
        EngineHost.Run(1.1f);
        scoring.IncreaseSkill1();
        for (int i = 0; i < 4; i++) scoring.IncreaseSkill3();
        EngineHost.Frame();
        Assert.False(Launch.Shows("scoringCanvasObject"));
    }

    [Fact]
    public void NotificationPanelAndPopUp()
    {
        var game = Launch.Game();
        game._firebasenotificationsManager.enabled = false;
        game.NotificationPanel();
        Assert.False(game.tournamentCanvas.enabled);
        Assert.True(Launch.Shows("notificationsPanel"));
        game.ShowNotificationPopUp();
        Assert.True(game._firebasenotificationsManager.enabled);
    }

    [Fact]
    public void EscapeQuitsAndTheNextLaunchLoadsTheLevelReached()
    {
        string prefs = Launch.NewPrefs();
        var game = Launch.Game(prefs);
        // The level is raised in memory, and Escape then quits at once.
        game.CompleteLevel();
        EngineHost.PressKey(KeyCode.Escape);
        Assert.True(EngineHost.quit);

        // Relaunching on the same prefs file loads level 1 and builds its 11 pieces, so the level
        // reached survives the quit.
        game = Launch.Game(prefs);
        Assert.Equal(1, game.playerLevel);
        Assert.Equal(11, Launch.Codes(game).Length);
    }
}
