/*
 * Tests the preference helpers directly, with no scene built. The constructor gives each test a
 * fresh prefs folder and an engine reset, so each test starts from a new install's defaults.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class MyPrefTests
{
    /// <summary>
    /// xUnit creates a new instance for each fact, so this runs before every test and keeps one
    /// test's saved values out of the next.
    /// </summary>
    public MyPrefTests()
    {
        StandIn.Settings.PrefsFolder = Game.NewFolder();
        Engine.Reset();
    }

    [Fact]
    public void CoinsAddUpAndTotalReplaces()
    {
        Assert.Equal(1000, MyPref.getCoins());
        MyPref.setCoins(500);
        MyPref.setCoins(-200);
        // setCoins adds a change rather than replacing the total: 1000 + 500 - 200 = 1300.
        // setTotalCoins then overwrites it with 70.
        Assert.Equal(1300, MyPref.getCoins());
        MyPref.setTotalCoins(70);
        Assert.Equal(70, MyPref.getCoins());
    }

    [Fact]
    public void TogglesFlipFromOn()
    {
        Assert.True(MyPref.getSound() && MyPref.getVib() && MyPref.getNotification());
        MyPref.setSound();
        MyPref.setVib();
        MyPref.setNotification();
        Assert.False(MyPref.getSound() || MyPref.getVib() || MyPref.getNotification());
        MyPref.setSound();
        Assert.True(MyPref.getSound());
    }

    [Fact]
    public void ValuesSurviveANewStart()
    {
        MyPref.setPlayerID("1001");
        MyPref.setBoardUnlock(2);
        MyPref.setTotalCoins(42);
        MyPref.setVib();
        // Load reads the prefs back from the folder, so these asserts check what was written to
        // disk, not only what is held in memory.
        PlayerPrefs.Load();
        Assert.Equal("1001", MyPref.getPlayerID());
        Assert.True(MyPref.getBoardUnlock(2));
        Assert.False(MyPref.getBoardUnlock(1));
        Assert.Equal(42, MyPref.getCoins());
        Assert.False(MyPref.getVib());
    }
}
