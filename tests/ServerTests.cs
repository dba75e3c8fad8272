/*
 * Tests sign-in and the web API flows against a configured server, checking the screen text, the
 * preferences and the gold the server records. LoggedIn performs a guest login and waits for the
 * welcome gold. Gold reads the player's record from the server through Servers.Info, using the
 * player ID held in the prefs. Tests that pass one prefs folder to two Game instances check what
 * survives a restart. Some steps reach private fields and methods through reflection to set up
 * cases the menus can't.
 */
using System.Text.RegularExpressions;
using Snake;
using UnityEngine;
using Xunit;

/// <summary>The jobs that go through the game's web API and sign-in, against the stand-in server.</summary>
public class ServerTests
{
    /// <summary>A guest login, up to the main screen showing the welcome gold.</summary>
    static Game LoggedIn(string prefs = null, string server = null)
    {
        // prefs and server are passed on as given; null leaves them to Game's own choice.
        Game g = new Game(prefs, server: server);
        g.Do("click UI_ManagerSnake.loginGuest");
        // g.Show() is the failure message, so a timeout reports the screen as it stood.
        Assert.True(g.Network(() => Game.ShowsTheWelcomeGold() && !Game.Active("loading")), g.Show());
        return g;
    }

    /// <summary>The player's gold as the server keeps it.</summary>
    static int Gold(Game g)
    {
        // Parses info.gold from the JSON record. Trim('"') lets a gold sent as the string "1000"
        // parse the same as the number 1000.
        return int.Parse(new JSONObject(Servers.Info(StandIn.Settings.Server, MyPref.getPlayerID())).GetField("info").GetField("gold").ToString().Trim('"'));
    }

