/*
 * Drives online play for the snake game through GameSparks and the PGGameSparksManagerSnake
 * singleton. Each of the three AuthCall entry points checks connectivity and then authenticates.
 * Its callback starts one of three flows: plain matchmaking, sending a challenge, or joining one.
 * Each flow runs as a coroutine whose manager callback starts the same flow again. A match-found
 * message builds session info and starts a real-time session. A match-not-found message either
 * falls back to a bot game or closes the table UI and returns home. The MatchmakingIsInProcess
 * flag is what stops a second matchmaking search from starting while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using UnityEngine.Networking;
using Facebook.Unity;
using System.IO;

namespace Snake
{
    public class PGManagerSnake : MonoBehaviour
    {
        public GameObject seeking;
        /// <summary>
        /// Screen.sleepTimeout as it was in Awake, restored on pause, quit and destroy so the
        /// device can sleep again outside this scene.
        /// </summary>
        int initialSleepTime;
        /// <summary>
        /// Built in OnMatchFound and read by ScheduleNewRTSession. StartCoroutine runs that
        /// coroutine up to its first yield at once, so it picks up the value just assigned.
        /// </summary>
        RTSessionInfo2 tempRTSessionInfo;
        private float timer;
        public Text te;
        string myAvatarURL;
        string opponentAvatarURL;
        bool waitingForResync;
        bool isStart;
        public static PGManagerSnake Instance
        {
            get;
            private set;
        }  //for single tones with no duble instance

        public string UserName
        {
            get;
            private set;
        }

        public string OpponentName
        {
            get;
            private set;
        }

        public string OpponentID
        {
            get;
            private set;
        }

        public string ShortUserName
        {
            get
            {
                return UserName;
            }
        }

        public string ShortOpponentName
        {
            get
            {
                return OpponentName;
            }
        }

        /// <summary>
        /// Set from the gsAvailable argument by AuthCall and AuthCall3; AuthCall2 leaves it as it
        /// is.
        /// </summary>
        public static bool GSAvailable
        {
            get;
            private set;
        }


        /// <summary>
        /// True from Awake and FinishSyncTime, and set false only when an AuthCall reports
        /// GameSparks unavailable while the manager state is neither Idle nor GameOver.
        /// </summary>
        public static bool SyncTimeFinished
        {
            get;
            private set;
        }

        /// <summary>
        /// Does nothing unless a Facebook token is stored. With a token, it connects to GameSparks
        /// using that token, and only if that succeeds does it request the game-friends list. Only
        /// the friend count reaches the log; nothing is stored on this component.
        /// </summary>
        public void frbdList()
        {
            if (MyPref.getFBToken() != string.Empty)
            {
                string jsonString = "{\"data\": \"abc\"}";
                GSRequestData scriptData = new GSRequestData(jsonString);
                new FacebookConnectRequest().SetAccessToken(MyPref.getFBToken()).SetSegments(scriptData).Send((authResp) =>
                {
                    if (!authResp.HasErrors)
                    {
                        Debug.Log("herere");
                        new ListGameFriendsRequest().Send((response) =>
                        {
                            if (response.HasErrors)
                            {
                                Debug.Log("hghgjhgh");

                                return;
                            }
                            GSEnumerable<ListGameFriendsResponse._Player> friends = response.Friends;
                            Debug.Log(friends.Count());
                            GSData friendsScriptData = response.ScriptData;

                        });
                    }
                });


            }
        }

        /// <summary>
        /// Instance is assigned here so that PGManagerSnake.Instance points to this object before
        /// other components use it in their Start. The original sleep timeout is saved before
        /// NeverSleep replaces it.
        /// </summary>
        void Awake()
        {
            SyncTimeFinished = true;
            Camera.main.transparencySortMode = UnityEngine.TransparencySortMode.Orthographic;
            Application.targetFrameRate = 60;
            Instance = this; //for single tones with no duble instance
            initialSleepTime = Screen.sleepTimeout;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Input.multiTouchEnabled = false;
        }

        void Start()
        {
            // Assigned with = rather than +=, so this handler replaces any earlier not-found
            // listener. It always clears the matchmaking guard, disconnects the user and resets
            // timer before choosing its branch.
            MatchNotFoundMessage.Listener = (message) =>
            {
                Debug.Log("not found");
                MatchmakingIsInProcess = false;
                PGGameSparksManagerSnake.Instance.DisconnectUser();
                timer = 0;
                // An empty tableId with the seeking popup visible starts a bot game. A non-empty
                // tableId with isTable set closes the table, returns home and clears tableId. Any
                // other combination changes no UI.
                if (PGGameSparksManagerSnake.Instance.tableId == string.Empty)
                {
                    if (FindObjectOfType<UI_ManagerSnake>().seekingPopUp.activeSelf)
                    {
                        FindObjectOfType<UI_ManagerSnake>().botPlay();
                        FindObjectOfType<UI_ManagerSnake>().session.SetActive(false);
                        FindObjectOfType<UI_ManagerSnake>().jonTableObj.SetActive(false);
                    }
                }
                else
                if (FindObjectOfType<UI_ManagerSnake>().isTable)
                {
                    FindObjectOfType<UI_ManagerSnake>().seekingPopUp.SetActive(false);
                    FindObjectOfType<UI_ManagerSnake>().table.SetActive(false);
                    FindObjectOfType<UI_ManagerSnake>().onHome();
                    FindObjectOfType<UI_ManagerSnake>().showSession();
                    PGGameSparksManagerSnake.Instance.tableId = string.Empty;
                }
            };
            // Paired with the -= in OnDestroy.
            MatchFoundMessage.Listener += OnMatchFound;
        }


        void Update()
        {
        }


        public void FinishSyncTime()
        {
            SyncTimeFinished = true;
        }

        void OnRegistration(RegistrationResponse _resp)
        {
            AuthCall();
        }

        /// <summary>
        /// Without a connection it shows the error popup and returns before GSAvailable changes.
        /// With gsAvailable true, it authenticates only when the manager is Idle or GameOver, and
        /// OnAuthentication then calls Restart. With false, it marks sync unfinished if a game is
        /// under way and logs.
        /// </summary>
        public void AuthCall(bool gsAvailable = true)
        {
            if (!UI_ManagerSnake.HasConnection())
            {
                // The message Text sits three child levels below NetworkError. Playing "Setting"
                // from normalized time 0 restarts the animation even if it was already showing.
                FindObjectOfType<UI_ManagerSnake>().NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
                FindObjectOfType<UI_ManagerSnake>().NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
                FindObjectOfType<UI_ManagerSnake>().NetworkError.SetActive(true);
                return;
            }

            if (gsAvailable && !GSAvailable)
            { //Previously unavailble became available now
            }

            GSAvailable = gsAvailable;

            if (gsAvailable)
            {
                if (PGGameSparksManagerSnake.Instance.State == PGManagerSnakeState.Idle || PGGameSparksManagerSnake.Instance.State == PGManagerSnakeState.GameOver)
                {
                    seeking.SetActive(true);
                    PGGameSparksManagerSnake.Instance.AuthenticateUser(OnAuthentication);
                }
                    
            }
            else
            {
                if (PGGameSparksManagerSnake.Instance.State != PGManagerSnakeState.Idle && PGGameSparksManagerSnake.Instance.State != PGManagerSnakeState.GameOver)
                {
                    SyncTimeFinished = false;
                }

                PGGameSparksManagerSnake.Instance.Logss("GS not available. Probably Internet is gone.");
            }
        }
        /// <summary>
        /// Same connectivity and state checks as AuthCall, but it neither reads nor writes
        /// GSAvailable, and authentication leads to RestartChallenge.
        /// </summary>
        public void AuthCall2()//when invite button click
        {
            if (!UI_ManagerSnake.HasConnection())
            {
                FindObjectOfType<UI_ManagerSnake>().NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
                FindObjectOfType<UI_ManagerSnake>().NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
                FindObjectOfType<UI_ManagerSnake>().NetworkError.SetActive(true);
                return;
            }

            if (PGGameSparksManagerSnake.Instance.State == PGManagerSnakeState.Idle || PGGameSparksManagerSnake.Instance.State == PGManagerSnakeState.GameOver)
            {
                seeking.SetActive(true);
                PGGameSparksManagerSnake.Instance.AuthenticateUser(OnAuthentication2);
            }
        }
        /// <summary>
        /// Identical to AuthCall except that successful authentication leads to RestartJoin.
        /// </summary>
        public void AuthCall3(bool gsAvailable = true)//when quick match player click
        {
            if (!UI_ManagerSnake.HasConnection())
            {
                FindObjectOfType<UI_ManagerSnake>().NetworkError.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "No Internet Connection, Please enable wifi or mobile data.";
                FindObjectOfType<UI_ManagerSnake>().NetworkError.GetComponent<Animator>().Play("Setting", -1, 0);
                FindObjectOfType<UI_ManagerSnake>().NetworkError.SetActive(true);
                return;
            }

            if (gsAvailable && !GSAvailable)
            { //Previously unavailble became available now
            }

            GSAvailable = gsAvailable;

            if (gsAvailable)
            {
                if (PGGameSparksManagerSnake.Instance.State == PGManagerSnakeState.Idle || PGGameSparksManagerSnake.Instance.State == PGManagerSnakeState.GameOver)
                {
                    seeking.SetActive(true);
                    PGGameSparksManagerSnake.Instance.AuthenticateUser(OnAuthentication3);
                }
            }
            else
            {
                if (PGGameSparksManagerSnake.Instance.State != PGManagerSnakeState.Idle && PGGameSparksManagerSnake.Instance.State != PGManagerSnakeState.GameOver)
                {
                    SyncTimeFinished = false;
                }

                PGGameSparksManagerSnake.Instance.Logss("GS not available. Probably Internet is gone.");
            }
        }

        void OnAuthentication(AuthenticationResponse _response)
        {
            Restart();
        }
        void OnAuthentication2(AuthenticationResponse _response)//when invite successfully
        {
            RestartChallenge();
        }
        void OnAuthentication3(AuthenticationResponse _response)//when quick match successfuly accepted
        {
            RestartJoin();
        }

        /// <summary>
        /// Guard against overlapping searches. Restart sets it, and it is cleared by the
        /// FindPlayers callback, the new-session callback and the not-found listener.
        /// </summary>
        public bool MatchmakingIsInProcess
        {
            get;
            private set;
        }
        /// <summary>
        /// Cleared by the challenge and join callbacks just before they start their flow again.
        /// </summary>
        public bool ChallengeIsInProcess
        {
            get;
            private set;
        }

        /// <summary>
        /// The request is sent right away and the coroutine ends after one frame. Whenever
        /// FindPlayers calls back, the guard is cleared first so that the Restart call that follows
        /// is not rejected, and a fresh search begins.
        /// </summary>
        IEnumerator ScheduleMatchMaking()
        {
            PGGameSparksManagerSnake.Instance.FindPlayers(() =>
            {
                MatchmakingIsInProcess = false;
                Restart();
            });

            yield return null;
        }

        /// <summary>
        /// RestartChallenge has no guard, so each callback from FindChallengePlayers sends a new
        /// challenge request directly.
        /// </summary>
        IEnumerator ScheduleChallenge()
        {
            PGGameSparksManagerSnake.Instance.FindChallengePlayers(() =>
            {
                ChallengeIsInProcess = false;
                RestartChallenge();
            });

            yield return null;
        }

        /// <summary>
        /// Like ScheduleChallenge, but each AcceptChallengePlayers callback leads back to
        /// RestartJoin.
        /// </summary>
        IEnumerator JoinChallenge()
        {
            PGGameSparksManagerSnake.Instance.AcceptChallengePlayers(() =>
            {
                ChallengeIsInProcess = false;
                RestartJoin();
            });

            yield return null;
        }
        /// <summary>
        /// The arrival is logged even when this GameObject is inactive, but in that case no session
        /// starts. Otherwise the message is stored on the manager before the session info is built
        /// from it.
        /// </summary>
        void OnMatchFound(MatchFoundMessage _message)
        {
            PGGameSparksManagerSnake.Instance.Logss("Match Found!...");
            if (!this.gameObject.activeSelf)
            {
                return;
            }

            PGGameSparksManagerSnake.Instance.Logss(string.Empty);
            PGGameSparksManagerSnake.Instance.matchFoundMessage = _message;
            Debug.Log("match found");
            tempRTSessionInfo = new RTSessionInfo2(_message);    

            StartCoroutine(ScheduleNewRTSession());

        }
       /// <summary>
       /// Does nothing for an empty url. Once the download succeeds, the whole texture becomes the
       /// sprite, with its pivot at the bottom-left corner (0,0).
       /// </summary>
       IEnumerator imageShow(string url, Image profile)
        {
            if (url != string.Empty)
            {
                WWW www = new WWW(url);
                yield return www;
                PGGameSparksManagerSnake.Instance.Logss("kk  " + url);
                // The sprite is replaced only on a successful download; the WWW is disposed either
                // way.
                if (www.error == null)
                    profile.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                www.Dispose();
            }
        }
        /// <summary>
        /// The completion callback clears the matchmaking guard, so a later Restart can search
        /// again.
        /// </summary>
        IEnumerator ScheduleNewRTSession()
        {
            PGGameSparksManagerSnake.Instance.StartNewRTSession(tempRTSessionInfo, () =>
            {
                MatchmakingIsInProcess = false;
            });

            yield return null;
        }

        public void OnSessionStart(bool userMovesFirst)
        {
            
        }

        public void OnReady(bool fromUser)
        {
            
        }

        public void OnReadyTimeout()
        {
			
        }

        /// <summary>
        /// isStart is set even when the call is rejected. For example, two calls in a row: the
        /// first sets the guard and starts a search, and the second returns early until one of the
        /// callbacks clears the guard.
        /// </summary>
        public void Restart()
        {
            isStart = true;
            Debug.Log("kjhjhjhjh");
            if (MatchmakingIsInProcess)
            {
                return;
            }
            MatchmakingIsInProcess = true;
            StartCoroutine(ScheduleMatchMaking());
        }
        public void RestartChallenge()
        {
            StartCoroutine(ScheduleChallenge());
        }
        public  void RestartJoin()
        {
            StartCoroutine(JoinChallenge());
        }

        /// <summary>
        /// Unsubscribing keeps a static message listener from calling OnMatchFound on a destroyed
        /// component.
        /// </summary>
        void OnDestroy()
        {
            Screen.sleepTimeout = initialSleepTime;
            MatchFoundMessage.Listener -= OnMatchFound;
        }

        /// <summary>
        /// When the app is paused, the original timeout is restored so the device may sleep; when
        /// it resumes, NeverSleep is set again.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Screen.sleepTimeout = initialSleepTime;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }

        void OnApplicationQuit()
        {
            Screen.sleepTimeout = initialSleepTime;
        }

        public void InvokeWithDelay(float delay, System.Action action)
        {
            StartCoroutine(InvokeWithDelayCoroutine(delay, action));
        }

        /// <summary>
        /// WaitForSeconds counts scaled time, so a timeScale of 0 holds the action back
        /// indefinitely. A null action simply ends the coroutine. When started through
        /// InvokeWithDelay, deactivating or destroying this GameObject stops it before the action
        /// runs.
        /// </summary>
        public static IEnumerator InvokeWithDelayCoroutine(float delay, System.Action action)
        {
            yield return new WaitForSeconds(delay);
            if (action != null)
            {
                action();
            }

        }


    }
}
