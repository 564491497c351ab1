/*
 * A first launch on a new prefs file saves session 1 and level 0 and builds ten level pieces
 * between the start and swoop objects. Quitting saves changed values, and a second launch loads
 * them.
 */
using System.Linq;
using SelroZa;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchSavesStartingValuesAndSecondLaunchLoadsThem()
    {
        string prefs = Launch.NewPrefs();
        var game = Launch.Game(prefs);
        Assert.Equal(1, game.sessionNumber);
        Assert.Equal(0, PlayerPrefs.GetInt("playerLevel"));
        string[] tower = Launch.Tower(game);
        Assert.Equal("gameStartObject", tower.First());
        Assert.Equal("gameSwoopObject", tower.Last());
        Assert.Equal(10, tower.Length - 2);

        game.playerLevel = 3;
        game.premiumCoins = 700;
        game.dollarCoins = 25;
        Application.Quit();

        game = Launch.Game(prefs);
        Assert.Equal(2, game.sessionNumber);
        Assert.Equal(3, game.playerLevel);
        Assert.Equal(700, game.premiumCoins);
        // dollarCoins comes back one above the 25 set before quitting.
        Assert.Equal(26f, game.dollarCoins);
        Assert.Equal(13, Launch.Tower(game).Length - 2);
    }
}
