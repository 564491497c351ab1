/*
 * Builds levels at chosen player levels and seeds, then checks the layout rules: piece heights and
 * turns, which codes each range of levels may use, where some pieces may not go, piece counts and
 * restarts. Build sets playerLevel, reseeds Random and calls SetupGameNow. It then runs a frame
 * before reading the codes, so a level and seed give the same layout.
 */
using System;
using System.Linq;
using SelroZa;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static int[] Build(GameManager game, int level, int seed)
    {
        game.playerLevel = level;
        UnityEngine.Random.InitState(seed);
        game._setupGameManager.SetupGameNow();
        EngineHost.Frame();
        return Launch.Codes(game);
    }

    [Fact]
    public void LevelIsBuiltFromTheSavedBallAndLevel()
    {
        string prefs = Launch.NewPrefs();
        // Prefs written before the launch are what the game reads on start: ball 2 and level 7.
        EngineHost.Reset(prefs);
        PlayerPrefs.SetInt("gameBalls", 2);
        PlayerPrefs.SetInt("playerLevel", 7);
        PlayerPrefs.SetInt("sessionNumber", 1);
        PlayerPrefs.Save();
        var game = Launch.Game(prefs);
        var setup = game._setupGameManager;
        Assert.Equal("ball2(Clone)", setup.createdPlayer.name);
        // Ball 2 jumps at 8, and level 7 gives 7 + 10 = 17 piece codes.
        Assert.Equal(8f, setup.createdPlayer.GetComponent<Jump>().jumpValue);
        Assert.Equal(17, Launch.Codes(game).Length);
        Assert.Equal("7", setup.currentLevel.text);

        var pieces = setup.parentRotateParentTransform.Cast<Transform>().ToList();
        Assert.Equal("gameStartObject(Clone)", pieces[0].name);
        Assert.Equal(3.4f, pieces[1].position.y, 3);
        // The second piece is turned 20 degrees further than the first.
        Assert.Equal(-10f, pieces[1].rotation.eulerAngles.y);
        Assert.Equal(-30f, pieces[2].rotation.eulerAngles.y);
        // The swoop object sits 0.3 above the last piece, or 5.3 above it if that piece is a jump
        // pad.
        float lastStep = pieces[^2].name.StartsWith("level_ground_jumpad") ? 5.3f : 0.3f;
        Assert.Equal("gameSwoopObject(Clone)", pieces[^1].name);
        Assert.Equal(pieces[^2].position.y + lastStep, pieces[^1].position.y, 3);
    }

    [Fact]
    public void HeightsRiseAStepAPieceAndMoreAfterAJumpPad()
    {
        var game = Launch.Game();
        bool sawPad = false;
        for (int seed = 0; seed < 10; seed++)
        {
            Build(game, 30, seed);
            var pieces = game._setupGameManager.parentRotateParentTransform.Cast<Transform>().Where(t => t.name.StartsWith("level_")).ToList();
            for (int i = 1; i < pieces.Count; i++)
            {
                float rise = pieces[i].position.y - pieces[i - 1].position.y;
                bool pad = pieces[i - 1].name.StartsWith("level_ground_jumpad");
                sawPad |= pad;
                // Across ten seeds at level 30, consecutive pieces share a height, as in a
                // three-platform group, or rise by one 0.3 step, or by 5.3 after a jump pad.
                Assert.True(Math.Abs(rise) < 0.01f || Math.Abs(rise - (pad ? 5.3f : 0.3f)) < 0.01f, "rise " + rise);
            }
        }
        Assert.True(sawPad);
    }

    [Fact]
    public void CodesStayInTheLevelsTier()
    {
        var game = Launch.Game();
        // Each pair is a level and the highest code it may use: levels 0 to 4 stop at 6, levels 6
        // to 10 at 9, levels 11 to 15 at 11, and level 16 onward at 13.
        foreach (var (level, top) in new[] { (0, 6), (4, 6), (6, 9), (10, 9), (11, 11), (15, 11), (16, 13), (40, 13) })
        {
            var codes = Enumerable.Range(0, 8).SelectMany(seed => Build(game, level, seed)).ToArray();
            Assert.True(codes.Max() <= top, "level " + level + " gave " + codes.Max());
            // One of the tier's top two codes other than blue star 6 must appear; for example,
            // level 0 must produce code 5 and level 6 code 8 or 9.
            Assert.Contains(codes, c => c >= top - 1 && c != 6);
        }
    }

    [Fact]
    public void PlacementRulesHold()
    {
        var game = Launch.Game();
        for (int seed = 0; seed < 30; seed++)
        {
            int[] codes = Build(game, 90, seed);
            Assert.Equal(100, codes.Length);
            // By Launch.Kinds, level 90 places no jump pad (10) or moving enemy (12) in the first
            // ten, no static enemy (11) in the first five, and no blue star (6) in the last nine.
            Assert.DoesNotContain(10, codes.Take(10));
            Assert.DoesNotContain(11, codes.Take(5));
            Assert.DoesNotContain(12, codes.Take(10));
            Assert.DoesNotContain(6, codes.Skip(91));
            var triples = codes.Select((c, i) => (c, i)).Where(p => p.c == 8).Select(p => p.i).ToArray();
            // Three-platform groups (code 8) are more than 36 positions apart.
            Assert.All(triples.Zip(triples.Skip(1)), pair => Assert.True(pair.Second - pair.First > 36));
        }
    }

    [Fact]
    public void AtLevelFiveEveryStarPieceIsBlue()
    {
        var game = Launch.Game();
        var codes = Enumerable.Range(0, 10).SelectMany(seed => Build(game, 5, seed)).ToArray();
        // At level 5 the star pieces, codes 2 to 5, never appear, and the last seed's final nine
        // codes hold a blue star.
        Assert.DoesNotContain(codes, c => c >= 2 && c <= 5);
        Assert.Contains(6, codes.Skip(codes.Length - 9));
    }

    [Fact]
    public void PieceCountIsFiftyInATournamentAndNeverAboveAHundred()
    {
        var game = Launch.Game();
        // Level 95 would give 105 pieces but stops at 100; the same level in a tournament has 50.
        Assert.Equal(100, Build(game, 95, 1).Length);
        game.ActivateTournament();
        Assert.Equal(50, Build(game, 95, 1).Length);
    }

    [Fact]
    public void ActiveTournamentSurvivesARestartOfTheGame()
    {
        string prefs = Launch.NewPrefs();
        var game = Launch.Game(prefs);
        game.ActivateTournament();
        Application.Quit();

        game = Launch.Game(prefs);
        Assert.True(game.tournamentActive);
        // The saved tournament flag makes the relaunched level a 50-piece tournament level.
        Assert.Equal(50, Launch.Codes(game).Length);
    }

    [Fact]
    public void RestartRebuildsTheSameLayoutWithTheBallAtTheStart()
    {
        var game = Launch.Game();
        int[] codes = Build(game, 20, 4);
        game._setupGameManager.createdPlayer.transform.position = new Vector3(0, 9, 0);
        // The ball is moved away first so that its reset to 1.8 shows; the layout stays as built.
        game._setupGameManager.RestartLevel();
        EngineHost.Frame();
        Assert.Equal(codes, Launch.Codes(game));
        Assert.Equal(1.8f, game._setupGameManager.createdPlayer.transform.position.y);
        Assert.Equal(1.8f, game._setupGameManager.playerParentGameObject.position.y);
    }

    [Fact]
    public void TestLevelRebuildsTheFixedListWithTheMeterAtEight()
    {
        var game = Launch.Game();
        game._setupGameManager.GenerateTestlevel();
        EngineHost.Frame();
        int[] expected = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 1, 11, 13, 6 };
        // Fourteen fixed codes are followed by fourteen plain pieces, code 1.
        Assert.Equal(expected.Concat(Enumerable.Repeat(1, 14)), Launch.Codes(game));
        Assert.Equal(0.8f, game._setupGameManager.feeverPowerSlider.value, 3);
    }
}
