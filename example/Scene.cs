// The game's scene, built in code as Unity would load it: every object the scripts' fields need,
// named after those fields, with the child structure the scripts index. Art is blank placeholders.
using System.Collections.Generic;
using Snake;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build makes every object in one pass, using the small helpers to create, parent and wire them;
/// later code reaches objects through the fields set here or by their names.
/// </summary>
public static class Scene
{
    /// <summary>
    /// World units per cell, used on both axes of CellPosition.
    /// </summary>
    public const float CellSize = 3f;

    /// <summary>
    /// worldPositionStays false keeps the local coordinates; a child under an inactive parent stays
    /// out of activeInHierarchy whatever its own flag.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Show prints any active, non-empty label together with its object name.
    /// </summary>
    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Add<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, Sprite sprite = null, bool active = true)
    {
        Image i = Add<Image>(Obj(name, parent, active));
        i.sprite = sprite;
        return i;
    }

    /// <summary>
    /// Fields start with the given text, empty by default, and Show prints them in brackets.
    /// </summary>
    static InputField Field(string name, GameObject parent, string text = "")
    {
        InputField f = Add<InputField>(Obj(name, parent));
        f.text = text;
        return f;
    }

    /// <summary>
    /// Each sprite is a blank 64 by 64 texture with a lower-left pivot; only the name differs, and
    /// Show prints that name for images.
    /// </summary>
    static Sprite Art(string name)
    {
        Sprite s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.zero);
        s.name = name;
        return s;
    }

    /// <summary>
    /// Panels start inactive unless asked otherwise, which keeps their captions out of Show until a
    /// script enables them; the caption child is named after the panel plus "Caption".
    /// </summary>
    static GameObject Panel(string name, string caption, bool active = false, bool animated = false)
    {
        GameObject go = Obj(name, null, active);
        if (animated) Add<Animator>(go);
        if (caption != null) Label(name + "Caption", go, caption);
        return go;
    }

    /// <summary>
    /// Calls make once per index, from 0 to n-1 in order; e.g. Many(4, i =&gt; Art("player " + (i +
    /// 1))) gives the sprites player 1 to player 4.
    /// </summary>
    static T[] Many<T>(int n, System.Func<int, T> make)
    {
        T[] a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    /// <summary>Cell i of a board: ten rows of ten, the first row left to right, the next back.</summary>
    public static Vector3 CellPosition(int i)
    {
        // Odd rows run backward. For i = 15, row 1 turns col 5 into 4, so x = (4 - 4.5) * 3 = -1.5
        // and y = (1 - 4.5) * 3 = -10.5. Cell 0 sits at (-13.5, -13.5) and cell 99 at (-13.5,
        // 13.5), which centres the board on the origin.
        int row = i / 10, col = i % 10;
        if (row % 2 == 1) col = 9 - col;
        return new Vector3((col - 4.5f) * CellSize, (row - 4.5f) * CellSize, 0);
    }

    /// <summary>
    /// The seat index picks each seat's colour name, puck sprite, avatar position and object name
    /// prefix.
    /// </summary>
    static readonly string[] Seats = { "yellow", "blue", "red", "green" };
    /// <summary>
    /// Seat 0 is bottom left, seat 1 top left, seat 2 top right and seat 3 bottom right.
    /// </summary>
    static readonly Vector3[] AvatarPos = { new Vector3(-12, -25, 0), new Vector3(-12, 25, 0), new Vector3(12, 25, 0), new Vector3(12, -25, 0) };

    /// <summary>Builds every object, then ends the load so Awake runs, as a scene load does.</summary>
    public static UI_ManagerSnake Build()
    {
        Engine.BeginLoad();

        GameObject cam = Obj("Main Camera");
        // Camera.main finds the camera by this tag, and Tap projects positions through
        // Camera.main.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // A half-height of 44 units keeps the avatars at y ±25 and the dice icon at y -32 in view;
        // the camera at z -10 sits in front of the board at z 0 and the background at z 5.
        Add<Camera>(cam).orthographicSize = 44;
        Add<CamScript>(cam);
        GameObject background = Obj("background");
        background.transform.position = new Vector3(0, 0, 5);
        Add<SpriteRenderer>(background).sprite = Art("background");
        Add<fitToScreen>(background);

        Sprite check = Art("check"), uncheck = Art("uncheck"), selected = Art("selected"), unselected = Art("unselected");
        // These are the four seat pucks plus a fifth named "empty puck"; UI_ManagerSnake and
        // ChoosePlayerSnake share this array.
        Sprite[] pucks = Many(5, i => Art(i < 4 ? Seats[i] + " puck" : "empty puck"));
        Sprite[] user = Many(4, i => Art("player " + (i + 1)));
        Sprite bot = Art("bot");

        // Sounds
        GameObject sound = Obj("SoundMGR");
        // Each AudioSource is its own child of SoundMGR; the clips set directly on fields get no
        // source here.
        SoundMGR soundMgr = Add<SoundMGR>(sound);
        soundMgr.music = Add<AudioSource>(Obj("music", sound));
        soundMgr.music.clip = new AudioClip("dice roll");
        soundMgr.source = Add<AudioSource>(Obj("source", sound));
        soundMgr.snake = Add<AudioSource>(Obj("snake", sound));
        soundMgr.snake.clip = new AudioClip("snake bite");
        soundMgr.ladder = Add<AudioSource>(Obj("ladder", sound));
        soundMgr.ladder.clip = new AudioClip("ladder climb");
        soundMgr.click = new AudioClip("click");
        soundMgr.win = new AudioClip("win");
        soundMgr.puck = new AudioClip("piece step");
        soundMgr.marnewali = new AudioClip("piece sent home");
        soundMgr.inSound = new AudioClip("piece home");

        // This one loading panel is shared by the web API, the main screen and the UI manager.
        GameObject loading = Panel("loading", "Loading...");
        Add<temp_rotation>(Obj("loadingMark", loading));

        // Web API
        GameServerAPI api = Add<GameServerAPI>(Obj("API_Manager"));
        api.loading = loading;
        // The log label lies under an inactive panel, so its text never reaches Show.
        api.msg = Label("apiLog", Obj("apiLogPanel", null, false), string.Empty);

        // Login, Ludo and title
        GameObject login = Panel("LoginScreen", "Login: guest (loginGuest), Facebook (fbLogin), play without login (playOfflineSc)");
        // Of all the panels, only this one starts active, and it has no caption.
        GameObject snakeLadder = Panel("SnakeLadder", null, true);
        GameObject ludo = Panel("LudoScreen", "Ludo");

        // Main screen
        GameObject main = Panel("MainScreen", "Main screen");
        MainScreenSnake ms = Add<MainScreenSnake>(main);
        ms.API_Manager = api;
        ms.loading = loading;
        ms.xpText = Label("xpText", main, "0");
        ms.coinsText = Label("coinsText", main, "0");
        ms.nameText = Label("nameText", main, string.Empty);
        ms.countryText = Label("countryText", main, string.Empty);
        // The profile picture starts hidden; UI_ManagerSnake later gets this same Image as
        // profile_pic.
        ms.profile_pic = Img("profile_pic", main, null, false);
        ms.flag = Img("flag", main);
        ms.popUp = Panel("updatePopUp", "A new version is available: update the app");
        // The free-spin hint is created active and then switched off, so it starts hidden.
        GameObject spinW = Label("spinW", main, "Free spin: watch a video (showADMOBVDO)").gameObject;
        spinW.SetActive(false);
        // The API writes coins into the same Text that the main screen shows.
        api.coin = ms.coinsText;

        // Profile and avatars
        GameObject profile = Panel("profile", null);
        MyProfile mp = Add<MyProfile>(profile);
        mp.API_Manager = api;
        mp.profile = Obj("profileInfo", profile);
        mp.newnameText = Label("newnameText", mp.profile, "-");
        mp.newcoinsText = Label("newcoinsText", mp.profile, "-");
        mp.newcountryText = Label("newcountryText", mp.profile, "-");
        mp.totalWining = Label("totalWining", mp.profile, "-");
        mp.gameWin = Label("gameWin", mp.profile, "-/-");
        mp.aiWin = Label("aiWin", mp.profile, "-");
        mp.rankTxt = Label("rankTxt", mp.profile, "-");
        mp.newPIc = Img("newPIc", mp.profile);
        mp.load = Obj("profileLoad", profile, false);
        mp.editBtn = Label("editBtn", mp.profile, "Edit avatar (openAvatar)").gameObject;
        mp.chooseAvatr = Obj("chooseAvatr", profile, false);
        // Three avatar rows with ids "1" to "3" are built, each with a Button and a row_avatar
        // that points back at the chooser object and the main screen.
        for (int i = 1; i <= 3; i++)
        {
            GameObject row = Obj("avatar" + i, mp.chooseAvatr);
            Add<Button>(row);
            row_avatar ra = Add<row_avatar>(row);
            ra.API = api;
            ra.image = Img("avatarImage" + i, row, Art("avatar " + i));
            ra.id = i.ToString();
            ra.picUrl = "http://api.example/avatars/" + i + ".png";
            ra.o = mp.chooseAvatr;
            ra.sc = ms;
        }
        // The main screen gets the profile's own labels and picture, so both scripts write to the
        // same objects.
        ms.newnameText = mp.newnameText;
        ms.newcoinsText = mp.newcoinsText;
        ms.newcountryText = mp.newcountryText;
        ms.totalWining = mp.totalWining;
        ms.gameWin = mp.gameWin;
        ms.aiWin = mp.aiWin;
        ms.newPIc = mp.newPIc;

        // Spin wheel
        GameObject spinWheel = Panel("spinWheel", "Daily spin (spin @spinBtn)");
        Spinner spinner = Add<Spinner>(spinWheel);
        // The spinner is given this child's transform as its wheel, and the claim label starts
        // hidden.
        spinner.wheel = Obj("wheel", spinWheel).transform;
        spinner.spinBtn = Obj("spinBtn", spinWheel);
        spinner.dailyText = Label("dailyText", spinWheel, "Your Spin is ready");
        spinner.lowerText = Label("lowerText", spinWheel, "Tap Spin");
        spinner.claim = Label("claim", spinWheel, "Claim (claimPrize)");
        spinner.claim.gameObject.SetActive(false);
        ms.spinWheel = spinWheel;

        // Board and pieces
        GameObject board = Obj("board");
        SpriteRenderer boardSprite = Add<SpriteRenderer>(board);
        GameObject grid = Obj("grid");
        // Four boards of 100 cells sit under one grid, each board naming its cells cell0 to
        // cell99, so "cell5" matches four objects and Find's #n suffix picks among the active
        // ones.
        for (int b = 0; b < 4; b++)
        {
            GameObject g = Obj("board" + b, grid);
            for (int c = 0; c < 100; c++) Obj("cell" + c, g).transform.localPosition = CellPosition(c);
        }

        // GM starts inactive, so the dice and the seat players under it are not active in
        // hierarchy until a script turns it on.
        GameObject gm = Obj("GM", null, false);
        player_sc_Snake ps = Add<player_sc_Snake>(gm);
        ps.grid = grid;
        ps.ludoSprite = boardSprite;
        ps.boards = Many(4, i => Art("board " + i));
        ps.flag = new GameObject[0];
        // Each seat's dice spot is its avatar shifted 8 units, right for seats 0 and 1 and left
        // for seats 2 and 3; e.g. seat 0 gives (-12, -25) + (8, 0) = (-4, -25, 0).
        ps.dicePos = Many(4, i => AvatarPos[i] + new Vector3(i == 0 || i == 1 ? 8 : -8, 0, 0));

        GameObject diceObj = Obj("dice", gm, false);
        diceObj.tag = "dice";
        Add<BoxCollider>(diceObj).size = new Vector3(4, 4, 4);
        // dice3D scales the dice around this maxScale, between 0.8 and 1.2 times it while pulsing.
        Add<dice3D>(diceObj).maxScale = 1;
        ps.dice = diceObj;

        // A top-level inactive object, handed to every seat as its prefab.
        GameObject diceIcon = Obj("diceIcon", null, false);
        diceIcon.transform.position = new Vector3(-6, -32, 0);
        Add<SpriteRenderer>(diceIcon);
        Add<dice>(diceIcon);
        Sprite[] faces = Many(6, i => Art("dice " + (i + 1)));
        // Four empty-slot sprites in one array that all seats share.
        Sprite[] empty = Many(4, i => Art("empty slot"));

        GameObject playScreen = Panel("playScreen", "Game: tap dice");
        ps.Players = new MySnakePlayer[4];
        ps.playersAvatar = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Inside each avatar, Frame holds Inner, and Inner holds PicHolder with the picture,
            // then Ring, Badge and a hidden Flag; the turn label and the arrow start hidden.
            GameObject av = Obj(Seats[i] + "Avatar", playScreen, false);
            av.transform.position = AvatarPos[i];
            GameObject frame = Obj(Seats[i] + "Frame", av);
            GameObject inner = Obj(Seats[i] + "Inner", frame);
            GameObject picHolder = Obj(Seats[i] + "PicHolder", inner);
            Img(Seats[i] + "Pic", picHolder, user[i]);
            Obj(Seats[i] + "Ring", inner);
            Obj(Seats[i] + "Badge", inner);
            Img(Seats[i] + "Flag", inner, null, false);
            Label(Seats[i] + "Turn", av, "your turn").gameObject.SetActive(false);
            // The seat name is a TextMesh, which Show prints once it is non-empty.
            TextMesh nameMesh = Add<TextMesh>(Obj(Seats[i] + "Name", av));
            Obj(Seats[i] + "Arrow", av, false);
            ps.playersAvatar[i] = av;

            // Player objects are named by seat colour alone and start inactive under GM.
            GameObject pl = Obj(Seats[i], gm, false);
            MySnakePlayer p = Add<MySnakePlayer>(pl);
            p.myPuck1 = pl;
            p.dice = diceObj;
            p.plyer = ps;
            p.name = nameMesh;
            p.tag = Seats[i];
            // Indices 0 to 99 span the 100 cells of each board.
            p.startIndex = 0;
            p.endHome = 99;
            p.prefab = diceIcon;
            p.cubeValue = faces;
            p.sprite = pucks[i];
            p.empty = empty;
            p.maxTimer = 10;
            p.fill = Img(Seats[i] + "Fill", av);
            p.dices = Obj(Seats[i] + "Dices", av);
            // pottedPuck gets a single SpriteRenderer, on the seat's Home child.
            p.pottedPuck = new[] { Add<SpriteRenderer>(Obj(Seats[i] + "Home", av)) };
            ps.Players[i] = p;

            // Each seat has one piece, tagged with its colour, with a radius-1 circle collider and
            // a disabled Animator.
            GameObject piece = Obj(Seats[i] + "Puck", pl);
            piece.tag = Seats[i];
            Add<SpriteRenderer>(piece).sprite = pucks[i];
            Add<CircleCollider2D>(piece).radius = 1f;
            Add<Animator>(piece).enabled = false;
            puckSnake pk = Add<puckSnake>(piece);
            pk.tag = Seats[i];
            pk.player = p;
            pk.startIndex = 0;
            pk.endIndex = 99;
            pk.maxScale = 1;
            // Pieces start 5 units from their avatar toward the board: seats 1 and 2 at y 25 move
            // down and seats 0 and 3 move up, so seat 2 starts at (12, 20, 0). All four
            // puckInitPos entries hold that spot.
            Vector3 start = AvatarPos[i] + new Vector3(0, i == 1 || i == 2 ? -5 : 5, 0);
            pk.puckInitPos = new[] { start, start, start, start };
            pk.puckSprite = new Sprite[0];
            pk.particle = Obj(Seats[i] + "Particle", piece, false);
            piece.transform.localPosition = start;
        }

        // The game's screens and pop-ups
        GameObject ui = Obj("UI_Manager");
        UI_ManagerSnake m = Add<UI_ManagerSnake>(ui);
        m.isAd = true;
        m.soundMgr = soundMgr;
        m.API_Manager = api;
        m.GM = gm;
        m.MainScreen = main;
        m.LoginScreen = login;
        m.SnakeLadder = snakeLadder;
        m.LudoScreen = ludo;
        m.spinW = spinW;
        m.spinWheel = spinWheel;
        m.profile = profile;
        m.profile_pic = ms.profile_pic;
        m.loading = loading;
        m.board = board;
        m.gridBoard = grid;
        m.pucks = pucks;
        m.user = user;
        m.bot = bot;
        // The seat controller and the UI manager reference each other.
        ps.uiManager = m;

        m.playScreen = playScreen;
        m.modeScreen = Panel("modeScreen", "Mode: 1 opens on a 1, 2 opens on a 6, 3 any roll (closeMode 1/2/3)");
        m.exitDia = Panel("exitDia", "Quit the app?");
        // exitPlay, NetworkError, both settings panels and playerChoose are the panels built with
        // an Animator.
        m.exitPlay = Panel("exitPlay", "Leave the game? (yesPlay / closeExitDia)", false, true);
        m.feedbackScreen = Panel("feedbackScreen", "Feedback (sendFeedback @feedbackT)");
        m.feedbackT = Field("feedbackT", m.feedbackScreen);
        m.waiting = Panel("waiting", "Waiting for the opponent...");
        m.startPopup = Panel("startPopup", "Game starts!");
        // startPopup, errorJoin and NetworkError carry autoDismiss.
        Add<autoDismiss>(m.startPopup);
        m.seekingPopUp = Panel("seekingPopUp", "Searching for an opponent...");
        m.readyPopUp = Panel("readyPopUp", "Opponent found, get ready");
        m.myNtwrError = Panel("myNtwrError", "Your connection is lost");
        m.opoError = Panel("opoError", "Opponent's connection is weak");
        m.jonTableObj = Panel("jonTableObj", "Joining the table...");
        m.plOfln = Panel("plOfln", "Play offline");
        m.freePopUp = Panel("freePopUp", "Free coins: watch a video (showADMOBVDO)");
        m.session = Panel("session", "Nobody joined your table");
        m.session2 = Panel("session2", "No opponent found: search again? (onYesSession)");
        m.errorJoin = Panel("errorJoin", "Enter a table code first");
        m.noCoins = Panel("noCoins", "Not enough coins");
        m.help = Panel("help", "Help: roll the dice, climb ladders, avoid snakes, reach 100");
        Add<autoDismiss>(m.errorJoin);

        m.modePopUp = Panel("modePopUp", null);
        // Once moved under the play screen, the mode pop-up can be active in hierarchy only while
        // the play screen is.
        m.modePopUp.transform.SetParent(m.playScreen.transform, false);
        GameObject modes = Obj("modes", m.modePopUp);
        Label("mode1", modes, "Mode 1: a 1 opens your piece");
        Label("mode2", modes, "Mode 2: a 6 opens your piece, a 6 rolls again");
        Label("mode3", modes, "Mode 3: any roll opens your piece, a 6 rolls again");

        m.colorChoose = Panel("colorChoose", null);
        m.colorText = Label("colorText", m.colorChoose, "Choose your color");
        m.PlayerName = Field("PlayerName", m.colorChoose, "Player 1");
        // Each colour label's caption gives the seat index to pass to onSelectColor.
        m.colors = Many(4, i => Label("color" + i, m.colorChoose, Seats[i] + " (onSelectColor " + i + ")").gameObject);
        m.colorChoose2 = Panel("colorChoose2", "Two players (playWith2Pl)");
        m.plName = Field("plName", m.colorChoose2, "Player 1");
        m.opName = Field("opName", m.colorChoose2, "Player 2");

        // Winner and rank
        m.winner = Panel("winner", null);
        // Winner details sit under win, which is hidden at first, while the rank list sits beside
        // it under winner.
        m.win = Obj("win", m.winner, false);
        m.winTx = Label("winTx", m.win, string.Empty);
        m.winnerName = Label("winnerName", m.win, string.Empty);
        m.winnerPuck = Img("winnerPuck", m.win);
        m.wnT1 = Label("wnT1", m.win, string.Empty);
        m.wnT2 = Label("wnT2", m.win, string.Empty);
        m.winnerTxt = Label("winnerTxt", m.win, string.Empty);
        m.loserTxt = Label("loserTxt", m.win, string.Empty);
        m.winnerPic = Img("winnerPic", m.win);
        m.loserPic = Img("loserPic", m.win);
        m.rank = Obj("rank", m.winner);
        // Labels rank1 to rank4 are created, with the captions "#1" to "#4" beside them.
        m.winners = Many(4, i => Label("rank" + (i + 1), m.rank, string.Empty));
        m.rankText = Many(4, i => Label("rankText" + (i + 1), m.rank, "#" + (i + 1)).gameObject);
        m.retry = Label("retry", m.winner, "Play again (replay) / Home (onHome)").gameObject;
        m.winnerTexts = new[] { "Well played!", "Great game!", "Champion!" };
        m.looserText = new[] { "Better luck next time" };

        // Chats
        m.chats = Many(4, i => Obj("chat" + i, null, false));
        m.chatsDia = Many(4, i => Panel("chatDia" + i, "Chat: type chatInput, then sendMsg @chatInput"));
        // Bubbles start inactive under the play screen, each holding one empty label; the chat
        // objects above are top-level and inactive too.
        m.chatTexts = Many(4, i =>
        {
            GameObject bubble = Obj("chatText" + i, m.playScreen, false);
            Label("chatBubble" + i, bubble, string.Empty);
            return bubble;
        });
        // Only the first chat dialog holds the chatInput label, which commands reach by name.
        Label("chatInput", m.chatsDia[0], string.Empty);
        Add<hideChatOuter>(Obj("chatBackdrop"));

        // Network error notice: the text sits three levels below its first child.
        m.NetworkError = Panel("NetworkError", null, false, true);
        Add<autoDismiss>(m.NetworkError);
        Label("NetworkErrorText", Obj("NetworkErrorInner", Obj("NetworkErrorBox", m.NetworkError)), string.Empty);

        // Settings, in the main screen and in a game
        m.settingScreen = SettingsPanel("settingScreen", check, uncheck);
        // The two settings panels are built alike, and the name prefix keeps their image objects
        // apart for Find.
        m.settingScreen2 = SettingsPanel("settingScreen2", check, uncheck);

        // Bet and private table
        m.betScreen = Panel("betScreen", "Bet (onPlus / onMinus, onlinePl)");
        Bet bet = Add<Bet>(m.betScreen);
        bet.text = Label("betText", m.betScreen, "500");
        bet.winAMount = Label("winAMount", m.betScreen, "1000");
        // plus starts shown and min hidden, with the bet at 500 and the win at 1000.
        bet.plus = Obj("plus", m.betScreen);
        bet.min = Obj("min", m.betScreen, false);
        m.table = Panel("table", "Private table: share your code (shareCode @tableText) or join one (joinTable @joinCode)");
        m.tableText = Label("tableText", m.table, string.Empty);
        // The join-code field is stored in no script field; it is reached by name, e.g. through an
        // @joinCode argument.
        Field("joinCode", m.table);
        Label("rateDia", Obj("rateHolder", null), "Rate us (RateUS @rateDia)").gameObject.SetActive(false);

        // Choose players for a local game
        m.playerChoose = Panel("playerChoose", "Players: on2Pl / on3Pl / on4Pl, type the names, playclick", false, true);
        ChoosePlayerSnake cp = Add<ChoosePlayerSnake>(m.playerChoose);
        cp.pl2 = Img("pl2", m.playerChoose);
        cp.pl3 = Img("pl3", m.playerChoose);
        cp.pl4 = Img("pl4", m.playerChoose);
        cp.selected = selected;
        cp.unselected = unselected;
        cp.pucks = pucks;
        cp.GM = gm;
        cp.parent = Obj("rows", m.playerChoose).transform;
        // The row prefab is a top-level inactive object with a puck image, a name field held by
        // playerRow, and an "empty seat" label.
        GameObject rowPrefab = Obj("playerRow", null, false);
        playerRow pr = Add<playerRow>(rowPrefab);
        Img("rowPuck", rowPrefab);
        pr.name = Field("rowName", rowPrefab);
        Label("rowEmpty", rowPrefab, "empty seat");
        cp.prefab = rowPrefab;

        // Boards to choose and buy
        m.chooseBoardScreen = Panel("chooseBoardScreen", "Boards: next / prevs, choose, buyClik, closeBoard");
        ChooseBoardSnake cb = Add<ChooseBoardSnake>(m.chooseBoardScreen);
        cb.boards = Many(4, i => Obj("boardChoice" + i, m.chooseBoardScreen));
        // Four board positions, all left at the origin.
        cb.boardPos = new Vector3[4];
        cb.click = Img("chosen", m.chooseBoardScreen);
        cb.check = check;
        cb.uncheck = uncheck;
        cb.nextI = Obj("nextI", m.chooseBoardScreen);
        // The previous arrow and the buy button start hidden, and the price label sits under buy.
        cb.prevI = Obj("prevI", m.chooseBoardScreen, false);
        cb.buy = Obj("buy", m.chooseBoardScreen, false);
        Label("price", cb.buy, "0");

        // Online play
        GameObject online = Obj("PGManager");
        PGManagerSnake pgm = Add<PGManagerSnake>(online);
        pgm.seeking = m.seekingPopUp;
        // This log label sits under an inactive panel, and the sparks manager's two log fields
        // share it with PGManagerSnake.
        pgm.te = Label("PGManagerLog", Obj("PGManagerLogPanel", null, false), string.Empty);
        PGGameSparksManagerSnake gsm = Add<PGGameSparksManagerSnake>(Obj("PGGameSparksManager"));
        gsm.logs = pgm.te;
        gsm.logs2 = pgm.te;

        // The load ends only after every field is set, and then the UI manager is returned.
        Engine.EndLoad();
        return m;
    }

    /// <summary>
    /// Image objects are named after the panel, and only the second notification image starts with
    /// the check sprite.
    /// </summary>
    static GameObject SettingsPanel(string name, Sprite check, Sprite uncheck)
    {
        GameObject go = Panel(name, "Settings: setSound, setVibr, setNotification, setNotification2, logout, closeSettings", false, true);
        Settings s = Add<Settings>(go);
        s.check = check;
        s.uncheck = uncheck;
        s.sound = Img(name + "Sound", go);
        s.vib = Img(name + "Vibration", go);
        s.notification = Img(name + "Notification", go);
        s.notification2 = Img(name + "Notification2", go, check);
        return go;
    }
}
