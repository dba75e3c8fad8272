using Facebook.Unity;
using Firebase.Messaging;
using GameSparks.Api.Responses;
using GoogleMobileAds.Api;
using Snake;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ManagerSnake : MonoBehaviour{
    public string BannerAndroid = string.Empty;
    public string BanneriOS = string.Empty;
    public string FullAndroid= string.Empty;
    public string FulliOS = string.Empty;
    public string vdoAndroid = string.Empty;
    public string vdoiOS = string.Empty;
    public static string fcmToken = "1";


    public GameObject spinW;
    public bool isAd;
    public GameObject GM;
    public GameObject MainScreen;
    public GameObject playScreen;
    public GameObject colorChoose;
    public GameObject modeScreen;
    public GameObject exitDia;
    public GameObject exitPlay;
    public GameObject colorChoose2;
    public GameObject chooseBoardScreen;
    public GameObject playerChoose;
    public GameObject winner;
    public GameObject win;
    public GameObject rank;
    public GameObject settingScreen;
    public GameObject settingScreen2;
    public GameObject feedbackScreen;
    public GameObject LoginScreen;
    public GameObject waiting;
    public GameObject modePopUp;
    public GameObject startPopup;
    public GameObject[] colors;
    public Text colorText;
    public Text winnerName;
    public Text[] winners;
    public GameObject[] rankText;
    public Image winnerPuck;
    public Image winnerPic;
    public Image loserPic;
    public Text winnerTxt;
    public Text loserTxt;
    private string onlineOpponentName;
    private string oppoUrl;
    public Sprite[] pucks;
    public InputField PlayerName;
    public InputField plName;
    public InputField opName;
    public GameObject seekingPopUp;
    public string[] winnerTexts;
    public string[] looserText;
    public Text wnT1, wnT2,winTx;
    public static bool isPause;
    public GameObject betScreen;
    public GameObject board;
    public GameObject gridBoard;
    public GameObject SnakeLadder;
    public GameObject LudoScreen;
    public GameObject[] chats;
    public GameObject[] chatsDia;
    public GameObject[] chatTexts;
    public SoundMGR soundMgr;

    public static int modeType = 3;
    private static int NextAdCounter = 3;
    public int MaxPlayer;
    int count;

    public BannerView bannerView;

    public enum ScreenState
    {
        MainScreen,
        BoardScreen,
        ColorScreen,
        PlayerScreen,
        SettingScreen,
        GamePlayScreen,
        TableScreen,
        ModeScreen,
        FeedbackScreen
    }
    public UI_ManagerSnake.ScreenState screenState;
    public Text temp;

    bool modeFromAI;

    public GameObject myNtwrError;
    public GameObject opoError;
    public GameObject table;
    public Text tableText;
    public GameObject jonTableObj;
    private string botName = string.Empty;
    public GameObject plOfln;
    private string fb_id = string.Empty;
    public GameObject freePopUp;
    public RewardBasedVideoAd rewardBasedVideo;

    public GameObject spinWheel;
    float tim;
    public bool isWithAI;
    public Sprite bot;
    public Sprite[] user;
    public bool isOnline;
    public GameObject readyPopUp;
    public InputField feedbackT;
    public GameObject retry;
    public GameObject session,session2;
    public static bool isBot;
    public bool isTable;
    public GameObject errorJoin;
    public GameObject noCoins;
    string fullName;
    public GameObject loading;
    private string viaText = string.Empty;
    private string fbToken = string.Empty;
    public GameServerAPI API_Manager;
    public Image profile_pic;
    public GameObject NetworkError;
    public GameObject help;
    public GameObject profile;
    public string oppoID;
    public string oppoAI;
    public static bool isDisconnected;
    
    public int disconnectedPeer = -1;
    public string playerPrefsKey = "Country";
    string country = "India";
    void Awake() {
        if (!FB.IsInitialized)
        {// Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else {
            FB.ActivateApp();// Already initialized, signal an app activation App Event

        }
               
    }
    static int counter;
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token");
        fcmToken = token.Token;
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
        UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();// Signal an app activation App Event
        }
        else
        {
            UnityEngine.Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void openMode(bool isAi)
    {
        modeFromAI = isAi;
        screenState = ScreenState.ModeScreen;
        modeScreen.SetActive(true);
    }
    public void closeMode(int index)
    {
        modeType = index;
        modeScreen.SetActive(false);
        if (modeFromAI)
            playWithAI();
        else
            playOffline();
    }
    void Start() {
        getGeographicalCoordinates();
        INIT();
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }
    public void showModePopUp() {
        Time.timeScale = 0;
        modePopUp.SetActive(true);
        modePopUp.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        modePopUp.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        modePopUp.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        
        modePopUp.transform.GetChild(0).GetChild(modeType - 1).gameObject.SetActive(true);
    }

    public void hideModePopUp() {
        Time.timeScale = 1;
        modePopUp.SetActive(false);
    }

    public void showMyNtwrkError() {
        if (!myNtwrError.activeSelf) {
            myNtwrError.SetActive(true);
            isPause = true;
        }
    }

    public void hideMyNtwrkError() {
        if (myNtwrError.activeSelf) {
            myNtwrError.SetActive(false);
            isPause = false;
        }
    }

    public void showOpoNtwrkError() {
        if (HasConnection()) {
            if (!opoError.activeSelf & !waiting.activeSelf & !winner.activeSelf) {
                opoError.SetActive(true);
                isPause = true;
            }

        }
        else {
            opoError.SetActive(false);
        }
    }

    public void hideOpoNtwrkError() {
        if (opoError.activeSelf) {
            opoError.SetActive(false);
            isPause = false;
        }
    }

    public void openTable() {
        screenState = ScreenState.TableScreen;
        string pass = generatePasword();
        PGGameSparksManagerSnake.Instance.tableId = pass;
        tableText.text = pass;

        table.SetActive(true);
        PGManagerSnake.Instance.AuthCall2();
    }
    public void joinTable(InputField s) {
        if (s.text == string.Empty) {
            errorJoin.SetActive(true);
        }
        else {
            jonTableObj.SetActive(true);
            PGGameSparksManagerSnake.Instance.tableId = s.text;
            PGManagerSnake.Instance.AuthCall2();
            s.text = string.Empty;

        }
    }

    void INIT()
    {
        Time.timeScale = 1;
        GM.SetActive(false);
        playScreen.SetActive(false);
        colorChoose.SetActive(false);
        settingScreen.SetActive(false);
        hideModePopUp();
        RequestBanner();
        RequestRewardBasedVideo();
        RequestInterstitial();
        if (HasConnection())
        {
            plOfln.SetActive(false);
        }
        else
        {
            plOfln.SetActive(true);
        }
        if (MyPref.getOnline()==string.Empty)
        {
            LoginScreen.SetActive(true);
            this.MainScreen.SetActive(false);
            showBanner();
        }
        else
        {
            LoginScreen.SetActive(false);
          openMainscreen();
        }
    }
    public void showFreePopUp()
    {
        freePopUp.SetActive(true);
    }
    public void showADMOBVDO() {
        freePopUp.SetActive(false);
        showVdo(false);
        showLodedVdo();
    }

    private void RequestRewardBasedVideo()
    {
        #if UNITY_ANDROID
        string adUnitId=vdoAndroid ;
        #elif UNITY_IPHONE
        string adUnitId = vdoiOS;
        #else
        string adUnitId = vdoAndroid;

        #endif
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
        rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;

    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        spinW.SetActive(true);
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
        Time.timeScale = 1;
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        spinWheel.SetActive(true);
        RequestRewardBasedVideo();
        Time.timeScale = 1;
    }
    void showLodedVdo() {

        spinW.SetActive(false);
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else if(interstitial != null && interstitial.IsLoaded()) {
            interstitial.Show();
           API_Manager.updateGold(500);

        }
    }

    public void playOfflineSc() {
        LoginScreen.SetActive(false);
        openMainscreen();
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            onBack();
        }

    }
    public void logout() {
        closeSettings();
        MyPref.setOnline(string.Empty);
        LoginScreen.SetActive(true);
        this.MainScreen.SetActive(false);
        showBanner();
    }
    public void onBack()
    {

        switch (screenState)
        {
            case ScreenState.MainScreen:
                if (seekingPopUp.activeSelf)
                    seekingPopUp.SetActive(false);
                else
                    openExitDia();
                 break;
            case ScreenState.ColorScreen:
                closeColor();
                break;
            case ScreenState.ModeScreen:
                modeScreen.SetActive(false);
                screenState = ScreenState.MainScreen;
                break;
            case ScreenState.TableScreen:
                isTable = false;
                table.SetActive(false);
                screenState = ScreenState.MainScreen;
                jonTableObj.SetActive(false);
                if (seekingPopUp.activeSelf)
                    seekingPopUp.SetActive(false);
                showIntrestitial();
                break;
            case ScreenState.PlayerScreen:
                closePlr();
                break;
            case ScreenState.BoardScreen:
                closeBoard();
                break;
            case ScreenState.SettingScreen:
                closeSettings();
                break;
            case ScreenState.GamePlayScreen:
                openExitPlay();
                break;
            case ScreenState.FeedbackScreen:
                closeFeedback();
                break;
        }
    }

    void openMainscreen() {
        hideBanner();
        this.MainScreen.GetComponent<MainScreenSnake>().INIT();
        this.MainScreen.SetActive(true);
        screenState = ScreenState.MainScreen;
    }
    public void playWithAI()
    {
        soundMgr.playClick();
        isWithAI = true;
        showBanner();
        this.MainScreen.SetActive(false);
        colorText.text = "Choose your color";

        colorChoose.SetActive(true);
        screenState = ScreenState.ColorScreen;
    }
    public void playOffline()
    {
        soundMgr.playClick();
        isWithAI = false;
        showBanner();
        this.MainScreen.SetActive(false);
        screenState = ScreenState.PlayerScreen;
        playerChoose.GetComponent<Animator>().Play("ChoosePlayer", -1, 0);
        playerChoose.SetActive(true);
    }
    public void openLudo()
    {
        SnakeLadder.SetActive(false);
        LudoScreen.SetActive(true);
        openMainscreen();
    }
    public void onPlayerNo(int index)
    {
        soundMgr.playClick();
        MaxPlayer = index;
       
        count = 0;
        playerChoose.SetActive(false);
        
            if (index == 2)
            {
                plName.text = "Player 1";
                opName.text = "Player 2";
                colorChoose2.SetActive(true);
            }
            else
            {
                colorChoose.SetActive(true);
            }
        PlayerName.text = "Player 1";
        colorText.text = "Choose Player 1 puck color and Name";

        screenState = ScreenState.ColorScreen;
    }

    public void opponentReady(int my,int opponent,string opponentName,string profilePic,string Flagurl) {
        seekingPopUp.SetActive(false);
        table.SetActive(false);
        onlineOpponentName = opponentName;
        oppoUrl = profilePic;
        modeType = 1;
        MyPref.setBoard(1);
        readyPopUp.SetActive(false);
        isPause = false;
        PGGameSparksManagerSnake.Instance.playerReady = true;
        jonTableObj.SetActive(false);
        if (!GM.activeSelf) {
            readyPopUp.SetActive(false);
            
            PGGameSparksManagerSnake.Instance.onReadyClk(opponent, my, MyPref.getMyName(), MyPref.getprofilePicURL(),MyPref.getPlayerID(),MyPref.getAICOUNT()+"/"+MyPref.getAICOUNTTOTAL(),MyPref.getFlagURL());
            GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[my];
            GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[opponent];

            GM.SetActive(true);
            if (my != 0)
            {

                Camera.main.transform.eulerAngles = Vector3.forward * 180;
                board.transform.eulerAngles = Vector3.forward * 180;
                gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[my].name.transform.eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[opponent].name.transform.eulerAngles = Vector3.forward * 180;
            }
            else
            {
                Camera.main.transform.eulerAngles = Vector3.forward * 0;
                board.transform.eulerAngles = Vector3.forward * 0;
                gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().Players[my].name.transform.eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().Players[opponent].name.transform.eulerAngles = Vector3.forward * 0;
            }



            StartCoroutine(isDownloading(profilePic, user[opponent], GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>()));
            StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[my], GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>()));

            StartCoroutine(isDownloading(MyPref.getFlagURL(), user[my], GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Image>()));
            StartCoroutine(isDownloading(Flagurl, user[opponent], GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Image>()));

            seekingPopUp.SetActive(false);
            soundMgr.playClick();
            isOnline = true;
            MaxPlayer = 2;
            GM.GetComponent<player_sc_Snake>().Players[my].isPlayer = true;
            GM.GetComponent<player_sc_Snake>().Players[my].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[my].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[my].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[my].name.text = "You";
            GM.GetComponent<player_sc_Snake>().Players[my].INIT();
            chats[my].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[opponent].isPlayer = true;
            GM.GetComponent<player_sc_Snake>().Players[opponent].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[opponent].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[opponent].name.text = opponentName;
            GM.GetComponent<player_sc_Snake>().Players[opponent].INIT();
            GM.GetComponent<player_sc_Snake>().PlayerIndex = my;
            GM.GetComponent<player_sc_Snake>().startingPlayer = 0; //starting
            GM.GetComponent<player_sc_Snake>().INIT();
            Time.timeScale = 1;
        
            showBanner();

            this.MainScreen.SetActive(false);
            playScreen.SetActive(true);
            startPopup.SetActive(true);
            screenState = ScreenState.GamePlayScreen;
        }
    }

    string generatePasword() {
        string allowedChars = "0123456789";
        string pass = string.Empty;

        for (int i = 0; i < 5; i++) {
            int randInt = UnityEngine.Random.Range(0, allowedChars.Length);
            pass += allowedChars[randInt];
        }
        return pass;
    }
    public void playOnline(int my,int opponent, int starting, string profilePic, string opponentName, string oId, string oAI, string Flagurl)
    {
        PGGameSparksManagerSnake.Instance.playerReady = true;
        modeType = 1;
        MyPref.setBoard(1);
        onlineOpponentName = opponentName;
        oppoUrl = profilePic;
        GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[my];
        jonTableObj.SetActive(false);
        GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[opponent];

        GM.SetActive(true);
        table.SetActive(false);
        if (my != 0)
        {

            Camera.main.transform.eulerAngles = Vector3.forward * 180;
            board.transform.eulerAngles = Vector3.forward * 180;
            gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 180;
            GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
            GM.GetComponent<player_sc_Snake>().Players[my].name.transform.eulerAngles = Vector3.forward * 180;
            GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
            GM.GetComponent<player_sc_Snake>().Players[opponent].name.transform.eulerAngles = Vector3.forward * 180;
        }
        else
        {
            Camera.main.transform.eulerAngles = Vector3.forward * 0;
            board.transform.eulerAngles = Vector3.forward * 0;
            gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 0;
            GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
            GM.GetComponent<player_sc_Snake>().Players[my].name.transform.eulerAngles = Vector3.forward * 0;
            GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
            GM.GetComponent<player_sc_Snake>().Players[opponent].name.transform.eulerAngles = Vector3.forward * 0;
        }
		
        StartCoroutine(isDownloading(MyPref.getFlagURL(), user[my], GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Image>()));
        StartCoroutine(isDownloading(Flagurl, user[opponent], GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Image>()));
        StartCoroutine(isDownloading(profilePic, user[opponent], GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>()));
        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[my], GM.GetComponent<player_sc_Snake>().playersAvatar[my].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>()));
        seekingPopUp.SetActive(false);
        readyPopUp.SetActive(true);
        
        soundMgr.playClick();
        isOnline = true;
        PGGameSparksManagerSnake.Instance.onReadyClk(opponent, my, MyPref.getMyName(), MyPref.getprofilePicURL(), MyPref.getPlayerID(), MyPref.getAICOUNT() + "/" + MyPref.getAICOUNTTOTAL(),MyPref.getFlagURL());
        isPause = false;
       
        MaxPlayer = 2;
        GM.GetComponent<player_sc_Snake>().Players[my].isPlayer = true;
        GM.GetComponent<player_sc_Snake>().Players[my].isPlayable = true;
        GM.GetComponent<player_sc_Snake>().Players[my].gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[my].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[my].name.text = "You";
        GM.GetComponent<player_sc_Snake>().Players[my].INIT();
        chats[my].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[opponent].isPlayer = true;
        GM.GetComponent<player_sc_Snake>().Players[opponent].isPlayable = true;
        GM.GetComponent<player_sc_Snake>().Players[opponent].gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[opponent].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[opponent].name.text = opponentName;
        GM.GetComponent<player_sc_Snake>().Players[opponent].INIT();
        GM.GetComponent<player_sc_Snake>().PlayerIndex = my;
        GM.GetComponent<player_sc_Snake>().startingPlayer = starting;
        GM.GetComponent<player_sc_Snake>().INIT();
        Time.timeScale = 1;
        showBanner();
        this.MainScreen.SetActive(false);
        playScreen.SetActive(true);
        startPopup.SetActive(true);
        screenState = ScreenState.GamePlayScreen;
    }
    public void botPlay() {
        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], GM.GetComponent<player_sc_Snake>().playersAvatar[0].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>()));
        isBot = true;
        GM.SetActive(true);
        API_Manager.updateGold(-Bet.coin);
        retry.SetActive(false);
        showBanner();
        this.MainScreen.SetActive(false);
        chats[0].SetActive(true);
        MaxPlayer = 2;
        isWithAI = true;
        Bet.coin *= 2;
        GM.GetComponent<player_sc_Snake>().Players[0].isPlayer = true;
        GM.GetComponent<player_sc_Snake>().Players[0].isPlayable = true;
        GM.GetComponent<player_sc_Snake>().Players[0].gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[0].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[0].name.text = "You";
        GM.GetComponent<player_sc_Snake>().Players[0].INIT();
        GM.GetComponent<player_sc_Snake>().myIndex = 0;
        int ind = 2;
        GM.GetComponent<player_sc_Snake>().Players[ind].isPlayer = false;
        GM.GetComponent<player_sc_Snake>().Players[ind].isPlayable = true;
        GM.GetComponent<player_sc_Snake>().Players[ind].gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[ind].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[ind].INIT();
        GM.GetComponent<player_sc_Snake>().playersAvatar[ind].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[2];
        botName = "Guest_" + UnityEngine.Random.Range(1000, 9999);
        GM.GetComponent<player_sc_Snake>().Players[ind].name.text = botName;
        GM.GetComponent<player_sc_Snake>().PlayerIndex = 0;
        GM.GetComponent<player_sc_Snake>().startingPlayer =0;
        GM.GetComponent<player_sc_Snake>().INIT();
        GM.SetActive(true);
        Time.timeScale = 1;
        colorChoose.SetActive(false);
        showModePopUp();
        playScreen.SetActive(true);
        screenState = ScreenState.GamePlayScreen;
        seekingPopUp.SetActive(false);
    }
    public void onSelectColor(int index)
    {
       
        GM.GetComponent<player_sc_Snake>().playersAvatar[index].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[index];
        hideChatDia();
        chats[0].SetActive(false);
        chats[1].SetActive(false);
        chats[2].SetActive(false);
        chats[3].SetActive(false);

        soundMgr.playClick();
        if (isWithAI)
        {
            Bet.coin = 500;
            MaxPlayer = 2;
            GM.GetComponent<player_sc_Snake>().Players[index].isPlayer = true;
            GM.GetComponent<player_sc_Snake>().Players[index].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[index].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[index].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[index].name.text = "You";
            GM.GetComponent<player_sc_Snake>().Players[index].INIT();
            GM.GetComponent<player_sc_Snake>().myIndex = index;
            int others = (index + 2) % 4;
            if (index != 0 && index != 3)
            {

                Camera.main.transform.eulerAngles = Vector3.forward * 180;
                board.transform.eulerAngles = Vector3.forward * 180;
                gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().playersAvatar[index].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[index].name.transform.eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().playersAvatar[others].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[others].name.transform.eulerAngles = Vector3.forward * 180;
            }
            else
            {
                Camera.main.transform.eulerAngles = Vector3.forward * 0;
                board.transform.eulerAngles = Vector3.forward * 0;
                gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().playersAvatar[index].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().Players[index].name.transform.eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().playersAvatar[others].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
                GM.GetComponent<player_sc_Snake>().Players[others].name.transform.eulerAngles = Vector3.forward * 0;
            }
            StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[index], GM.GetComponent<player_sc_Snake>().playersAvatar[index].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>()));
            GM.GetComponent<player_sc_Snake>().Players[others].isPlayer = false;
            GM.GetComponent<player_sc_Snake>().Players[others].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[others].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[others].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[others].INIT();
            GM.GetComponent<player_sc_Snake>().playersAvatar[others].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = bot;
            GM.GetComponent<player_sc_Snake>().Players[others].name.text = "BOT";
            GM.GetComponent<player_sc_Snake>().PlayerIndex = index;
            GM.GetComponent<player_sc_Snake>().startingPlayer = index;
            GM.GetComponent<player_sc_Snake>().INIT();
            GM.SetActive(true);
            Time.timeScale = 1;
            colorChoose.SetActive(false);
            showModePopUp();
            playScreen.SetActive(true);
            MyPref.setAICOUNTTOTAL();
            screenState = ScreenState.GamePlayScreen;
        }
        else if (MaxPlayer == 2)
        {
            GM.GetComponent<player_sc_Snake>().Players[index].isPlayer = true;
            GM.GetComponent<player_sc_Snake>().Players[index].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[index].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[index].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[index].INIT();
            GM.GetComponent<player_sc_Snake>().Players[index].name.text = PlayerName.text;
            int others = (index + 2) % 4;
            PlayerName.text = "Player 2";
            GM.GetComponent<player_sc_Snake>().Previous.Add(GM.GetComponent<player_sc_Snake>().Players[index]);
            GM.GetComponent<player_sc_Snake>().Players[others].isPlayer = true;
            GM.GetComponent<player_sc_Snake>().Players[others].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[others].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[others].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[others].name.text = PlayerName.text;
            GM.GetComponent<player_sc_Snake>().Players[others].INIT();
            GM.GetComponent<player_sc_Snake>().Previous.Add(GM.GetComponent<player_sc_Snake>().Players[others]);
            GM.GetComponent<player_sc_Snake>().startingPlayer = index;
            GM.GetComponent<player_sc_Snake>().INIT();
            GM.SetActive(true);
            Time.timeScale = 1;
            colorChoose.SetActive(false);
            showModePopUp();
            playScreen.SetActive(true);
            screenState = ScreenState.GamePlayScreen;
            if (others == 1 || others == 2)
            {
                GM.GetComponent<player_sc_Snake>().playersAvatar[others].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[others].name.transform.eulerAngles = Vector3.forward * 180;
            }
            else if (index == 1 || index == 2)
            {
                GM.GetComponent<player_sc_Snake>().playersAvatar[index].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[index].name.transform.eulerAngles = Vector3.forward * 180;
            }

        }
        else
        {
            if (index == 1 || index == 2)
            {
                GM.GetComponent<player_sc_Snake>().playersAvatar[index].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
                GM.GetComponent<player_sc_Snake>().Players[index].name.transform.eulerAngles = Vector3.forward * 180;
            }
            GM.GetComponent<player_sc_Snake>().Players[index].isPlayer = true;
            GM.GetComponent<player_sc_Snake>().Players[index].isPlayable = true;
            GM.GetComponent<player_sc_Snake>().Players[index].gameObject.SetActive(true);
            GM.GetComponent<player_sc_Snake>().playersAvatar[index].SetActive(true);
            GM.GetComponent<player_sc_Snake>().Players[index].INIT();
            GM.GetComponent<player_sc_Snake>().Previous.Add(GM.GetComponent<player_sc_Snake>().Players[index]);
            colors[index].SetActive(false);
            count++;
            GM.GetComponent<player_sc_Snake>().Players[index].name.text = PlayerName.text;
            PlayerName.text = "Player " + (count + 1);
            colorText.text = "Choose Player " + (count + 1) + " puck color and name";
            if (count >= MaxPlayer)
            {
                GM.GetComponent<player_sc_Snake>().startingPlayer = index;
                GM.GetComponent<player_sc_Snake>().INIT();
                GM.SetActive(true);
                Time.timeScale = 1;
                colorChoose.SetActive(false);
                showModePopUp();
                playScreen.SetActive(true);
                screenState = ScreenState.GamePlayScreen;
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i].SetActive(true);
                }
            }
        }
       

       
    }
    public void playWith2Pl()
    {
        GM.GetComponent<player_sc_Snake>().playersAvatar[0].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[0];
        GM.GetComponent<player_sc_Snake>().playersAvatar[2].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = user[2];
        hideChatDia();
        GM.SetActive(true);
        chats[0].SetActive(false);
        chats[1].SetActive(false);
        chats[2].SetActive(false);
        chats[3].SetActive(false);

        soundMgr.playClick();
        GM.GetComponent<player_sc_Snake>().Players[0].isPlayer = true;
        GM.GetComponent<player_sc_Snake>().Previous.Add( GM.GetComponent<player_sc_Snake>().Players[0]);
        GM.GetComponent<player_sc_Snake>().Players[0].isPlayable = true;
        GM.GetComponent<player_sc_Snake>().Players[0].gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[0].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[0].INIT();
        GM.GetComponent<player_sc_Snake>().myIndex = 0;
        GM.GetComponent<player_sc_Snake>().Players[0].name.text = plName.text;
        GM.GetComponent<player_sc_Snake>().Players[2].isPlayer = true;
        GM.GetComponent<player_sc_Snake>().Players[2].isPlayable = true;
        GM.GetComponent<player_sc_Snake>().Players[2].gameObject.SetActive(true);
        GM.GetComponent<player_sc_Snake>().playersAvatar[2].SetActive(true);
        GM.GetComponent<player_sc_Snake>().Players[2].INIT();
        GM.GetComponent<player_sc_Snake>().Players[2].name.text = opName.text;
        GM.GetComponent<player_sc_Snake>().playersAvatar[2].transform.GetChild(0).eulerAngles = Vector3.forward * 180;
        GM.GetComponent<player_sc_Snake>().Players[2].name.transform.eulerAngles = Vector3.forward * 180;
        GM.GetComponent<player_sc_Snake>().Previous.Add(GM.GetComponent<player_sc_Snake>().Players[2]);
        GM.GetComponent<player_sc_Snake>().startingPlayer = 0;
        GM.GetComponent<player_sc_Snake>().INIT();
        GM.SetActive(true);
        Time.timeScale = 1;
        colorChoose2.SetActive(false);
        showModePopUp();
        playScreen.SetActive(true);
        screenState = ScreenState.GamePlayScreen;
    }
    public void openSettings()
    {
        soundMgr.playClick();
        if (!settingScreen.activeSelf)
        {
            settingScreen.GetComponent<Animator>().Play("Setting", -1, 0);
            settingScreen.SetActive(true);
        }
        screenState = ScreenState.SettingScreen;
    }
    public void openSettings2()
    {
        soundMgr.playClick();
        if (!settingScreen2.activeSelf)
        {
            settingScreen2.GetComponent<Animator>().Play("Setting", -1, 0);
            settingScreen2.SetActive(true);
            if(isBot)
            { }
            else
            if (!isOnline)
                isPause = true;
        }
    }
    public void closeSettings()
    {
        soundMgr.playClick();
        settingScreen.SetActive(false);
        settingScreen2.SetActive(false);
        isPause = false;
    }

    public void openBoardChoose()
    {
        soundMgr.playClick();
        chooseBoardScreen.SetActive(true);
        screenState = ScreenState.BoardScreen;
    }
    public void openFeedback()
    {
        soundMgr.playClick();
        if (!feedbackScreen.activeSelf)
        {

            feedbackScreen.SetActive(true);
        }
        screenState = ScreenState.FeedbackScreen;
       
    }

    public void closeFeedback()
    {
        soundMgr.playClick();
        feedbackT.text = string.Empty;
        feedbackScreen.SetActive(false);
        screenState = ScreenState.MainScreen;
    }
    public void openExitPlay()
    {
        soundMgr.playClick();
        if (!isBot && !isOnline)
            isPause = true;

        exitPlay.SetActive(true);
        exitPlay.GetComponent<Animator>().Play("Setting", -1, 0);
    }
    public void openExitDia()
    {
        Application.Quit();
    }
    public void closeExitDia()
    {
        soundMgr.playClick();
        exitPlay.SetActive(false);
        exitDia.SetActive(false);
        isPause = false;
    }
    public void yes()
    {
        Application.Quit();
        closeExitDia();
    }
    public void yesPlay()
    {
        if (isOnline) {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("player_id", MyPref.getPlayerID());
            dict.Add("level", "0");
            dict.Add("xp", "0");

            dict.Add("earn_gold", "0");
            dict.Add("winning_status", "0");
            string url = "http://www.snakeladder.example/snakeladder/v1/public/player/result";
            API_Manager.POST(url, dict, response2);
        }
        PGGameSparksManagerSnake.Instance.DisconnectUser();
        closeExitDia();
        onHome();
       
    }
    public void closeBoard()
    {
        soundMgr.playClick();
        chooseBoardScreen.SetActive(false);
        openMainscreen();
        screenState = ScreenState.MainScreen;
    }
    public void closeColor()
    {
        soundMgr.playClick();
        colorChoose.SetActive(false);
        colorChoose2.SetActive(false);
        openMainscreen();
      
       
    }
    public void closePlr()
    {
        soundMgr.playClick();
        playerChoose.SetActive(false);
        openMainscreen();
      
    }
    public void onlineWin(string name,string winnerTag) {
        if (isOnline) {
            waiting.SetActive(false);
            soundMgr.playWin();
            GM.SetActive(false);
            playScreen.SetActive(false);
            winner.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                rankText[i].SetActive(false);
            }
            retry.SetActive(false);
            win.SetActive(true);
            rank.SetActive(false);

            if (name == "You")
            {
                winTx.text = string.Empty;
                winnerName.text = string.Empty;
                string puck = string.Empty;
                if (winnerTag == "red")
                {
                    puck = "yellow";
                }
                else if (winnerTag == "yellow")
                {
                    puck = "red";
                }
                else if (winnerTag == "green")
                {
                    puck = "blue";
                }
                else if (winnerTag == "blue")
                {
                    puck = "green";
                }
                winnerTxt.text = onlineOpponentName;
                StartCoroutine(isDownloading(oppoUrl, user[0], winnerPic));
                loserTxt.text = MyPref.getMyName();
                StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], loserPic));
            }
            else
            {
                winTx.text = "Yeah!";
                winnerName.text = " You Win " + (Bet.coin * 2) + " coins.";
                API_Manager.updateGold(Bet.coin*2);

                winnerTxt.text = MyPref.getMyName();
                StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], winnerPic));
                loserTxt.text = onlineOpponentName;
                StartCoroutine(isDownloading(oppoUrl, user[0], loserPic));
            }
        }
    }
    public void winnerScreen(List<MySnakePlayer> players)
    {
       
            if (!winner.activeSelf)
            {
                PGGameSparksManagerSnake.Instance.playerReady = false;
                waiting.SetActive(false);
                hideMyNtwrkError();
                hideOpoNtwrkError();

                soundMgr.playWin();
                GM.SetActive(false);

                playScreen.SetActive(false);


                winner.SetActive(true);
                for (int i = 0; i < 4; i++)
                {
                    rankText[i].SetActive(false);
                }
                if (isWithAI)
                {
                    win.SetActive(true);
                    rank.SetActive(false);
                    if (players[0].name.text == "You")
                    {
                        winTx.text = "Yeah!";
                        winnerName.text = " You Win " +Bet.coin+" coins.";
                        winnerPuck.sprite = getPuck(players[0].tag);
                        wnT1.text = winnerTexts[UnityEngine.Random.Range(0, winnerTexts.Length)];
                        wnT2.text = winnerTexts[UnityEngine.Random.Range(0, winnerTexts.Length)];
                       
                        if (MyPref.getPlayerID()!=string.Empty&& HasConnection()) {
                            API_Manager.updateGold(Bet.coin);
                        } else {
                            MyPref.setCoins(Bet.coin);
                        }

                        winnerTxt.text = MyPref.getMyName();
                        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], winnerPic));
                        loserTxt.text = "BOT";
                        loserPic.sprite = bot;
                        MyPref.setAICOUNT();
                    }
                    else if (botName!=string.Empty && players[0].name.text == botName) {
                        winTx.text = string.Empty;
                        winnerName.text = string.Empty;
                        string puck = string.Empty;
                        if (players[0].tag == "red")
                        {
                            puck = "yellow";
                        }
                        else if (players[0].tag == "yellow")
                        {
                            puck = "red";
                        }
                        else if (players[0].tag == "green")
                        {
                            puck = "blue";
                        }
                        else if (players[0].tag == "blue")
                        {
                            puck = "green";
                        }
                        winnerTxt.text = botName;
                        winnerPic.sprite = user[0];
                        
                        loserTxt.text = MyPref.getMyName();
                        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], loserPic));
                    }
                    else if (players[0].name.text == "BOT") 
                    {
                        winTx.text = string.Empty;
                        winnerName.text = string.Empty;
                        string puck = string.Empty;
                        if (players[0].tag == "red")
                        {
                            puck = "yellow";
                        }
                        else if (players[0].tag == "yellow")
                        {
                            puck = "red";
                        }
                        else if (players[0].tag == "green")
                        {
                            puck = "blue";
                        }
                        else if (players[0].tag == "blue")
                        {
                            puck = "green";
                        }
                        winnerTxt.text="BOT";
                        winnerPic.sprite = bot;
                        loserTxt.text = MyPref.getMyName();
                        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], loserPic));
                    }

                    else
                    {
                        winTx.text = "Yeah!";
                        winnerName.text = " You Win " + Bet.coin + " coins.";
                        winnerPuck.sprite = getPuck(players[0].tag);
                        wnT1.text = winnerTexts[UnityEngine.Random.Range(0, winnerTexts.Length)];
                        wnT2.text = winnerTexts[UnityEngine.Random.Range(0, winnerTexts.Length)];
                       
                        if (MyPref.getPlayerID() != string.Empty && HasConnection()) {
                            API_Manager.updateGold(Bet.coin);
                        } else {
                            MyPref.setCoins(Bet.coin);
                        }
                        winnerTxt.text = MyPref.getMyName();
                        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], winnerPic));
                        loserTxt.text = "BOT";
                        loserPic.sprite = bot;
                        MyPref.setAICOUNT();
                    }
                }
               else if (isOnline) {
                    if (!win.activeSelf)
                    {
                        PGGameSparksManagerSnake.Instance.setWinner(players[0].name.text, players[0].tag);
                    }
                        retry.SetActive(false);
                        win.SetActive(true);
                        rank.SetActive(false);

                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("player_id", MyPref.getPlayerID());
                        dict.Add("level", "0");
                        dict.Add("xp", "0");
                        string url = "http://www.snakeladder.example/snakeladder/v1/public/player/result";
                        if (players[0].name.text != "You")
                        {
                            winTx.text = string.Empty;
                            winnerName.text = string.Empty;
                            string puck = string.Empty;
                            if (players[0].tag == "red")
                            {
                                puck = "yellow";
                            }
                            else if (players[0].tag == "yellow")
                            {
                                puck = "red";
                            }
                            else if (players[0].tag == "green")
                            {
                                puck = "blue";
                            }
                            else if (players[0].tag == "blue")
                            {
                                puck = "green";
                            }

                            dict.Add("earn_gold", "0");
                            dict.Add("winning_status", "0");
                            winnerTxt.text = onlineOpponentName;
                            StartCoroutine(isDownloading(oppoUrl, user[0], winnerPic));
                            loserTxt.text = MyPref.getMyName();
                            StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], loserPic));
                        }
                        else
                        {
                            winTx.text = "Yeah!";
                            winnerName.text = " You Win " + (Bet.coin * 2) + " coins.";
                            dict.Add("earn_gold", "" + (Bet.coin * 2));
                            dict.Add("winning_status", "1");

                            winnerTxt.text = MyPref.getMyName();
                        StartCoroutine(isDownloading(MyPref.getprofilePicURL(), user[0], winnerPic));
                        loserTxt.text = onlineOpponentName;
                        StartCoroutine(isDownloading(oppoUrl, user[0], loserPic));
                    }
                        API_Manager.POST(url, dict, response2);
                   
                    

                }
                else
                {
                    wnT1.text = winnerTexts[UnityEngine.Random.Range(0, winnerTexts.Length)];
                    wnT2.text = winnerTexts[UnityEngine.Random.Range(0, winnerTexts.Length)];
                    if (players.Count == 1)
                    {
                        winTx.text = "Winner is";
                        win.SetActive(true);
                        rank.SetActive(false);
                        winnerPuck.enabled = true;
                        winnerPuck.sprite = getPuck(players[0].tag);
                        winnerName.text = players[0].name.text;
                    }
                    else
                    {
                        win.SetActive(false);
                        rank.SetActive(true);
                        for (int i = 0; i < players.Count; i++)
                        {
                            winners[i].text = players[i].name.text;
                            rankText[i].SetActive(true);
                        }
                    }
                }
            }
     
    }
    public void showSession2() {
        session2.SetActive(true);
    }
    public void showSession()
    {
        session.SetActive(true);
    }
    public void hideSession() {
        session2.SetActive(false);
    }
    public void onYesSession()
    {
        hideSession();
        PGManagerSnake.Instance.AuthCall(true);
    }
    void response2() { }

    
    public void openChatDia(int index) {
        chatsDia[index].SetActive(true);
    }
    public void showMsg(int index, string msg)
    {
        chatTexts[index].SetActive(true);
        chatTexts[index].transform.GetChild(0).gameObject.GetComponent<Text>().text = msg;
    }
    public void showVdo(bool later) {
        freePopUp.SetActive(false);
        noCoins.SetActive(false);
    }

    public void hideChatDia() {
        chatsDia[0].SetActive(false);
        chatsDia[1].SetActive(false);
        chatsDia[2].SetActive(false);
        chatsDia[3].SetActive(false);
    }
    public void onHome()
    {
        startPopup.SetActive(false);
        soundMgr.StopWin();
        PGGameSparksManagerSnake.Instance.myTimer = 0;
        PGGameSparksManagerSnake.Instance.DisconnectUser();
        PGGameSparksManagerSnake.Instance.playerReady = false;
        errorJoin.SetActive(false);
        jonTableObj.SetActive(false);
        readyPopUp.SetActive(false);
        hideWaitingdia();
        hideOpoNtwrkError();
        hideMyNtwrkError();
        closeSettings();
        botName = string.Empty;
        isBot = false;
        isOnline = false;
        isWithAI = false;
        isPause = false;
        isTable = false;
        retry.SetActive(true);
        chats[0].SetActive(false);
        chats[1].SetActive(false);
        chats[2].SetActive(false);
        chats[3].SetActive(false);

        chatsDia[0].SetActive(false);
        chatsDia[1].SetActive(false);
        chatsDia[2].SetActive(false);
        

        chatsDia[3].SetActive(false);

        Camera.main.transform.eulerAngles = Vector3.forward * 0;
        board.transform.eulerAngles = Vector3.forward * 0;
        gridBoard.transform.GetChild(MyPref.getBoard()).eulerAngles = Vector3.forward * 0;
        GM.GetComponent<player_sc_Snake>().playersAvatar[2].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
        GM.GetComponent<player_sc_Snake>().Players[2].name.transform.eulerAngles = Vector3.forward * 0;
        GM.GetComponent<player_sc_Snake>().playersAvatar[0].transform.GetChild(0).eulerAngles = Vector3.forward * 0;
        GM.GetComponent<player_sc_Snake>().Players[0].name.transform.eulerAngles = Vector3.forward * 0;

        showIntrestitial();
        screenState = ScreenState.MainScreen;
        for (int i = 0; i < GM.GetComponent<player_sc_Snake>().Players.Length; i++)
        {
            GM.GetComponent<player_sc_Snake>().Players[i].isPlayable = false;
            GM.GetComponent<player_sc_Snake>().Players[i].gameObject.SetActive(false);
            GM.GetComponent<player_sc_Snake>().playersAvatar[i].SetActive(false);
            GM.GetComponent<player_sc_Snake>().Players[i].name.text = string.Empty;
        }
        GM.GetComponent<player_sc_Snake>().playersAvatar[0].transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);
        GM.GetComponent<player_sc_Snake>().playersAvatar[2].transform.GetChild(0).GetChild(0).GetChild(3).gameObject.SetActive(false);

        GM.GetComponent<player_sc_Snake>().replay();
        GM.SetActive(false);
        Time.timeScale = 1;
        openMainscreen();
        playScreen.SetActive(false);
        colorChoose.SetActive(false);
    }

    public void openTableScreen()
    {
        if (HasConnection())
        {
            if (this.MainScreen.GetComponent<MainScreenSnake>().isAvailableUpdate)
            {
                this.MainScreen.GetComponent<MainScreenSnake>().popUp.SetActive(true);
            }
            else
            {
                isTable = true;
                openBet();
            }
        }
        else
        {
            NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
            NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
            NetworkError.SetActive(true);
        }
    }

    public void openBet()
    {
        if (HasConnection())
        {
            if (this.MainScreen.GetComponent<MainScreenSnake>().isAvailableUpdate)
            {
                this.MainScreen.GetComponent<MainScreenSnake>().popUp.SetActive(true);
            }
            else
            {
                betScreen.SetActive(true);
                betScreen.GetComponent<Bet>().reset();
                Bet.coin = 500;
            }
        }
        else
        {
            NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
            NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
            NetworkError.SetActive(true);
        }
    }
    public void onlinePl()
    {
        if (isTable)
        {
            betScreen.SetActive(false);
            if (Bet.coin > MyPref.getCoins())
            {
                noCoins.SetActive(true);
            }
            else
                openTable();
           
        }
        else
        {
            betScreen.SetActive(false);
            if (Bet.coin > MyPref.getCoins())
            {
                noCoins.SetActive(true);
            }
            else
                PGManagerSnake.Instance.AuthCall(true);
        }
    }
    Sprite getPuck(string name)
    {
        if (name == "red")
        {
            return pucks[2];
        }
        else if (name == "yellow")
        {
            return pucks[0];
        }
        else if (name == "blue")
        {
            return pucks[1];
        }
        else if (name == "green")
        {
            return pucks[3];
        }
        else
        {
            return null;
        }
    }

    public void fbLogin() {
        if (HasConnection())
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
            viaText = "fb";
        }
        else
        {
            NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
            NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
            NetworkError.SetActive(true);
        }
    }


    public void loginGuest() {
        if (HasConnection())
        {
            loading.SetActive(true);
            viaText = "guest";
            loginGS();
        }
        else
        {
            NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
            NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
            NetworkError.SetActive(true);
        }
    }

    void AuthCallback(ILoginResult result) {
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            FB.API("/me/picture?redirect=false", HttpMethod.GET, ProfilePhotoCallback);
            FB.API("/me?fields=first_name,last_name,email", HttpMethod.GET, delegate (IGraphResult graphResult) {
                if (!string.IsNullOrEmpty(graphResult.Error))
                {
                    Debug.Log("could not get email address");
                }
                else
                {


                    fbToken = aToken.TokenString;
                    string firstName = graphResult.ResultDictionary["first_name"] as string;
                    string lastName = graphResult.ResultDictionary["last_name"] as string;

                    fullName = firstName + " " + lastName;
                    fb_id = aToken.UserId;
                    loading.SetActive(true);
                    MyPref.setFbToken(fbToken);
                    loginGS();
                }
            });
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }
 
    void ProfilePhotoCallback(IGraphResult result) {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            IDictionary data = result.ResultDictionary["data"] as IDictionary;
            string url = data["url"] as string;
            MyPref.setprofilePicURL(url);
            Debug.Log(url);
            StartCoroutine(isDownloading(url, profile_pic));
        }

    }
    IEnumerator isDownloading(string url, Image imageToDisplay)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        // Wait for download to complete
        yield return www;

        imageToDisplay.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    }
    IEnumerator isDownloading(string url, Sprite defaultIm, Image imageToDisplay)
    {
        WWW www = new WWW(url);
        // Wait for download to complete
        yield return www;
        if (www.error == null)
            imageToDisplay.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        else
            imageToDisplay.sprite = defaultIm;
    }
    IEnumerator intoSprite(string url, Sprite imageToDisplay)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        // Wait for download to complete
        yield return www;

        imageToDisplay = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    }
    public string DeviceOS {

        get {
            switch (Application.platform) {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                    return "WINDOWS";
                case RuntimePlatform.IPhonePlayer:
                    return "2";
                case RuntimePlatform.Android:
                    return "1";
                default:
                    return "UNKNOWN";
            }
        }
    }
    private void loginGS() {
       
            if (viaText == "fb")
            {
                new GameSparks.Api.Requests.FacebookConnectRequest().SetAccessToken(fbToken)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("fb_id", fb_id);
                        dict.Add("full_name", fullName);
                        dict.Add("player_id", MyPref.getPlayerID() == string.Empty ? "-1" : MyPref.getPlayerID());

                        dict.Add("profile_pic",MyPref.getprofilePicURL());
                        dict.Add("country_name", country.ToLower());
                        dict.Add("device_id", SystemInfo.deviceUniqueIdentifier.ToString());
                        dict.Add("device_platform", DeviceOS);
                        dict.Add("gamespark_id", response.UserId);
                        MyPref.setPlayerGSID( response.UserId);

                        string url = "http://www.snakeladder.example/snakeladder/v1/public/player/login_facebook";
                    loading.SetActive(true);
                    API_Manager.POST(url, dict, registerResponse);
                    }
                    else
                    {
                        loading.SetActive(false);
                        NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Network Error, Play Offline ";
                        NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
                        NetworkError.SetActive(true);
                        plOfln.SetActive(true);
                    }
                });
            }

        else {
            new GameSparks.Api.Requests.DeviceAuthenticationRequest()
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Dictionary<string, string> dict = new Dictionary<string, string>();

                    dict.Add("fcm_id", fcmToken);
                    dict.Add("country_name", country);
                    dict.Add("device_id", SystemInfo.deviceUniqueIdentifier.ToString());
                    dict.Add("device_platform", DeviceOS);
                    dict.Add("user_type", "1");
                    dict.Add("player_id", MyPref.getPlayerID() == string.Empty ? "-1" : MyPref.getPlayerID());
                    dict.Add("gamespark_id", response.UserId);
                    MyPref.setPlayerGSID( response.UserId);
                    string url = "http://www.snakeladder.example/snakeladder/v1/public/player/login_guest";
                    loading.SetActive(true);
                    API_Manager.POST(url, dict, registerResponse);
                }
                else
                {
                    NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Network Error, Play Offline";
                    NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
                    NetworkError.SetActive(true);
                    loading.SetActive(false);
                    plOfln.SetActive(true);
                }
            });
        }

    }
    void registerResponse() {


        loading.SetActive(false);
        JSONObject obj = new JSONObject(API_Manager.Results);
        Debug.Log(obj.ToString());
        string status = obj.GetField("status").ToString().Replace("\"", string.Empty);
        if (status == "1")
        {
            string playerId = obj.GetField("player_id").ToString().Replace("\"", string.Empty);
            MyPref.setPlayerID( playerId);
            MyPref.setOnline(playerId);
            Debug.Log(obj.HasField("gamespark_id"));
            if (obj.HasField("gamespark_id")) {
                string gsid = obj.GetField("gamespark_id").ToString().Replace("\"", string.Empty);
                MyPref.setPlayerGSID(gsid);

            }
            string fpath = obj.GetField("flag_path").ToString().Replace("\"", string.Empty).Replace(@"\", string.Empty);
            MyPref.setFlagURL(fpath);
            if (obj.GetField("msg").ToString().Replace("\"", string.Empty).ToLower().Contains("user successfully registered")) {
                API_Manager.updateGold(1000);
            }
            LoginScreen.SetActive(false);
            openMainscreen();
        }
    }

    public void showHelp() {
        if (!isBot && !isOnline)
            isPause = true;
        help.SetActive(true);
    }

    public void hideHelp() {
        help.SetActive(false);
        isPause = false;
    }
    public void comingSoon() {
        NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "This feature will be available soon";
        NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
        NetworkError.SetActive(true);
    }
    public void sendFeedback(InputField feedback) {
        if (feedback.text == string.Empty) {
            NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Please write your feedback first";
            NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
            NetworkError.SetActive(true);
        }
        else {
            if (HasConnection()) {
                string email = "info@snakeladder.example";
                string mybody = ("Feedback of Ludo Saga").Replace(" ", "%20");

                Application.OpenURL("mailto:" + email + "?subject=" + mybody + "&body=" + Uri.EscapeDataString(feedback.text));
                closeFeedback();
            }
            else {
                NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
                NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
                NetworkError.SetActive(true);
            }
        }
        
    }

    public void onMore()
    {
        soundMgr.playClick();
        string rate = string.Empty;
        rate = "https://itunes.apple.com/developer/id0000000000";
        rate = "https://play.google.com/store/apps/developer?id=ExampleStudio";
        Application.OpenURL(rate);
    }
    public void RateUS(GameObject obj)
    {
        soundMgr.playClick();
        if(obj!=null)
        obj.SetActive(false);
        string rate = string.Empty;
        rate = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Debug.Log(Application.identifier);
        Application.OpenURL(rate);
    }

    public void showProfile() {
        profile.SetActive(true);
        profile.GetComponent<MyProfile>().playerId = MyPref.getPlayerID();
        profile.GetComponent<MyProfile>().aiCount = MyPref.getAICOUNT() + "/" + MyPref.getAICOUNTTOTAL();
        profile.GetComponent<MyProfile>().Init();
    }

    public void showOtherProfile(int index) {
        if (isOnline)
        {
            if (index == (PGGameSparksManagerSnake.Instance.UserIsFirstPeer ? 0 : 2))
            {
                showProfile();
            }
            else
            {
                profile.SetActive(true);
              
                profile.GetComponent<MyProfile>().playerId = oppoID;
                profile.GetComponent<MyProfile>().aiCount = oppoAI;
                profile.GetComponent<MyProfile>().Init();
            }
        }
    }

    public void showWaitingdia(int peerId) {
        if (winner.activeSelf) {
            hideWaitingdia();
        }
        else {
            if (playScreen.activeSelf) {
                if (peerId > 0)
                {
                    disconnectedPeer = peerId;
                }
                isDisconnected = true;
                isPause = true;
                waiting.SetActive(true);
            }
        }
    }
    public void hideWaitingdia() {
        disconnectedPeer = -1;
        isDisconnected = false;
        isPause = false;
        waiting.SetActive(false);
    }

    public void onFacebookClick() {
        soundMgr.playClick();
        string share = string.Empty;
        share = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        NativeShare.Share("Download Snake and Ladder King and play with me on " + share, null, null, string.Empty, "text/html", false, "Select sharing app");
    }

    #region methodforadmob
    public void showBanner()
    {
        if (!isAd) {
            return;
        }
        if (SystemInfo.deviceModel.ToLower().Contains("samsung") == false)
        {
            bannerView.Show();
        }
    }

    public void hideBanner()
    {
        if (!isAd) {
            return;
        }
    }

    void RequestBanner()
    {
        if (!isAd) {
            return;
        }
        if (SystemInfo.deviceModel.ToLower().Contains("samsung") == false)
        {
#if UNITY_ANDROID
            string adUnitId = BannerAndroid;
#elif UNITY_IPHONE
            string adUnitId = BanneriOS;
#else
		string adUnitId = "unexpected_platform";
#endif


            // Create a 320x50 banner at the bottom of the screen.
            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);


            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the banner with the request.
            bannerView.LoadAd(request);
            bannerView.OnAdClosed += HandleBannerLoaded;
        }
    }

    InterstitialAd interstitial;

    public void RequestInterstitial()
    {
        if (!isAd) {
            return;
        }
#if UNITY_ANDROID
        string adUnitId = FullAndroid;
#elif UNITY_IPHONE
        string adUnitId = FulliOS;
#else
        string adUnitId = "unexpected_platform";
#endif

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdOpening += HandleInterstitialOpen;
    }
    public void HandleBannerLoaded(object sender, EventArgs args)
    {

        hideBanner();
    }
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }
    public void HandleInterstitialOpen(object sender, EventArgs args)
    {
    }
    public void showIntrestitial()
    {
        if (!isAd) {
            return;
        }
        counter++;
        if (interstitial != null && interstitial.IsLoaded())
            interstitial.Show();
    }
    #endregion

    public static bool HasConnection() {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void getGeographicalCoordinates() {
        if (Input.location.isEnabledByUser)
        {
            StartCoroutine(getGeographicalCoordinatesCoroutine());
        }
        else
        {
            UnityEngine.Debug.Log("not enable");
        }
    }

    private IEnumerator getGeographicalCoordinatesCoroutine() {
        UnityEngine.Input.location.Start();
        int maximumWait = 20;
        while (UnityEngine.Input.location.status == UnityEngine.LocationServiceStatus.Initializing && maximumWait > 0)
        {
            yield return new UnityEngine.WaitForSeconds(1);
            maximumWait--;
        }

        // 'Service did not initialize in 20 seconds
        if (maximumWait < 1 || UnityEngine.Input.location.status == UnityEngine.LocationServiceStatus.Failed)
        {
            UnityEngine.Input.location.Stop();
            yield break;
        }
       
        UnityEngine.LocationInfo locationInfo = UnityEngine.Input.location.lastData;
        float latitude = locationInfo.latitude;
        float longitude = UnityEngine.Input.location.lastData.longitude;
        UnityEngine.Input.location.Stop();
        // found Co-ordinates  // Reverse geo code start
        WWW getLocationRequest = new WWW("https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + latitude + "," + longitude + "&sensor=true");
        yield return getLocationRequest;
        if (getLocationRequest.error != null)
        {
            yield break;
        }
        // setCountryCodeAndCountryName start//
        XmlDocument reverseGeocodeResult = new XmlDocument();
        reverseGeocodeResult.XmlResolver = null;
        reverseGeocodeResult.LoadXml(getLocationRequest.text);
        if (reverseGeocodeResult.GetElementsByTagName("status").Item(0).ChildNodes.Item(0).Value != "OK")
        {
            yield break;
        }
        string countryCode = null;
        bool countryFound = false;
        foreach (XmlNode result in reverseGeocodeResult.GetElementsByTagName("result").Item(0).ChildNodes)
        {
            if (result.Name == "address_component")
            {
                foreach (XmlNode addressComponent in result.ChildNodes)
                {
                    UnityEngine.Debug.Log(addressComponent);
               
                        if (addressComponent.Name == "long_name")
                        {
                            country = addressComponent.FirstChild.Value;
                        }
                        if( addressComponent.Name == "type" && addressComponent.FirstChild.Value == "country"){
                        countryFound = true;
                    }
                }
                if (countryFound)
                {
                    break;
                }
            }
        }
        
         if (countryFound && countryCode != null)
         {
                  
            PlayerPrefs.SetString(playerPrefsKey, countryCode);
                    
         }
         // setCountryCodeAndCountryName (end)
         // end Reverse geo code
     }
    public void shareCode(Text t) {
        NativeShare.Share("Snake and Ladder! Use "+t.text+" to join private table (Challenge to Friends) with friends", null, null, string.Empty, "text/html", false, "Select sharing app");
    }
}