    [Fact]
    public void AGuestGetsThePlayerInfoAndWelcomeGoldAndALaterStartOpensTheMainScreen()
    {
        string prefs = Game.NewFolder();
        // The location and server together are expected to resolve the country, France, before any
        // login.
        Game g = new Game(prefs, location: "48.85,2.35", server: Servers.France);
        System.Reflection.FieldInfo country = typeof(UI_ManagerSnake).GetField("country", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // country is a private field of UI_ManagerSnake, so it is read through reflection while
        // the network call completes.
        Assert.True(g.Network(() => (string)country.GetValue(g.Ui) == "France"));
        g.Do("click UI_ManagerSnake.loginGuest");
        Assert.True(g.Network(() => Game.Active("MainScreen") && Game.TextOf("countryText") == "France"), g.Show());
        Assert.Equal("Guest_" + MyPref.getPlayerID(), Game.TextOf("nameText"));
        Assert.EndsWith("/flags/France.png", MyPref.getFlagURL());
        Assert.True(g.Network(Game.ShowsTheWelcomeGold), g.Show());
        Assert.Equal(1000, Gold(g));
        g.NoErrors();

        // The same prefs folder with no login step must open straight onto the main screen,
        // showing the gold the server holds.
        g = new Game(prefs, server: Servers.France);
        Assert.True(Game.Active("MainScreen"));
        Assert.False(Game.Active("LoginScreen"));
        Assert.True(g.Network(() => Game.TextOf("coinsText") == "1000"));
        g.NoErrors();

        // A JSON null for the gold keeps the coins the device holds.
        System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        // The private results field receives the player's record with its gold swapped for null.
        // The swap works only if the record contains the exact text "gold":1000.
        typeof(GameServerAPI).GetField("results", hidden).SetValue(g.Ui.API_Manager, Servers.Info(StandIn.Settings.Server, MyPref.getPlayerID()).Replace("\"gold\":1000", "\"gold\":null"));
        // response takes no arguments and is called directly to process the injected results.
        typeof(MainScreenSnake).GetMethod("response", hidden).Invoke(Game.Get<MainScreenSnake>(), null);
        Assert.Equal("1000", Game.TextOf("coinsText"));
        Assert.Equal(1000, MyPref.getCoins());
    }

    [Fact]
    public void AGuestLoginWithNoConnectionSaysSo()
    {
        // With offline set, the guest login must stay on the login screen and show the network
        // error text.
        Game g = new Game(offline: true);
        g.Do("click UI_ManagerSnake.loginGuest");
        Assert.True(Game.Active("NetworkError") && Game.Active("LoginScreen"));
        Assert.Equal("No Internet Connection, Please enable wifi or mobile data.", Game.TextOf("NetworkErrorText"));
        g.NoErrors();
    }

    [Fact]
    public void AFacebookLoginShowsTheFacebookNameAndPictureAndACancelStaysOnLogin()
    {
        Game g = new Game(facebookUser: "Asha Rao");
        g.Do("click UI_ManagerSnake.fbLogin");
        Assert.True(g.Network(() => Game.Active("MainScreen") && Game.TextOf("nameText") == "Asha Rao"), g.Show());
        Assert.True(g.Network(() => Game.Obj("profile_pic").GetComponent<UnityEngine.UI.Image>().sprite != null));
        Assert.Contains("fb-asha-rao.png", MyPref.getprofilePicURL());
        g.NoErrors();

        // A Game with no facebookUser acts as a cancelled Facebook login. After 2 seconds it must
        // still be on the login screen.
        g = new Game();
        g.Do("click UI_ManagerSnake.fbLogin", "wait 2");
        Assert.True(Game.Active("LoginScreen"));
        Assert.False(Game.Active("MainScreen"));
        g.NoErrors();
    }

    [Fact]
    public void LogoutOpensTheLoginScreenAlsoAtTheNextStart()
    {
        string prefs = Game.NewFolder();
        Game g = LoggedIn(prefs);
        g.Do("click UI_ManagerSnake.openSettings", "click UI_ManagerSnake.logout");
        Assert.True(Game.Active("LoginScreen"));
        Assert.False(Game.Active("MainScreen") || Game.Active("settingScreen"));
        // A fresh Game on the same prefs shows that the logout was saved.
        g = new Game(prefs);
        Assert.True(Game.Active("LoginScreen"));
        g.NoErrors();
    }

    /// <summary>Spins the open wheel, again after a free spin, and gives the prize it shows.</summary>
    public static int Spin(Game g)
    {
        // Spins at most 3 times and stops at the first text that isn't a free spin. The regex then
        // takes the coin count, so "You Got 250 coins." returns 250.
        string text = null;
        for (int i = 0; i < 3 && text == null; i++)
        {
            g.Do("click Spinner.spin @spinBtn");
            // The spin result is ready once dailyText is no longer empty.
            Assert.True(g.WaitFor(() => Game.TextOf("dailyText") != string.Empty, 30));
            if (Game.TextOf("dailyText") != "You Got Free Spin") text = Game.TextOf("dailyText");
        }
        return int.Parse(Regex.Match(text, @"^You Got (\d+) coins\.$").Groups[1].Value);
    }

    [Fact]
    public void TheDailySpinPrizeLandsInTheCoins()
    {
        string prefs = Game.NewFolder();
        Game g = LoggedIn(prefs);
        // An old saved date makes the next start offer the daily wheel.
        MyPref.setDate("01/01/2000");
        g = new Game(prefs);
        Assert.True(g.Network(() => Game.Active("spinWheel")));
        int prize = Spin(g);
        g.Do("click Spinner.claimPrize");
        Assert.False(Game.Active("spinWheel"));
        // The prize is added to the 1000 welcome gold, both on screen and on the server.
        Assert.True(g.Network(() => Game.TextOf("coinsText") == (1000 + prize).ToString()));
        Assert.Equal(1000 + prize, Gold(g));
        g.NoErrors();
    }

    [Fact]
    public void AWinWhileLoggedInIsPaidThroughTheServer()
    {
        Game g = LoggedIn();
        // Seeding Random with 2 makes the played match follow the same course on every run, so the
        // login's own player wins.
        UnityEngine.Random.InitState(2);
        g.Do("click UI_ManagerSnake.openMode true", "click UI_ManagerSnake.closeMode 3", "click UI_ManagerSnake.onSelectColor 0",
            "click UI_ManagerSnake.hideModePopUp");
        OfflineTests.PlayToTheEnd(g, 1500);
        Assert.Equal(MyPref.getMyName(), Game.TextOf("winnerTxt"));
        // The win takes the server's gold from 1000 to 1500.
        Assert.True(g.Network(() => Gold(g) == 1500));
        g.NoErrors();
    }

    [Fact]
    public void BuyingABoardTakesTheCoinsAndUnlocksItUnlessTheyAreTooFew()
    {
        Game g = LoggedIn();
        // next moves from board 0 to board 1, and buying it uses all 1000 coins, leaving 0.
        g.Do("click UI_ManagerSnake.openBoardChoose", "click ChooseBoardSnake.next", "click ChooseBoardSnake.buyClik");
        Assert.True(MyPref.getBoardUnlock(1));
        Assert.False(Game.Active("buy"));
        Assert.True(g.Network(() => Game.TextOf("coinsText") == "0"));
        Assert.Equal(0, Gold(g));
        // With 0 coins, buying board 2 opens noCoins and leaves the board locked.
        g.Do("click ChooseBoardSnake.next", "click ChooseBoardSnake.buyClik");
        Assert.True(Game.Active("noCoins"));
        Assert.False(MyPref.getBoardUnlock(2));
        g.NoErrors();
    }

    [Fact]
    public void TheProfileShowsTheServersInfoAndAnAvatarIsSetAndPosted()
    {
        Game g = LoggedIn();
        g.Do("click UI_ManagerSnake.showProfile");
        Assert.True(g.Network(() => Game.TextOf("newcoinsText") == "1000"));
        Assert.Equal("0/0", Game.TextOf("gameWin"));
        Assert.Equal("India", Game.TextOf("newcountryText"));
        // Tapping avatar2 closes the chooser, saves the avatar's URL, and loads a picture 128
        // pixels wide.
        g.Do("click MyProfile.openAvatar", "tap avatar2");
        Assert.False(Game.Active("chooseAvatr"));
        Assert.Equal("http://api.example/avatars/2.png", MyPref.getprofilePicURL());
        Assert.True(g.Network(() => Game.Obj("profile_pic").GetComponent<UnityEngine.UI.Image>().sprite.texture.width == 128));
        g.Do("click MyProfile.close", "click UI_ManagerSnake.showProfile");
        // Reopening the profile must show the avatar saved on the server, checked through the
        // sprite's name.
        Assert.True(g.Network(() => Game.Obj("newPIc").GetComponent<UnityEngine.UI.Image>().sprite.name.EndsWith("/avatars/2.png")));
        g.NoErrors();
    }

    [Fact]
    public void WithNoVideoLoadedAnInterstitialGives500Gold()
    {
        Game g = LoggedIn();
        // The second click shows the interstitial, and the 500 gold brings the coins from 1000 to
        // 1500.
        g.Do("click UI_ManagerSnake.showADMOBVDO", "click UI_ManagerSnake.showADMOBVDO");
        Assert.Contains("ad: interstitial shown", g.Output);
        Assert.True(g.Network(() => Game.TextOf("coinsText") == "1500"));
        g.NoErrors();
    }

    [Fact]
    public void ANewerVersionOpensTheUpdatePopUpInsteadOfBetOrTable()
    {
        // With a comma for the decimal point, the server's "1.0" is still the app's version.
        System.Globalization.CultureInfo before = System.Globalization.CultureInfo.CurrentCulture;
        // InvariantCulture is read-only, so a clone is changed to use a comma as the decimal
        // separator.
        System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        System.Globalization.CultureInfo.CurrentCulture = comma;
        try
        {
            Game same = LoggedIn();
            // With the same version, no update may be flagged within the 2-second wait.
            Assert.False(same.Network(() => Game.Get<MainScreenSnake>().isAvailableUpdate, 2));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = before; }

        Game g = LoggedIn(server: Servers.Newer);
        Assert.True(g.Network(() => Game.Get<MainScreenSnake>().isAvailableUpdate));
        g.Do("click UI_ManagerSnake.openBet");
        Assert.True(Game.Active("updatePopUp"));
        Assert.False(Game.Active("betScreen"));
        // The pop-up is hidden so that the next check sees it opened again by openTableScreen.
        Game.Obj("updatePopUp").SetActive(false);
        g.Do("click UI_ManagerSnake.openTableScreen");
        Assert.True(Game.Active("updatePopUp"));
        Assert.False(Game.Active("betScreen"));
        g.NoErrors();
    }

    [Fact]
    public void AServerThatIsDownGivesAnApiError()
    {
        string prefs = Game.NewFolder();
        // The first Game only gives the prefs a player ID and online flag, so the next start
        // begins already logged in.
        Game g = new Game(prefs);
        MyPref.setPlayerID("1001");
        MyPref.setOnline("1001");
        // Nothing is expected to answer on port 1, so the start-up request fails. The failure must
        // show "api error" in apiLog and hide the loading screen.
        g = new Game(prefs, server: "http://127.0.0.1:1");
        Assert.True(g.Network(() => Game.TextOf("apiLog").Contains("api error")));
        Assert.False(Game.Active("loading"));
        g.NoErrors();
    }
}
