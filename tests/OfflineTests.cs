using System.Linq;
using Snake;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs that need no server, one short test each, from the start as a player runs them.</summary>
public class OfflineTests
{
    /// <summary>
    /// Each WaitFor step first checks for the winner screen, then taps the dice and lets 0.2 game
    /// seconds pass. seconds counts only WaitFor's own Dt frames, so the game time actually covered
    /// is larger: each tap adds one Do frame and the 0.2 s wait. On failure, the message carries
    /// the current show text.
    /// </summary>
    internal static void PlayToTheEnd(Game g, float seconds)
    {
        Assert.True(g.WaitFor(() =>
        {
            if (Game.Active("winner")) return true;
            g.Do("tap dice");
            g.Wait(0.2f);
            return false;
        }, seconds), "no winner in time\n" + g.Show());
    }

    /// <summary>
    /// The seed is set after the Game is built, so the start's frames run before seeding and the
    /// dice sequence from here on repeats for a given seed. The clicks go offline, open the mode
    /// screen with true, pick the mode number and color, and close the mode popup.
    /// </summary>
    internal static Game VsComputer(int seed, int mode = 3, int color = 0)
    {
        Game g = new Game();
        UnityEngine.Random.InitState(seed);
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openMode true", "click UI_ManagerSnake.closeMode " + mode,
            "click UI_ManagerSnake.onSelectColor " + color, "click UI_ManagerSnake.hideModePopUp");
        return g;
    }

    [Fact]
    public void FirstStartShowsTheLoginScreenWithABanner()
    {
        Game g = new Game();
        Assert.True(Game.Active("LoginScreen"));
        Assert.False(Game.Active("MainScreen"));
        Assert.Contains("ad: banner shown", g.Output);
        // The expected token is "fcm-" plus the device id that the Game constructor put in
        // Settings.
        Assert.Equal("fcm-" + StandIn.Settings.DeviceId, UI_ManagerSnake.fcmToken);
        g.NoErrors();
    }

    [Fact]
    public void PlayingWithoutLoginOpensTheMainScreenFromPrefs()
    {
        Game g = new Game();
        g.Do("click UI_ManagerSnake.playOfflineSc");
        Assert.True(Game.Active("MainScreen"));
        Assert.False(Game.Active("LoginScreen"));
        // 1000 is the welcome gold of a fresh prefs folder, the same default that MyPrefTests
        // checks.
        Assert.Equal("1000", Game.TextOf("coinsText"));
        Assert.Equal("YOU", Game.TextOf("nameText"));
        Assert.Equal("0", Game.TextOf("xpText"));
        g.NoErrors();
    }

    [Fact]
    public void AWinAgainstTheComputerPays500AndCountsAnAIWin()
    {
        // The winner, loser and coin asserts below hold for the dice sequence that seed 2
        // produces. Another seed could let the bot win.
        Game g = VsComputer(2);
        Assert.Equal("BOT", Game.Obj("redName").GetComponent<TextMesh>().text);
        PlayToTheEnd(g, 1500);
        Assert.Equal("YOU", Game.TextOf("winnerTxt"));
        Assert.Equal("BOT", Game.TextOf("loserTxt"));
        // 1500 is the welcome 1000 plus the 500 prize, so nothing else was taken from the gold in
        // this game. The AI win counts come back as strings.
        Assert.Equal(1500, MyPref.getCoins());
        Assert.Equal("1", MyPref.getAICOUNT());
        Assert.Equal("1", MyPref.getAICOUNTTOTAL());
        Assert.Contains("sound: win", g.Output);
        g.NoErrors();
    }

    [Fact]
    public void ThreeFriendsOnOneDeviceEndOnTheRankScreen()
    {
        Game g = new Game();
        UnityEngine.Random.InitState(3);
        // openMode false leads to the friends choice. on3Pl gives three rows, which are filled by
        // name with #1 to #3 before playclick.
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openMode false", "click UI_ManagerSnake.closeMode 2",
            "click ChoosePlayerSnake.on3Pl", "type rowName#1 Ann", "type rowName#2 Ben", "type rowName#3 Cy",
            "click ChoosePlayerSnake.playclick", "click UI_ManagerSnake.hideModePopUp");
        Assert.Equal(3, Game.Get<player_sc_Snake>().Previous.Count);
        PlayToTheEnd(g, 4000);
        Assert.True(Game.Active("rank"));
        string[] ranked = Enumerable.Range(1, 3).Select(i => Game.TextOf("rank" + i)).ToArray();
        // The names are sorted before comparing, because the finishing order depends on the dice.
        // Only the set of the three names is checked.
        Assert.Equal(new[] { "Ann", "Ben", "Cy" }, ranked.OrderBy(n => n));
        g.NoErrors();
    }

    [Fact]
    public void TwoFriendsFromTheColorScreenEndOnTheRankScreen()
    {
        Game g = new Game();
        UnityEngine.Random.InitState(4);
        // This path picks two players on the color screen with onPlayerNo 2 and starts with
        // playWith2Pl, not through ChoosePlayerSnake.
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openMode false", "click UI_ManagerSnake.closeMode 1",
            "click UI_ManagerSnake.onPlayerNo 2", "type plName Ann", "type opName Ben", "click UI_ManagerSnake.playWith2Pl",
            "click UI_ManagerSnake.hideModePopUp");
        PlayToTheEnd(g, 4000);
        Assert.True(Game.Active("rank"));
        Assert.Equal(new[] { "Ann", "Ben" }, new[] { Game.TextOf("rank1"), Game.TextOf("rank2") }.OrderBy(n => n));
        g.NoErrors();
    }

    [Fact]
    public void ABoardIsChosenForTheNextGameAndALockedOneShowsItsPrice()
    {
        Game g = new Game();
        // next shows board 1, which a new install has locked, so the buy panel shows its price.
        // That price equals the whole welcome gold.
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openBoardChoose", "click ChooseBoardSnake.next");
        Assert.True(Game.Active("buy"));
        Assert.Equal("1000", Game.TextOf("price"));
        g.Do("click ChooseBoardSnake.choose", "click UI_ManagerSnake.closeBoard");
        // choose stores board 1 even though it is not bought. The game started next is then laid
        // out on board1 with board2 hidden.
        Assert.Equal(1, MyPref.getBoard());
        g.Do("click UI_ManagerSnake.openMode true", "click UI_ManagerSnake.closeMode 1", "click UI_ManagerSnake.onSelectColor 0");
        Assert.True(Game.Active("board1"));
        Assert.False(Game.Active("board2"));
        g.NoErrors();
    }

    [Fact]
    public void SettingsFlipAndStayAcrossStartsSilenceSoundAndPauseALocalGame()
    {
        // One folder is shared by the first two starts, so the second start can only see the
        // flipped settings through what was saved.
        string prefs = Game.NewFolder();
        Game g = new Game(prefs);
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openSettings", "click Settings.setSound", "click Settings.setVibr",
            "click Settings.setNotification", "click UI_ManagerSnake.closeSettings");
        Assert.Equal("uncheck", Game.Obj("settingScreenSound").GetComponent<Image>().sprite.name);
        // A second Game on the same folder acts as a new app start. Game resets the script
        // statics, so only the saved prefs carry the settings over.
        g = new Game(prefs);
        g.Do("click UI_ManagerSnake.openSettings");
        Assert.Equal("uncheck", Game.Obj("settingScreenVibration").GetComponent<Image>().sprite.name);
        Assert.Equal("uncheck", Game.Obj("settingScreenNotification").GetComponent<Image>().sprite.name);
        g.Do("click Settings.setNotification2");
        Assert.Equal("uncheck", Game.Obj("settingScreenNotification2").GetComponent<Image>().sprite.name);
        g.Do("click UI_ManagerSnake.closeSettings", "click UI_ManagerSnake.openMode true", "click UI_ManagerSnake.closeMode 3",
            "click UI_ManagerSnake.onSelectColor 0", "click UI_ManagerSnake.hideModePopUp");
        PlayToTheEnd(g, 1500);
        // With sound and vibration off, a full game against the computer writes neither a sound
        // line nor a vibrate line.
        Assert.DoesNotContain(g.Output, l => l.StartsWith("sound:") || l == "device: vibrate");

        // A new folder brings sound back on. This part checks that opening settings2 in a
        // two-player local game pauses it, so the later tap and five seconds leave playerProgress
        // at playerHandle.strike.
        g = new Game();
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openMode false", "click UI_ManagerSnake.closeMode 3",
            "click UI_ManagerSnake.onPlayerNo 2", "click UI_ManagerSnake.playWith2Pl", "click UI_ManagerSnake.hideModePopUp", "wait 1.5",
            "click UI_ManagerSnake.openSettings2", "tap dice", "wait 5");
        Assert.True(UI_ManagerSnake.isPause);
        Assert.Equal(player_sc_Snake.playerHandle.strike, Game.Get<player_sc_Snake>().playerProgress);
        g.NoErrors();
    }

    [Fact]
    public void ChatShowsYourBubbleOffline()
    {
        Game g = VsComputer(1);
        // Sending fills the player's own bubble 1 with the typed text and closes the dialog.
        g.Do("click UI_ManagerSnake.openChatDia 0", "type chatInput Good luck", "click PGGameSparksManagerSnake.sendMsg @chatInput");
        Assert.Equal("Good luck", Game.TextOf("chatBubble1"));
        Assert.False(Game.Active("chatDia0"));
        // The dialog is reopened and closed with hideChat without sending anything.
        g.Do("click UI_ManagerSnake.openChatDia 0", "click hideChatOuter.hideChat @chatDia0");
        Assert.False(Game.Active("chatDia0"));
        g.NoErrors();
    }

    [Fact]
    public void LeavingAGameGoesHomeWithAnInterstitial()
    {
        Game g = VsComputer(1);
        // closeExitDia cancels leaving, so GM stays active.
        g.Do("click UI_ManagerSnake.openExitPlay", "click UI_ManagerSnake.closeExitDia");
        Assert.False(Game.Active("exitPlay"));
        Assert.True(Game.Active("GM"));
        // yesPlay leaves the game. The one-second wait gives time for the return to the main
        // screen and the interstitial.
        g.Do("click UI_ManagerSnake.openExitPlay", "click UI_ManagerSnake.yesPlay", "wait 1");
        Assert.True(Game.Active("MainScreen"));
        Assert.False(Game.Active("GM") || Game.Active("playScreen"));
        Assert.Contains("ad: interstitial shown", g.Output);
        g.NoErrors();
    }

    [Fact]
    public void TheBackKeyClosesEachScreenAndQuitsFromTheMainScreen()
    {
        Game g = new Game();
        g.Do("click UI_ManagerSnake.playOfflineSc");
        // Each screen is opened from the main screen and closed with escape. The name passed to
        // the asserts tells which screen failed.
        foreach (string open in new[] { "openMode true", "openBoardChoose", "openSettings", "openFeedback", "playOffline", "playWithAI" })
        {
            g.Do("click UI_ManagerSnake." + open, "key escape");
            Assert.True(Game.Active("MainScreen"), open);
            Assert.False(new[] { "modeScreen", "chooseBoardScreen", "settingScreen", "feedbackScreen", "playerChoose", "colorChoose" }.Any(Game.Active), open);
        }
        // In a game, escape opens the exit dialog instead of closing a screen. After yesPlay,
        // escape on the main screen requests quit.
        g.Do("click UI_ManagerSnake.openMode true", "click UI_ManagerSnake.closeMode 1", "click UI_ManagerSnake.onSelectColor 0", "key escape");
        Assert.True(Game.Active("exitPlay"));
        g.Do("click UI_ManagerSnake.yesPlay", "key escape");
        Assert.True(Engine.QuitRequested);
        g.NoErrors();
    }

    [Fact]
    public void FeedbackNeedsTextAndAConnectionThenOpensAMail()
    {
        // The first send happens offline, yet shows the empty-text message, so empty text is
        // checked before the connection.
        Game g = new Game(offline: true);
        g.Do("click UI_ManagerSnake.openFeedback", "click UI_ManagerSnake.sendFeedback @feedbackT");
        Assert.Equal("Please write your feedback first", Game.TextOf("NetworkErrorText"));
        g.Do("type feedbackT Nice game", "click UI_ManagerSnake.sendFeedback @feedbackT");
        Assert.Equal("No Internet Connection, Please enable wifi or mobile data.", Game.TextOf("NetworkErrorText"));
        // Settings.Offline is changed mid-test, and the next send is no longer refused for the
        // connection.
        StandIn.Settings.Offline = false;
        g.Do("click UI_ManagerSnake.sendFeedback @feedbackT");
        // Subject and body go into the mail link percent-encoded, with spaces as %20.
        Assert.Contains("device: open mailto:info@snakeladder.example?subject=Feedback%20of%20Ludo%20Saga&body=Nice%20game", g.Output);
        Assert.False(Game.Active("feedbackScreen"));
        g.NoErrors();
    }

    [Fact]
    public void WithoutALoginAFreeVideoOpensTheSpinWheelAndItsPrizeLandsInTheCoins()
    {
        Game g = new Game();
        // The half-second wait lets the rewarded video finish and the spin wheel open in place of
        // the free popup.
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.showFreePopUp", "click UI_ManagerSnake.showADMOBVDO", "wait 0.5");
        Assert.Contains("ad: rewarded video shown", g.Output);
        Assert.True(Game.Active("spinWheel"));
        Assert.False(Game.Active("freePopUp"));
        int prize = ServerTests.Spin(g);
        g.Do("click Spinner.claimPrize");
        Assert.False(Game.Active("spinWheel"));
        // The coins must rise by exactly the prize Spin returns. For example, a prize of 250 gives
        // "1250" on screen and 1250 in MyPref.
        Assert.Equal((1000 + prize).ToString(), Game.TextOf("coinsText"));
        Assert.Equal(1000 + prize, MyPref.getCoins());
        g.NoErrors();
    }

    [Fact]
    public void WithoutALoginABoardIsBoughtAndStaysUnlocked()
    {
        string prefs = Game.NewFolder();
        Game g = new Game(prefs);
        // buyClik pays the 1000 price out of the 1000 welcome gold, which leaves 0 and hides the
        // buy panel.
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openBoardChoose", "click ChooseBoardSnake.next", "click ChooseBoardSnake.buyClik");
        Assert.False(Game.Active("buy"));
        Assert.Equal("0", Game.TextOf("coinsText"));
        Assert.Equal(0, MyPref.getCoins());
        g.NoErrors();
        // A new start on the same folder shows board 1 with no buy panel, so the unlock was saved.
        g = new Game(prefs);
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openBoardChoose", "click ChooseBoardSnake.next");
        Assert.False(Game.Active("buy"));
        Assert.True(MyPref.getBoardUnlock(1));
    }

    [Fact]
    public void ShareAndStoreLinksGoToTheDevice()
    {
        Game g = new Game();
        g.Do("click UI_ManagerSnake.onFacebookClick", "click UI_ManagerSnake.onMore", "click UI_ManagerSnake.RateUS @rateDia");
        Assert.Contains("device: share Download Snake and Ladder King and play with me on https://play.google.com/store/apps/details?id=com.example.snakeladder", g.Output);
        Assert.Contains("device: open https://play.google.com/store/apps/developer?id=ExampleStudio", g.Output);
        Assert.Contains("device: open https://play.google.com/store/apps/details?id=com.example.snakeladder", g.Output);
        g.NoErrors();
    }

    [Fact]
    public void HelpPausesALocalGameAndANoticeClosesItself()
    {
        Game g = VsComputer(1);
        // Help pauses the local game. Hiding it unpauses, and comingSoon puts its text in the
        // NetworkError notice.
        g.Do("click UI_ManagerSnake.showHelp");
        Assert.True(UI_ManagerSnake.isPause && Game.Active("help"));
        g.Do("click UI_ManagerSnake.hideHelp", "click UI_ManagerSnake.comingSoon");
        Assert.False(UI_ManagerSnake.isPause);
        Assert.Equal("This feature will be available soon", Game.TextOf("NetworkErrorText"));
        // The notice is still up 2.5 s later and gone after 3.5 s, so it closes itself between
        // those two times.
        g.Wait(2.5f);
        Assert.True(Game.Active("NetworkError"));
        g.Wait(1f);
        Assert.False(Game.Active("NetworkError"));
        g.NoErrors();
    }

    [Fact]
    public void SoundsPlayWhileSoundIsOn()
    {
        Game g = VsComputer(2);
        // Taps every WaitFor step until a piece-step sound appears, for up to 60 counted game
        // seconds. The click and dice-roll sounds must also be in Output by then.
        Assert.True(g.WaitFor(() => { g.Do("tap dice"); return g.Output.Contains("sound: piece step"); }, 60));
        Assert.Contains("sound: click", g.Output);
        Assert.Contains("sound: dice roll", g.Output);
        g.NoErrors();
    }

    [Fact]
    public void TheCameraAndBackgroundFitTheScreenAndTheLoadingMarkTurns()
    {
        Game g = new Game();
        // 88 is twice the orthographic size of 44. The expected scales divide 49.5 and 88 by 0.64,
        // and are compared to three decimal places.
        Assert.Equal(44, Camera.main.orthographicSize);
        Vector3 scale = Game.Obj("background").transform.localScale;
        Assert.Equal(49.5f / 0.64f, scale.x, 3);
        Assert.Equal(88f / 0.64f, scale.y, 3);
        // Loading is activated by hand so that the mark turns. One second must add more than 5
        // degrees to its z angle.
        Game.Obj("loading").SetActive(true);
        float before = Game.Obj("loadingMark").transform.eulerAngles.z;
        g.Wait(1);
        Assert.True(Game.Obj("loadingMark").transform.eulerAngles.z > before + 5);
    }

    [Fact]
    public void TheLudoSwitchGivesWayToTheLudoScreen()
    {
        Game g = new Game();
        // openLudo hides the snake-and-ladder object and shows the Ludo screen together with the
        // main screen.
        g.Do("click UI_ManagerSnake.openLudo");
        Assert.False(Game.Active("SnakeLadder"));
        Assert.True(Game.Active("LudoScreen") && Game.Active("MainScreen"));
        g.NoErrors();
    }
}
