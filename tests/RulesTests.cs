/*
 * Drives the board game's rules through the game's own player code. The private constructor starts
 * a two-player offline match in a given mode on a given board. Roll then sets and settles a dice
 * face by invoking the player's own methods through reflection, and Place puts a piece straight
 * onto a board cell. Each test checks piece fields, the shared turn state read through Progress,
 * and positions on the board. Every test finishes by calling NoErrors on a Game.
 */
using System.Reflection;
using Snake;
using UnityEngine;
using Xunit;

/// <summary>The rules of play, run through MySnakePlayer's own roll, choice and landing code.</summary>
public class RulesTests
{
    /// <summary>
    /// Each instance owns its Game. Tests that build a second RulesTests reach that match's game
    /// through t.g.
    /// </summary>
    readonly Game g;
    /// <summary>
    /// In the two-player setup, red is taken from index 2 of Players, not index 1.
    /// </summary>
    readonly MySnakePlayer yellow, red;
    /// <summary>
    /// Yellow's first child piece, which every single-piece test moves.
    /// </summary>
    readonly puckSnake piece;

    public RulesTests()
    {
        g = new Game();
    }

    /// <summary>
    /// The board is unlocked and selected in the prefs before the menu clicks, so the match opens
    /// on it. The mode number goes to closeMode, and onPlayerNo 2 with playWith2Pl sets up two
    /// players.
    /// </summary>
    RulesTests(int mode, int board) : this()
    {
        MyPref.setBoardUnlock(board);
        MyPref.setBoard(board);
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openMode false", "click UI_ManagerSnake.closeMode " + mode,
            "click UI_ManagerSnake.onPlayerNo 2", "click UI_ManagerSnake.playWith2Pl", "click UI_ManagerSnake.hideModePopUp");
        yellow = Game.Get<player_sc_Snake>().Players[0];
        red = Game.Get<player_sc_Snake>().Players[2];
        piece = yellow.transform.GetChild(0).GetComponent<puckSnake>();
    }

    /// <summary>
    /// Searches every instance method, public or not, for the first one whose name and parameter
    /// count both match, and invokes it with args. Overloads of equal count resolve to whichever
    /// GetMethods lists first. If no method matches, it throws MissingMethodException.
    /// </summary>
    static object Call(object target, string method, params object[] args)
    {
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (m.Name == method && m.GetParameters().Length == args.Length) return m.Invoke(target, args);
        }
        throw new System.MissingMethodException(method);
    }

    /// <summary>
    /// The current turn state, read fresh from player_sc_Snake on every access.
    /// </summary>
    player_sc_Snake.playerHandle Progress { get { return Game.Get<player_sc_Snake>().playerProgress; } }

    /// <summary>A roll showing this face, settled as dicestop settles it; then the player's choice.</summary>
    void Roll(MySnakePlayer p, int face)
    {
        // newangle fixes the face shown. The stop method is chosen by joining "stop" with
        // modeType, so mode 3 calls stop3.
        Call(p, "newangle", face);
        Call(p, "stop" + UI_ManagerSnake.modeType);
        // The player's choice runs only when settling left the turn at thinking. A refused or
        // repeated roll leaves some other state, so the choice is skipped.
        if (Progress == player_sc_Snake.playerHandle.thinking) p.thinking();
    }

    /// <summary>
    /// Opens the piece and sets it as the player's single open piece. previousCount is the child
    /// index of the board cell, so the piece's count and its position agree.
    /// </summary>
    void Place(puckSnake pk, int cell)
    {
        pk.isOpen = true;
        pk.player.openPuckCount = 1;
        pk.previousCount = cell;
        pk.transform.position = Game.Obj("board" + MyPref.getBoard()).transform.GetChild(cell).position;
    }

    /// <summary>
    /// Mode 1 opens only on a 1, onto index 0. Mode 2 waits after a 5, grants another roll after a
    /// 6, and then a 4 opens the piece onto index 3. Mode 3 opens on any face, so a 4 lands on
    /// index 3.
    /// </summary>
    [Fact]
    public void EachModeOpensAPieceWithItsOwnRoll()
    {
        RulesTests t = new RulesTests(1, 0);
        t.Roll(t.yellow, 6);
        Assert.False(t.piece.isOpen);
        t.Roll(t.yellow, 1);
        Assert.True(t.piece.isOpen);
        Assert.Equal(0, t.piece.previousCount);

        t = new RulesTests(2, 0);
        t.Roll(t.yellow, 5);
        Assert.False(t.piece.isOpen);
        Assert.Equal(player_sc_Snake.playerHandle.waiting, t.Progress);
        t.Roll(t.yellow, 6);
        Assert.Equal(player_sc_Snake.playerHandle.strike, t.Progress);
        t.Roll(t.yellow, 4);
        Assert.True(t.piece.isOpen);
        Assert.Equal(3, t.piece.previousCount);

        t = new RulesTests(3, 0);
        t.Roll(t.yellow, 4);
        Assert.True(t.piece.isOpen);
        Assert.Equal(3, t.piece.previousCount);
        g.NoErrors();
    }

    /// <summary>
    /// Two sixes keep the turn at strike with two stored faces. The third six clears diceNo and
    /// ends the turn with the piece still on 10. A later 6 then 2 moves it 10 + 8 = 18.
    /// </summary>
    [Fact]
    public void ASixRollsAgainAndTheThirdSixEndsTheTurn()
    {
        RulesTests t = new RulesTests(3, 0);
        t.Place(t.piece, 10);
        t.Roll(t.yellow, 6);
        t.Roll(t.yellow, 6);
        Assert.Equal(player_sc_Snake.playerHandle.strike, t.Progress);
        Assert.Equal(2, t.yellow.diceNo.Count);
        t.Roll(t.yellow, 6);
        Assert.Equal(player_sc_Snake.playerHandle.waiting, t.Progress);
        Assert.Empty(t.yellow.diceNo);
        Assert.Equal(10, t.piece.previousCount);

        t.Roll(t.yellow, 6);
        t.Roll(t.yellow, 2);
        Assert.Equal(18, t.piece.previousCount);
        t.g.NoErrors();
    }

    /// <summary>
    /// From index 96, a 5 would give 101, past the last index 99, so the piece stays and the turn
    /// passes. A 3 gives exactly 99, and yellow becomes the first winner.
    /// </summary>
    [Fact]
    public void ARollPastCell100IsRefusedAndAnExactOneWins()
    {
        RulesTests t = new RulesTests(1, 0);
        t.Place(t.piece, 96);
        t.Roll(t.yellow, 5);
        Assert.Equal(96, t.piece.previousCount);
        Assert.Equal(player_sc_Snake.playerHandle.waiting, t.Progress);
        t.Roll(t.yellow, 3);
        Assert.Equal(99, t.piece.previousCount);
        Assert.True(t.g.WaitFor(() => Game.Active("winner"), 10));
        Assert.Equal(t.yellow, Game.Get<player_sc_Snake>().winner[0]);
        t.g.NoErrors();
    }

    [Fact]
    public void APlayerWhoBankedAPieceRollsNoMore()
    {
        // Three players through ChoosePlayerSnake.on3Pl. The wait lets the match finish starting
        // before pieces are placed.
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.openMode false", "click UI_ManagerSnake.closeMode 1",
            "click ChoosePlayerSnake.on3Pl", "click ChoosePlayerSnake.playclick", "click UI_ManagerSnake.hideModePopUp", "wait 1.5");
        MySnakePlayer first = Game.Get<player_sc_Snake>().Players[0];
        Place(first.transform.GetChild(0).GetComponent<puckSnake>(), 96);
        // 96 + 3 reaches index 99, so the piece is banked and pottedCount becomes 1.
        Roll(first, 3);
        Assert.True(g.WaitFor(() => first.pottedCount == 1 && Progress == player_sc_Snake.playerHandle.strike, 10));
        // A tap on the frame the banked player is back at strike: the turn is skipped, not rolled.
        g.Do("tap dice");
        Assert.Equal(player_sc_Snake.playerHandle.waiting, Progress);
        g.NoErrors();
    }

    /// <summary>
    /// The columns are the board, a ladder's foot, its top, a snake's head and the snake's tail,
    /// all as cell indices.
    /// </summary>
    [Theory]
    [InlineData(0, 5, 35, 21, 4)]
    [InlineData(1, 12, 33, 21, 5)]
    [InlineData(2, 1, 39, 29, 12)]
    public void LaddersClimbAndSnakesSlideOnEachBoard(int board, int ladder, int top, int head, int tail)
    {
        RulesTests t = new RulesTests(3, board);
        t.Place(t.piece, ladder);
        // handleColliding acts on selectedpuckSnake, so the piece must be selected before the
        // landing is resolved directly.
        t.yellow.selectedpuckSnake = t.piece.gameObject;
        t.yellow.handleColliding();
        Assert.Equal(top, t.piece.previousCount);
        // previousCount jumps at once, but the piece moves to the top cell over several frames, so
        // the test waits.
        Assert.True(t.g.WaitFor(() => t.piece.transform.position == Game.Obj("board" + board).transform.GetChild(top).position, 10));

        t = new RulesTests(3, board);
        t.Place(t.piece, head);
        t.yellow.selectedpuckSnake = t.piece.gameObject;
        t.yellow.handleColliding();
        Assert.Equal(tail, t.piece.previousCount);
        // The slide clip is named from the head and board counted from 1. For board 0 and head 21,
        // that gives "22_1".
        Assert.Equal((head + 1) + "_" + (board + 1), t.piece.GetComponent<Animator>().currentClip);
        Assert.Contains("sound: snake bite", t.g.Output);
        t.g.NoErrors();
    }

    /// <summary>
    /// Red's piece and yellow's piece are both placed on index 14, and handleColliding is called
    /// for yellow.
    /// </summary>
    [Fact]
    public void PiecesOnOneCellSpreadApart()
    {
        RulesTests t = new RulesTests(3, 0);
        puckSnake other = t.red.transform.GetChild(0).GetComponent<puckSnake>();
        t.Place(other, 14);
        t.Place(t.piece, 14);
        t.yellow.selectedpuckSnake = t.piece.gameObject;
        t.yellow.handleColliding();
        Vector3 cell = Game.Obj("board0").transform.GetChild(14).position;
        float a = t.piece.transform.position.x - cell.x, b = other.transform.position.x - cell.x;
        // The pieces sit 0.9 apart on x. Each stays within 0.91 of the cell's centre, so they
        // straddle it.
        Assert.Equal(0.9f, System.Math.Abs(a - b), 3);
        Assert.True(System.Math.Abs(a) < 0.91f && System.Math.Abs(b) < 0.91f);
        t.g.NoErrors();
    }

    [Fact]
    public void FourMissedTurnsLoseAgainstTheBotButNotAgainstTheComputer()
    {
        // Player ID "1" is set before botPlay, and the winner's name is expected to start with
        // "Guest_".
        MyPref.setPlayerID("1");
        g.Do("click UI_ManagerSnake.playOfflineSc", "click UI_ManagerSnake.botPlay", "click UI_ManagerSnake.hideModePopUp");
        Assert.True(g.WaitFor(() => Game.Active("winner"), 90));
        Assert.StartsWith("Guest_", Game.TextOf("winnerTxt"));

        // The same 90 seconds against the computer must pass with no winner shown.
        Game c = OfflineTests.VsComputer(1);
        c.Wait(90);
        Assert.False(Game.Active("winner"));
        c.NoErrors();
    }

    [Fact]
    public void ReplayAndHomeResetTheBoard()
    {
        RulesTests t = new RulesTests(1, 0);
        t.Place(t.piece, 96);
        t.Roll(t.yellow, 3);
        Assert.True(t.g.WaitFor(() => Game.Active("winner"), 10));
        // replay must close the winner screen, close the piece, clear pottedCount and give the
        // turn back at strike.
        t.g.Do("click player_sc_Snake.replay", "wait 0.5");
        Assert.False(Game.Active("winner"));
        Assert.False(t.piece.isOpen);
        Assert.Equal(0, t.yellow.pottedCount);
        Assert.Equal(player_sc_Snake.playerHandle.strike, t.Progress);
        // A piece is opened mid-game so that onHome is seen closing it while leaving GM for the
        // main screen.
        t.Place(t.piece, 50);
        t.g.Do("click UI_ManagerSnake.onHome");
        Assert.False(t.piece.isOpen);
        Assert.False(Game.Active("GM"));
        Assert.True(Game.Active("MainScreen"));
        t.g.NoErrors();
    }
}
