// Online play between two devices against one stand-in server: this process runs one device (a Game, stepped in
// real time, since the other device and the network run in real time) and a Device process runs the other.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Snake;
using StandIn;
using Xunit;

public class OnlineTests
{

    /// <summary>Steps this device's frames in real time until the condition holds; false after the seconds.</summary>
    static bool Until(Func<bool> condition, double seconds, bool step = true)
    {
        // Runs on the wall clock, not game time, because the other device and the server run in
        // real time.
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        // The condition is checked before the time limit, so a condition that is already true
        // returns at once, and a condition that becomes true at the last pass still counts.
        while (!condition())
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now > seconds) return false;
            // Each step is the real time since the last pass, capped at 0.1 s. After a 250 ms
            // stall the step is 0.1, not 0.25. With step false no frames run at all, as
            // ConnectionTrouble needs for a backgrounded app.
            if (step) Engine.Step((float)Math.Min(now - last, 0.1));
            last = now;
            Thread.Sleep(15);
        }
        return true;
    }

    /// <summary>
    /// Its condition never holds, so this just lets real time pass with frames stepped, and the
    /// false result is dropped.
    /// </summary>
    static void Run(double seconds) { Until(() => false, seconds); }

    /// <summary>A server whose searches wait long enough for the second device.</summary>
    static string Server() { return Servers.Start("1.0", 10); }

    /// <summary>This device and the other one, both logged in as new guests with their welcome gold.</summary>
    static Game Start(string server, Device d)
    {
        // The other device logs in first, so its start and login overlap with this device's start.
        // Its screen gets up to 20 s to show the 1000 gold.
        d.Do("click UI_ManagerSnake.loginGuest");
        Game g = new Game(server: server);
        g.Do("click UI_ManagerSnake.loginGuest");
        Assert.True(Until(Game.ShowsTheWelcomeGold, 10));
        Assert.True(Until(() => d.Shows("coinsText: 1000"), 20), d.Log);
        return g;
    }

    /// <summary>Both search an opponent with a stake of 500; this device searches first, so it is peer 1 and rolls first.</summary>
    static void Meet(Game g, Device d)
    {
        g.Do("click UI_ManagerSnake.openBet", "click UI_ManagerSnake.onlinePl");
        Run(0.5);
        d.Do("click UI_ManagerSnake.openBet", "click UI_ManagerSnake.onlinePl");
        // The match counts as started on this device once the play screen and dice show with the
        // ready popup gone. The other device must then show itself as red, "You".
        Assert.True(Until(() => Game.Active("playScreen") && Game.Active("dice") && !Game.Active("readyPopUp"), 15));
        Assert.True(Until(() => d.Shows("redName: You"), 5), d.Log);
    }

    static player_sc_Snake Board { get { return Game.Get<player_sc_Snake>(); } }

    /// <summary>
    /// Returns the dice line of the current show text, such as "dice: shows 4", or null when there
    /// is none.
    /// </summary>
    static string Face() { return Commands.Show().Split('\n').FirstOrDefault(l => l.StartsWith("dice: ")); }

    /// <summary>Seeds the engine's random numbers so that the next roll shows the face.</summary>
    static void RollNext(int face)
    {
        // Tries seeds 0 to 999 and keeps the first one whose first Range(1, 7) draw equals face.
        // First throws if no seed gives it. This only sets the roll if that roll is the next draw
        // after this call.
        int seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(1, 7) == face; });
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>The player's record on the server, as the main screen reads it.</summary>
    static JsonNode Info(string server, string id)
    {
        return JsonNode.Parse(Servers.Info(server, id))["info"];
    }

    static void NoErrors(Game g, Device d)
    {
        g.NoErrors();
        // The other device counts its lines starting with ERROR or stderr as errors. Its whole log
        // becomes the failure message.
        Assert.True(d.Errors.Length == 0, d.Log);
    }

    [Fact]
    public void TwoDevicesPlayForTheStake()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // The stake of 500 takes this device's 1000 down to 500 once the match starts.
            Assert.True(Until(() => MyPref.getCoins() == 500, 3));
            // Shortened: this roll takes the piece from as many cells before 100 to cell 100.
            MySnakePlayer me = Board.Players[0];
            g.Do("tap dice");
            puckSnake piece = me.myPuck1.transform.GetChild(0).GetComponent<puckSnake>();
            // previousCount is set so that previousCount + count is 99, the last index of the
            // grid. A roll of 4 gives 95. Opening the piece and counting one open puck let the
            // move happen.
            piece.previousCount = 99 - me.count;
            piece.isOpen = true;
            me.openPuckCount = 1;
            // The piece is moved to that cell on the current board's grid, so its position agrees
            // with previousCount.
            piece.transform.position = Board.grid.transform.GetChild(MyPref.getBoard()).GetChild(piece.previousCount).position;

            Assert.True(Until(() => Game.Active("winner"), 10));
            Assert.Equal("Yeah!", Game.TextOf("winTx"));
            // 1000 is the two stakes of 500 together. The leading space is part of the shown text.
            Assert.Equal(" You Win 1000 coins.", Game.TextOf("winnerName"));
            string me1 = MyPref.getMyName();
            Assert.True(Until(() => d.Shows("winnerTxt: " + me1), 5), d.Log);
            g.Do("click UI_ManagerSnake.onHome");
            d.Do("click UI_ManagerSnake.onHome");
            // The 500 left plus the 1000 won gives 1500, and gameWin reads one win of one game.
            // The loser stays at 500.
            Assert.True(Until(() => Game.TextOf("coinsText") == "1500" && Game.TextOf("gameWin") == "1/1", 5));
            Assert.True(Until(() => d.Shows("coinsText: 500"), 5), d.Log);
            NoErrors(g, d);
        }
    }

    [Fact]
    public void NoOpponentGivesAGameAgainstAGuest()
    {
        // With a 3 s search and no second device, the search ends in a game against a guest bot.
        Game g = new Game(server: Servers.Start("1.0", 3));
        g.Do("click UI_ManagerSnake.loginGuest");
        Assert.True(Until(Game.ShowsTheWelcomeGold, 10));
        g.Do("click UI_ManagerSnake.openBet", "click UI_ManagerSnake.onlinePl");
        Assert.True(Game.Active("seekingPopUp"));
        Assert.True(Until(() => Game.Active("playScreen"), 10));
        // Seat 2 is the opponent's. The guest name is Guest_ followed by four digits.
        Assert.Matches("^Guest_[0-9]{4}$", Board.Players[2].name.text);
        Assert.True(UI_ManagerSnake.isBot && !Game.Active("seekingPopUp"));
        Assert.True(Until(() => MyPref.getCoins() == 500 && Game.TextOf("coinsText") == "500", 5));

        // yesPlay leaves the bot game. showSession2 offers another game, and onYesSession searches
        // again, which ends in another bot game.
        g.Do("click UI_ManagerSnake.yesPlay", "click UI_ManagerSnake.showSession2");
        Assert.True(Game.Active("MainScreen") && Game.Active("session2"));
        g.Do("click UI_ManagerSnake.onYesSession");
        Assert.True(Game.Active("seekingPopUp") && !Game.Active("session2"));
        Assert.True(Until(() => Game.Active("playScreen") && UI_ManagerSnake.isBot, 10));
        g.NoErrors();
    }

    [Fact]
    public void PrivateTable()
    {
        // A 6 s search gives the other device time to join by code, and later lets an unjoined
        // table run out.
        string server = Servers.Start("1.0", 6);
        Game g;
        using (Device d = new Device(server))
        {
            g = Start(server, d);
            g.Do("click UI_ManagerSnake.openTableScreen", "click UI_ManagerSnake.onlinePl");
            string code = Game.TextOf("tableText");
            Assert.Matches("^[0-9]{5}$", code);
            g.Do("click UI_ManagerSnake.shareCode @tableText");
            Assert.Contains("device: share Snake and Ladder! Use " + code + " to join private table (Challenge to Friends) with friends", g.Output);
            Assert.True(Game.Active("table") && Game.Active("seekingPopUp"));
            // The other device opens a table of its own, backs out of it, then types and joins
            // this device's code.
            d.Do("click UI_ManagerSnake.openTableScreen", "click UI_ManagerSnake.onlinePl", "wait 0.5", "click UI_ManagerSnake.onBack",
                "type joinCode " + code, "click UI_ManagerSnake.joinTable @joinCode");
            Assert.True(Until(() => Game.Active("playScreen") && !Game.Active("table"), 10));
            Assert.True(Until(() => d.Shows("redName: You"), 5), d.Log);
            Assert.True(d.Errors.Length == 0, d.Log);
        }
        // The other device is gone by now. Joining from this device shows errorJoin and leaves
        // jonTableObj hidden.
        g.Do("click UI_ManagerSnake.yesPlay", "click UI_ManagerSnake.joinTable @joinCode");
        Assert.True(Game.Active("errorJoin") && !Game.Active("jonTableObj"));

        g.Do("click UI_ManagerSnake.openTableScreen", "click UI_ManagerSnake.onlinePl");
        Assert.True(Game.Active("table"));
        // No one joins this table, so within 10 s the search gives way to the session offer on the
        // main screen, and tableId is emptied.
        Assert.True(Until(() => Game.Active("session"), 10));
        Assert.True(Game.Active("MainScreen") && !Game.Active("table") && !Game.Active("seekingPopUp"));
        Assert.Equal(string.Empty, PGGameSparksManagerSnake.Instance.tableId);
        g.NoErrors();
    }

    [Fact]
    public void ChatShowsOnTheOtherDevice()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // The other device sends from dialog 2. Here the text must appear in bubble 2, and
            // there the dialog caption must be gone.
            d.Do("click UI_ManagerSnake.openChatDia 2", "type chatInput well played", "click PGGameSparksManagerSnake.sendMsg @chatInput");
            Assert.True(Until(() => Game.Active("chatBubble2") && Game.TextOf("chatBubble2") == "well played", 5));
            Assert.True(d.Shows("chatBubble2: well played") && !d.Shows("chatDia2Caption"), d.Log);
            NoErrors(g, d);
        }
    }

    [Fact]
    public void TheOpponentsProfileDuringAGame()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // Waits until the server holds the opponent's gold at 500 after the stake, so the
            // profile shows the updated value.
            Assert.True(Until(() => Info(server, g.Ui.oppoID)["gold"].ToString() == "500", 5));
            g.Do("click UI_ManagerSnake.showOtherProfile 2");
            Assert.True(Until(() => Game.TextOf("newcoinsText") == "500" && Game.TextOf("aiWin") == "0/0", 5));
            // The opponent's profile has no edit button, and this device's own profile from seat 0
            // has one.
            Assert.False(Game.Active("editBtn"));
            g.Do("click MyProfile.close", "click UI_ManagerSnake.showOtherProfile 0");
            Assert.True(Game.Active("editBtn"));
            NoErrors(g, d);
        }
    }

    [Fact]
    public void ConnectionTrouble()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // Within 0.2 s offline the game pauses with myNtwrError. finally turns Offline back on
            // even if the assert fails, because Settings is static and later tests would run
            // offline.
            StandIn.Settings.Offline = true;
            try
            {
                Run(0.2);
                Assert.True(Game.Active("myNtwrError") && UI_ManagerSnake.isPause);
            }
            finally
            {
                StandIn.Settings.Offline = false;
            }
            Run(0.2);
            Assert.False(Game.Active("myNtwrError") || UI_ManagerSnake.isPause);

            // The app goes to the background: it hears nothing from the opponent, who waits for it.
            Stopwatch away = Stopwatch.StartNew();
            // Pause(true) stands for the app going to the background. The other device shows that
            // it is waiting.
            Engine.Pause(true);
            Assert.True(Until(() => Game.Active("opoError"), 6));
            Assert.True(Until(() => d.Shows("waitingCaption"), 3), d.Log);
            // Away over 20 s, frames stopped as in the background: the opponent wins after 20 s, this device leaves.
            Assert.True(Until(() => away.Elapsed.TotalSeconds > 21.5 && d.Shows("winnerName:  You Win 1000 coins."), 26, false), d.Log);
            // Frames were not stepped during the long wait. On resume this device is at home, no
            // longer online, and the server has recorded one loss for it.
            Engine.Pause(false);
            Assert.True(Game.Active("MainScreen") && !Game.Active("playScreen") && !g.Ui.isOnline);
            Assert.True(Until(() => (int)Info(server, MyPref.getPlayerID())["lost_count"] == 1, 5));
            NoErrors(g, d);
        }
    }

    [Fact]
    public void LeavingAnOnlineGamePostsALoss()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // Leaving through the exit dialog sends this device home at once. The server then
            // records one loss within 5 s.
            g.Do("click UI_ManagerSnake.openExitPlay");
            Assert.True(Game.Active("exitPlay"));
            g.Do("click UI_ManagerSnake.yesPlay");
            Assert.True(Game.Active("MainScreen") && !Game.Active("playScreen") && !Game.Active("exitPlay") && !g.Ui.isOnline);
            Assert.True(Until(() => (int)Info(server, MyPref.getPlayerID())["lost_count"] == 1, 5));
            NoErrors(g, d);
        }
    }

    [Fact]
    public void FriendsListWithASavedFacebookToken()
    {
        string server = Servers.Start("1.0");
        // The first account logs in first, so the server knows one friend. The second account's
        // third start reuses the token saved in its folder.
        new Game(facebookUser: "Bob Roe", server: server).Do("click UI_ManagerSnake.fbLogin");
        Assert.True(Until(() => Game.Active("MainScreen"), 10));
        string prefs = Game.NewFolder();
        new Game(prefs, facebookUser: "Ann Lee", server: server).Do("click UI_ManagerSnake.fbLogin");
        Assert.True(Until(() => Game.Active("MainScreen") && MyPref.getFBToken() != string.Empty, 10));
        // Log is static, so finally turns it off again and later tests print no log lines.
        StandIn.Settings.Log = true;
        try
        {
            Game g = new Game(prefs, facebookUser: "Ann Lee", server: server);
            g.Do("click PGManagerSnake.frbdList");
            // Connected ("herere"), then the count of game friends: Bob.
            Assert.True(Until(() => g.Output.SkipWhile(l => l != "log: herere").Contains("log: 1"), 5), string.Join("\n", g.Output));
            g.NoErrors();
        }
        finally
        {
            StandIn.Settings.Log = false;
        }
    }

    [Fact]
    public void Packets_RollMoveAndTurnMirrored()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // This device rolls a 1. Both screens must show the face and the yellow piece on cell
            // 1, then the turn passes to peer 2, red.
            RollNext(1);
            g.Do("tap dice");
            Assert.True(Until(() => d.Shows("dice: shows 1"), 3), d.Log);
            Assert.True(Until(() => g.Show().Contains("yellowPuck: cell 1") && d.Shows("yellowPuck: cell 1"), 5), d.Log);
            Assert.True(Until(() => PGGameSparksManagerSnake.Instance.currentPeerr == 2 && d.Shows("redTurn: your turn"), 8), d.Log);

            d.Do("tap dice");
            MySnakePlayer other = Board.Players[2];
            // The opponent's roll arrives here as other.count, and this device's dice must show
            // that face. Then the turn returns to peer 1.
            Assert.True(Until(() => other.count > 0 && Face() == "dice: shows " + other.count, 5));
            Assert.True(d.Shows("dice: shows " + other.count), d.Log);
            Assert.True(Until(() => PGGameSparksManagerSnake.Instance.currentPeerr == 1 && d.Shows("yellowTurn: your turn"), 10), d.Log);
            NoErrors(g, d);
        }
    }

    [Fact]
    public void Packets_WinnerNamedByTheLoser()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // Shortened: this device misses its turns after a second; the fourth miss loses.
            Board.Players[0].maxTimer = 1;
            Stopwatch tap = Stopwatch.StartNew();
            Assert.True(Until(() =>
            {
                // The other device taps every half second so its own turns pass quickly while this
                // device's turns time out.
                if (tap.ElapsedMilliseconds > 500) { d.Do("tap dice"); tap.Restart(); }
                return Game.Active("winner");
            }, 60));
            // This device's name is shown as the loser. The other device wins 1000 and ends at
            // 1500 after going home.
            Assert.Equal(MyPref.getMyName(), Game.TextOf("loserTxt"));
            Assert.True(Until(() => d.Shows("winnerName:  You Win 1000 coins."), 5), d.Log);
            d.Do("click UI_ManagerSnake.onHome");
            Assert.True(Until(() => d.Shows("coinsText: 1500"), 5), d.Log);
            NoErrors(g, d);
        }
    }

    [Fact]
    public void Packets_DroppedPeerIsWaitedFor()
    {
        string server = Server();
        using (Device d = new Device(server))
        {
            Game g = Start(server, d);
            Meet(g, d);
            // The other device's pause command shows waiting here with disconnectedPeer 2. Resume
            // clears it, and the next roll still reaches that device.
            d.Do("pause");
            Assert.True(Until(() => Game.Active("waiting") && UI_ManagerSnake.isDisconnected, 5));
            Assert.Equal(2, g.Ui.disconnectedPeer);
            d.Do("resume");
            Assert.True(Until(() => !Game.Active("waiting") && !UI_ManagerSnake.isDisconnected, 5));
            RollNext(1);
            g.Do("tap dice");
            Assert.True(Until(() => d.Shows("yellowPuck: cell 1"), 6), d.Log);
            // A short disconnection must not end the game.
            Assert.False(Game.Active("winner"));
            NoErrors(g, d);
        }
    }
}
