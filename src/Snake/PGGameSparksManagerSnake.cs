/*
 * Wraps GameSparks matchmaking and a real-time session for two-player online Snake games in one
 * Unity component that stays alive across scene loads. A caller authenticates, starts matchmaking,
 * then hands session details to StartNewRTSession, whose callbacks route connection events and
 * incoming packets back into this class. Each outgoing game action is packed into an RTData packet
 * under numbered fields and sent reliably with an OpCodes value. OnPacketReceived reads the same
 * field numbers and forwards them to the UI manager or to the player at index 0 or 2 of
 * player_sc_Snake. Update runs liveness timers that show network errors and award the local player
 * the win when either timer passes 60 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Snake;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;
using UnityEngine;
using UnityEngine.UI;

namespace Snake {

    /// <summary>
    /// Holds one instance at a time, set up in Awake, and shares the session, the peer timers and
    /// the ready flags between the send methods, the packet handler and Update.
    /// </summary>
    public class PGGameSparksManagerSnake : MonoBehaviour
    {
        private UI_ManagerSnake uiManager;

        /// <summary>
        /// Set by the first Awake; later copies destroy their own GameObject, so every static
        /// access goes through this one object.
        /// </summary>
        private static PGGameSparksManagerSnake instance;

        private GameSparksRTUnity gameSparksRTUnity;

        public Text logs;

        /// <summary>
        /// Stored by StartNewRTSession; while it is null, GetMyPeerId falls back to
        /// matchFoundMessage.
        /// </summary>
        private RTSessionInfo2 sessionInfo;

        public delegate void AuthCallback(AuthenticationResponse _authResp);

        public delegate void RegCallback(RegistrationResponse _authResp);

        public MatchFoundMessage matchFoundMessage;

        private Coroutine keepAliveTimer;

        public Text logs2;

        /// <summary>
        /// Static, so the id from the last successful authentication survives scene changes;
        /// GetMyPeerId matches it against the participant lists.
        /// </summary>
        private static string userId = string.Empty;

        public string nameS;

        /// <summary>
        /// Grows while playerReady is set and is reset only when a DiceNumber packet arrives or
        /// when Update ends the game at 60 seconds.
        /// </summary>
        public float myTimer;

        /// <summary>
        /// Grows only while the device has a connection, and is zeroed by each Time, GET_DICE or
        /// NEXT_TURN packet, so it counts connected seconds without word from the peer.
        /// </summary>
        public float aliveTimer;

        /// <summary>
        /// Measures the gap between outgoing Time packets in Update.
        /// </summary>
        private float sendTimer;

        private bool isFirst;

        /// <summary>
        /// Set when the peer's Ready packet arrives; from then on Update runs the liveness timers
        /// and sends Time packets.
        /// </summary>
        public bool playerReady;

        /// <summary>
        /// Used as table_id by both challenge matchmaking calls, so the two players only meet if
        /// both set the same value first.
        /// </summary>
        public string tableId = string.Empty;

        public static PGGameSparksManagerSnake Instance
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }
                return null;
            }
        }

        public PGManagerSnakeState State { get; private set; }

        public bool UserReady { get; private set; }

        public bool OpponentReady { get; private set; }

        /// <summary>
        /// The peer with id 1 takes player index 0 and the opponent index 2; every packet handler
        /// below chooses the player slot from this.
        /// </summary>
        public bool UserIsFirstPeer
        {
            get
            {
                return (GetMyPeerId() == 1);
            }
        }

        public GameSparksRTUnity GetRTSession()
        {
            return gameSparksRTUnity;
        }

        public RTSessionInfo2 GetSessionInfo()
        {
            return sessionInfo;
        }

        private void Awake()
        {
            // Set once here and never changed in the shown code.
            LastTimerValue = 15;
            State = PGManagerSnakeState.Init;
            if(instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        public static void ResetState()
        {
            // Static but reads instance, so it needs Awake to have run first.
            instance.State = PGManagerSnakeState.Init;
        }

        private void Start()
        {
            // Looked up once; while it is null, StartNewRTSession, Update and the packet handler
            // do nothing.
            uiManager = FindObjectOfType<UI_ManagerSnake>();
        }

        /// <summary>
        /// Uses the stored Facebook token if there is one and falls back to device authentication
        /// when the Facebook request returns errors. The callback runs and userId is set only on
        /// success; if device authentication fails as well, nothing is called.
        /// </summary>
        public void AuthenticateUser(AuthCallback _authcallback)
        {
            if(MyPref.getFBToken() != string.Empty)
            {
                new FacebookConnectRequest().SetAccessToken(MyPref.getFBToken()).Send((authResp) => {
                    if(!authResp.HasErrors)
                    {
                        userId = authResp.UserId;
                        _authcallback(authResp);
                    }
                    else
                    {
                        new DeviceAuthenticationRequest().Send((authResp1) => {
                            if (!authResp1.HasErrors)
                            {
                                userId = authResp1.UserId;
                                Debug.Log("authenticated");
                                _authcallback(authResp1);
                            }
                        });
                    }
                });
            }
            else {
                new DeviceAuthenticationRequest().Send((authResp) => {
                    if (!authResp.HasErrors)
                    {
                        userId = authResp.UserId;
                        Debug.Log("authenticated");
                        _authcallback(authResp);
                    }
                });
            }
        }
        public void Logss(string s)
        {
        }
        /// <summary>
        /// Clears the ready flags and isOnce so the next session sends its Ready packet again, and
        /// drops any old session before matching. Participant data and the custom query both use
        /// table_id "SNAKE", so only players who sent that same value are grouped. Only the error
        /// path is handled here.
        /// </summary>
        public void FindPlayers(Action onError)
        {
            isOnce = false;
            UserReady = false;
            OpponentReady = false;
            if (gameSparksRTUnity != null)
            {
                gameSparksRTUnity.Disconnect();
            }
            Logss("GSM| MatchMaking Started");
            Debug.Log("Match strt");
            GSRequestData matchData = new GSRequestData().AddString("table_id", "SNAKE");
            GSRequestData query = new GSRequestData().AddString("players.participantData.table_id", "SNAKE");

            new MatchmakingRequest().SetMatchShortCode("SNAKE2PL").SetSkill(0).SetParticipantData(matchData).SetCustomQuery(query).Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Match error" + response.Errors.JSON);
                    Logss("GSM| MatchMaking Error \n" + response.Errors.JSON);

                    if(onError != null)
                    {
                        onError();
                    }
                }
            });
        }

        /// <summary>
        /// Same as FindPlayers but with tableId in place of the fixed value, so only two players
        /// sharing that id are matched; a successful response only logs.
        /// </summary>
        public void FindChallengePlayers(Action onError)
        {
            isOnce = false;
            UserReady = false;
            OpponentReady = false;
            if (gameSparksRTUnity != null)
            {
                gameSparksRTUnity.Disconnect();
            }
            Debug.Log(tableId);
            GSRequestData matchData = new GSRequestData().AddString("table_id", tableId);
            GSRequestData query = new GSRequestData().AddString("players.participantData.table_id", tableId);

            new MatchmakingRequest().SetMatchShortCode("SNAKE2PL").SetSkill(0).SetParticipantData(matchData).SetCustomQuery(query).Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Match error" + response.Errors.JSON);
                    Logss("GSM| MatchMaking Error \n" + response.Errors.JSON);

                    if (onError != null)
                    {
                        onError();
                    }
                }
                else
                {
                    Debug.Log("hello");
                }
            });
        }
        /// <summary>
        /// Same request as FindChallengePlayers, built from the same tableId.
        /// </summary>
        public void AcceptChallengePlayers(Action onError)
        {
            isOnce = false;
            UserReady = false;
            OpponentReady = false;
            if (gameSparksRTUnity != null)
            {
                gameSparksRTUnity.Disconnect();
            }
            Debug.Log(tableId);
            GSRequestData matchData = new GSRequestData().AddString("table_id", tableId);
            GSRequestData query = new GSRequestData().AddString("players.participantData.table_id", tableId);

            new MatchmakingRequest().SetMatchShortCode("SNAKE2PL").SetSkill(0).SetParticipantData(matchData).SetCustomQuery(query).Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Match error" + response.Errors.JSON);
                    Logss("GSM| MatchMaking Error \n" + response.Errors.JSON);

                    if (onError != null)
                    {
                        onError();
                    }
                }
            });
        }
        /// <summary>
        /// Returns early without storing _info if the UI manager was not found, since the callbacks
        /// below depend on it. Reuses an existing GameSparksRTUnity component and feeds the host,
        /// port and access token through a FindMatchResponse, which is the type Configure takes.
        /// The four callbacks route peer connect, peer disconnect, ready state and packets into
        /// this class before Connect is called.
        /// </summary>
        public void StartNewRTSession(RTSessionInfo2 _info, Action callback)
        {
            Debug.Log("session created");
            Logss("GSM| Creating New RT Session Instance...");

            if (uiManager == null)
                return;

            sessionInfo = _info;

            if (gameSparksRTUnity == null)
            {
                gameSparksRTUnity = gameObject.AddComponent<GameSparksRTUnity>();
            }

            GSRequestData connectionInfoData = new GSRequestData()
                .AddNumber("port", _info.GetPortID())
                .AddString("host", _info.GetHostURL())
                .AddString("accessToken", _info.GetAccessToken());

            FindMatchResponse connectionInfo = new FindMatchResponse(connectionInfoData);



            gameSparksRTUnity.Configure(connectionInfo,

                (peer) =>
                {
                    OnPlayerConnectedToGame(peer);
                },
                (peer) =>
                {
                    OnPlayerDisconnected(peer);
                },
                (isReady) =>
                {
                    OnRTReady(isReady, callback);
                },
                (packet) =>
                {
                    OnPacketReceived(packet);
                }
            );

            gameSparksRTUnity.Connect();
        }
        /// <summary>
        /// Sends an empty KeepAlive packet about once per real-time second while a session exists,
        /// skipping sends while matchmaking is running. WaitForSecondsRealtime keeps the pace even
        /// when Time.timeScale is 0.
        /// </summary>
        IEnumerator SendKeepAlive()
        {
            while (GetRTSession() != null)
            {
                if (!PGManagerSnake.Instance.MatchmakingIsInProcess && GetRTSession().isActiveAndEnabled)
                {
                    GetRTSession().SendData((uint)OpCodes.KeepAlive, GameSparksRT.DeliveryIntent.RELIABLE, null);
                }
                yield return new WaitForSecondsRealtime(1);
            }
            yield return null;
        }
        void Update()
        {
            if(uiManager == null)
            {
                return;
            }
            // With frames of about 0.016 seconds, sendTimer passes 1 after roughly 63 frames; a
            // Time packet goes out and the timer restarts from 0, dropping the remainder.
            if (playerReady)
            {
                myTimer += Time.deltaTime;
                // Shows the opponent error after more than 3 connected seconds without a Time or
                // turn packet; those packets hide it again.
                if (aliveTimer > 3f)
                {
                    uiManager.showOpoNtwrkError();
                }

                if (!UI_ManagerSnake.HasConnection())
                {
                    uiManager.showMyNtwrkError();
                }
                else
                {
                    uiManager.hideMyNtwrkError();
                    // Time without a connection is not counted against the opponent.
                    aliveTimer += Time.deltaTime;
                }

                sendTimer += Time.deltaTime;
                if (sendTimer > 1)
                {
                    sendTimer = 0;
                    using (RTData data = RTData.Get())
                    {
                        data.SetInt(1u, GetMyPeerId());
                        if (GetRTSession() != null)
                        {
                            GetRTSession().SendData((uint)OpCodes.Time, GameSparksRT.DeliveryIntent.RELIABLE, data);
                        }
                    }
                }
            }
            if (uiManager.isOnline)
            {
                // myTimer is reset only by incoming dice packets, so 60 seconds without one, or 60
                // connected seconds without any peer packet, adds the local player's slot to the
                // winner list. Both timers are then zeroed so the screen is not raised again on
                // the next frame.
                if (aliveTimer > 60 || myTimer > 60)
                {
                    uiManager.GM.GetComponent<player_sc_Snake>().winner.Add(uiManager.GM.GetComponent<player_sc_Snake>().Players[UserIsFirstPeer ? 0 : 2]);
                    uiManager.winnerScreen(uiManager.GM.GetComponent<player_sc_Snake>().winner);
                    myTimer = 0f;
                    aliveTimer = 0f;
                }
            }
        }
        /// <summary>
        /// Looks up this user's peer id by userId in the session player list, or in the match-found
        /// participants when no session info has been stored yet.
        /// </summary>
        public int GetMyPeerId()
        {
            if (sessionInfo != null)
            {
                List<RTSessionInfo2.RTPlayer2> pList = sessionInfo.GetPlayerList();
                return pList.Find(u => u.id == userId).peerId;
            }
            else
            {
                List<MatchFoundMessage._Participant> pList = matchFoundMessage.Participants.ToList();
                return pList.Find(u => u.Id == userId).PeerId.Value;
            }
        }
        /// <summary>
        /// Sends the Ready packet: field 1 is 0 and field 2 is 2, the two player indices, then
        /// name, picture URL, player id, an "AI count/AI total" string and flag URL in fields 3 to
        /// 7. The receiver reads fields 3 to 7 by these numbers.
        /// </summary>
        public void setColor(string name)
        {
            using (RTData setColorData = RTData.Get())
            {
                setColorData.SetInt(1u, 0);
                setColorData.SetInt(2u, 2);
                setColorData.SetString(3u, name);
                setColorData.SetString(4u, MyPref.getprofilePicURL());
                setColorData.SetString(5u, MyPref.getPlayerID());
                setColorData.SetString(6u, MyPref.getAICOUNT() + "/" + MyPref.getAICOUNTTOTAL());
                setColorData.SetString(7u, MyPref.getFlagURL());
                Debug.Log("send" + gameSparksRTUnity);
                gameSparksRTUnity.SendData((uint)OpCodes.Ready, GameSparksRT.DeliveryIntent.RELIABLE, setColorData);
            }
        }

        private void OnPlayerConnectedToGame(int _peerId)
        {
            Debug.Log("herer connected");
            uiManager.hideWaitingdia();
        }

        private void OnPlayerDisconnected(int _peerId)
        {
            Logss("GSM| Player" + _peerId + "Disconnected.");
            // Passes the id of the peer that left, so the waiting dialog can show it.
            uiManager.showWaitingdia(_peerId);
        }

        /// <summary>
        /// Makes sure the Ready packet goes out at most once per session; every matchmaking method
        /// clears it.
        /// </summary>
        bool isOnce = false;
        private void OnRTReady(bool _isReady, Action callback)
        {
            if (_isReady)
            {
                Logss("GSM| RT Session Connected...");
                
                // Restores normal game speed once the session is up.
                Time.timeScale = 1;
                Debug.Log("connected player");
                string name = "Guest_0001";

                // Keeps "Guest_0001" only when no stored name is returned.
                if (MyPref.getMyName() != null)
                {
                    name = MyPref.getMyName();
                }

                if (GetRTSession() != null && !isOnce)
               {
                    StartCoroutine(setColorAfterDelay(name));
                    isOnce = true;
                }
            }

            // The callback runs whether or not the session became ready.
            if(callback != null)
            {
                callback();
            }
        }
        /// <summary>
        /// Waits one scaled second before sending Ready; with Time.timeScale set to 1 just before,
        /// this is one real second.
        /// </summary>
        IEnumerator setColorAfterDelay(string name)
        {
            yield return new WaitForSeconds(1f);
            setColor(name);
            yield return null;
        }
        /// <summary>
        /// Online, the text is sent with this peer's id and also shown locally at once, since the
        /// sender does not get its own packet back. Offline, it is shown as peer 1. The chat dialog
        /// closes either way.
        /// </summary>
        public void sendMsg(Text t)
        {
            if (uiManager.isOnline)
            {
                using (RTData msgData = RTData.Get())
                {
                    msgData.SetInt(1u, GetMyPeerId());
                    msgData.SetString(2u, t.text);
                    uiManager.showMsg(GetMyPeerId(), t.text);
                    if (GetRTSession() != null)
                    {
                        GetRTSession().SendData((uint)OpCodes.Msg, GameSparksRT.DeliveryIntent.RELIABLE, msgData);
                    }
                }
            }
            else
            {
                uiManager.showMsg(1, t.text);
            }
            uiManager.hideChatDia();
        }
        /// <summary>
        /// Sends this peer's id, the name and the dice value after 0.3 scaled seconds; the receiver
        /// applies fields 2 and 3 to the opponent's slot.
        /// </summary>
        IEnumerator setPuckAfterDelay(int dice, string name)
        {
            yield return new WaitForSeconds(0.3f);
            using (RTData pData = RTData.Get())
            {
                pData.SetInt(1u, GetMyPeerId());
                pData.SetString(2u, name);
                Logss("puck_name" + name);
                pData.SetInt(3u, dice);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.SetPuck, GameSparksRT.DeliveryIntent.RELIABLE, pData);
                }
            }
            yield return null;
        }
        /// <summary>
        /// Tells the peer its puck arrived; the peer then resets the puck on its own slot.
        /// </summary>
        public void puckRcvd()
        {
            using (RTData pData = RTData.Get())
            {
                pData.SetInt(1u, GetMyPeerId());
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.IsPuckRcvd, GameSparksRT.DeliveryIntent.RELIABLE, pData);
                }
            }
        }
        public int LastTimerValue { get; private set; }
        /// <summary>
        /// Expects puckPos to hold at least four positions. The receiver of this GET_DICE packet
        /// replies with NEXT_TURN holding its own puck positions, then plays the turn with the ones
        /// sent here.
        /// </summary>
        public void nextTurn(int peerId, Vector3[] puckPos, Vector2 pottedCount)
        {
            Debug.Log(GetMyPeerId() + "   " + peerId);
            using (RTData nextData = RTData.Get())
            {
                nextData.SetInt(1u, peerId);
                nextData.SetVector3(2u, puckPos[0]);
                nextData.SetVector3(3u, puckPos[1]);
                nextData.SetVector3(4u, puckPos[2]);
                nextData.SetVector3(5u, puckPos[3]);
                nextData.SetVector2(6u, pottedCount);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.GET_DICE, GameSparksRT.DeliveryIntent.RELIABLE, nextData);
                }
            }
        }
        /// <summary>
        /// The receiver applies the value to the slot of the opponent, which is the sender.
        /// </summary>
        public void lifeCount(int life)
        {
            using (RTData lifeData = RTData.Get())
            {
                lifeData.SetInt(1u, life);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.LifeCount, GameSparksRT.DeliveryIntent.RELIABLE, lifeData);
                }
            }
        }
        /// <summary>
        /// Keeps the peer id from the last NEXT_TURN this client sent.
        /// </summary>
        public int currentPeerr = 1;
        /// <summary>
        /// Sent as the reply to an incoming GET_DICE; the packet layout matches nextTurn so both
        /// sides read fields 1 to 6 the same way.
        /// </summary>
        public void nextTurn2(int peerId, Vector3[] puckpos, Vector2 pottedCount)
        {
            using (RTData nextData = RTData.Get())
            {
                currentPeerr = peerId;
                nextData.SetInt(1u, peerId);
                nextData.SetVector3(2u, puckpos[0]);
                nextData.SetVector3(3u, puckpos[1]);
                nextData.SetVector3(4u, puckpos[2]);
                nextData.SetVector3(5u, puckpos[3]);
                nextData.SetVector2(6u, pottedCount);
                Logss(currentPeerr + string.Empty);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.NEXT_TURN, GameSparksRT.DeliveryIntent.RELIABLE, nextData);
                }
            }
        }
        /// <summary>
        /// Sends the seven values under the field numbers that the Init handler passes to
        /// opponentReady.
        /// </summary>
        public void onReadyClk(int my, int opponent, string myname, string profilePic, string id, string ai, string flag)
        {
            using (RTData colorData = RTData.Get())
            {
                colorData.SetInt(1u, my);
                colorData.SetInt(2u, opponent);
                colorData.SetString(3u, myname);
                colorData.SetString(4u, profilePic);
                colorData.SetString(5u, id);
                colorData.SetString(6u, ai);
                colorData.SetString(7u, flag);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.Init, GameSparksRT.DeliveryIntent.RELIABLE, colorData);
                }
            }
        }
        /// <summary>
        /// Sends this peer's id with the dice value and count; the receiver skips packets that
        /// carry its own id.
        /// </summary>
        public void diceNo(int no, int count)
        {
            using (RTData diceData = RTData.Get())
            {
                diceData.SetInt(1u, GetMyPeerId());
                diceData.SetInt(2u, no);
                diceData.SetInt(3u, count);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.DiceNumber, GameSparksRT.DeliveryIntent.RELIABLE, diceData);
                }
            }
        }
        /// <summary>
        /// The receiver passes both strings to onlineWin.
        /// </summary>
        public void setWinner(string name, string tag)
        {
            using (RTData winnerData = RTData.Get())
            {
                winnerData.SetString(1u, name);
                winnerData.SetString(2u, tag);
                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.Winner, GameSparksRT.DeliveryIntent.RELIABLE, winnerData);
                }
            }
        }
        public void setPuck(int dice, string name)
        {
            StartCoroutine(setPuckAfterDelay(dice, name));
        }
        /// <summary>
        /// The default "other" name and the 0/2 indices only apply in the Ready case, which
        /// overwrites them.
        /// </summary>
        void OnPacketReceived(RTPacket _packet)
        {
            if(uiManager == null)
            {
                Debug.Log("nulll");
                return;
            }
            string opponentName = "other";
            int myIndex = 0;
            int opponentIndex = 2;
            switch (_packet.OpCode)
            {

                case (int)OpCodes.Ready:

                    // Starts the liveness timers and Time packets in Update from the first Ready
                    // packet on.
                    playerReady = true;

                    opponentName = _packet.Data.GetString(3u);
                    uiManager.oppoID = _packet.Data.GetString(5u);
                    uiManager.oppoAI = _packet.Data.GetString(6u);

                    // The "color" logged is field 1 or field 2 of the peer's Ready packet, which
                    // setColor fills with 0 and 2, matching myIndex.
                    if (UserIsFirstPeer)
                    {
                        Logss("My color is  " + _packet.Data.GetInt(1u) + "  peer id  " + GetMyPeerId());

                        myIndex = 0;
                        opponentIndex = 2;
                    }
                    else 
                    {
                        Logss("My color is  " + _packet.Data.GetInt(2u) + "  peer id  " + GetMyPeerId());

                        myIndex = 2;
                        opponentIndex = 0;
                    }
                    uiManager.playOnline(myIndex, opponentIndex, 0, _packet.Data.GetString(4u), opponentName, uiManager.oppoID, uiManager.oppoAI, _packet.Data.GetString(7u));
                    // Charges the bet once for each Ready packet received; isOnce keeps the peer
                    // from sending more than one per session.
                    uiManager.API_Manager.updateGold(-Bet.coin);
                    break;

                case (int)OpCodes.DiceNumber:
                    myTimer = 0;
                    // A missing peer id also counts as "not mine", and the dice go to the
                    // opponent's slot.
                    if (_packet.Data.GetInt(1u) != GetMyPeerId() || !_packet.Data.GetInt(1u).HasValue)
                    {
                        uiManager.GM.GetComponent<player_sc_Snake>().Players[UserIsFirstPeer ? 2 : 0].onlineDiceNo((int)_packet.Data.GetInt(2u), _packet.Data.GetInt(3u).Value);
                    }
                    break;

                case (int)OpCodes.GET_DICE:
                    uiManager.hideOpoNtwrkError();
                    aliveTimer = 0;
                    // Unpacks the sender's four puck positions before replying, because nextTurn2
                    // sends this client's own positions.
                    Vector3[] puckPos = new Vector3[4];
                    puckPos[0] = _packet.Data.GetVector3(2u).Value;
                    puckPos[1] = _packet.Data.GetVector3(3u).Value;
                    puckPos[2] = _packet.Data.GetVector3(4u).Value;
                    puckPos[3] = _packet.Data.GetVector3(5u).Value;
                    nextTurn2((int)_packet.Data.GetInt(1u), uiManager.GM.GetComponent<player_sc_Snake>().getPuckPos(), uiManager.GM.GetComponent<player_sc_Snake>().getPottedCount());
                    uiManager.GM.GetComponent<player_sc_Snake>().playeNextTurn((int)_packet.Data.GetInt(1u), puckPos, _packet.Data.GetVector2(6u).Value);
                    break;
                case (int)OpCodes.Time:
                    uiManager.hideOpoNtwrkError();
                    aliveTimer = 0;
                    break;
                // The reply to this client's GET_DICE, carrying the peer's current positions and
                // count.
                case (int)OpCodes.NEXT_TURN:
                    uiManager.hideOpoNtwrkError();
                    aliveTimer = 0;
                    Vector3[] turnPos = new Vector3[4];
                    turnPos[0] = _packet.Data.GetVector3(2u).Value;
                    turnPos[1] = _packet.Data.GetVector3(3u).Value;
                    turnPos[2] = _packet.Data.GetVector3(4u).Value;
                    turnPos[3] = _packet.Data.GetVector3(5u).Value;
                    uiManager.GM.GetComponent<player_sc_Snake>().setMyTurn((int)_packet.Data.GetInt(1u), turnPos, _packet.Data.GetVector2(6u).Value);
                    break;
                case (int)OpCodes.LifeCount:
                    uiManager.GM.GetComponent<player_sc_Snake>().Players[UserIsFirstPeer ? 2 : 0].lifeOnline((int)_packet.Data.GetInt(1u));
                    break;
                case (int)OpCodes.Msg:
                    uiManager.showMsg((int)_packet.Data.GetInt(1u), _packet.Data.GetString(2u));
                    break;
                case (int)OpCodes.Init:
                    uiManager.oppoID = _packet.Data.GetString(5u);
                    uiManager.oppoAI = _packet.Data.GetString(6u);
                    uiManager.opponentReady((int)_packet.Data.GetInt(1u), (int)_packet.Data.GetInt(2u), _packet.Data.GetString(3u), _packet.Data.GetString(4u), _packet.Data.GetString(7u));
                    break;
                case (int)OpCodes.Winner:
                    uiManager.onlineWin(_packet.Data.GetString(1u), _packet.Data.GetString(2u));
                    break;
                case (int)OpCodes.IsPuckRcvd:
                    // The flag and reset go to this client's own slot, since the peer sends this
                    // after receiving its puck.
                    uiManager.GM.GetComponent<player_sc_Snake>().Players[UserIsFirstPeer ? 0 : 2].isPuckRcvd = true;
                    uiManager.GM.GetComponent<player_sc_Snake>().Players[UserIsFirstPeer ? 0 : 2].resetPuck();
                    break;
                case (int)OpCodes.SetPuck:
                    // Applies the peer's name and dice value to the opponent slot.
                    uiManager.GM.GetComponent<player_sc_Snake>().Players[UserIsFirstPeer ? 2 : 0].onlineSetpuckSnake(_packet.Data.GetString(2u), _packet.Data.GetInt(3u).Value);
                    break;
            }
        }

        public void Ready()
        {
            if (GetRTSession() != null)
            {
                GetRTSession().SendData((uint)OpCodes.PlayerReady, GameSparksRT.DeliveryIntent.RELIABLE, null, 0);
            }
        }
        public void OpenCell(int x,int y)
        {
            using (RTData data = RTData.Get())
            {
                data.SetInt(1u, x);
                data.SetInt(2u, y);

                if (GetRTSession() != null)
                {
                    GetRTSession().SendData((uint)OpCodes.CellOpen, GameSparksRT.DeliveryIntent.RELIABLE, data, 0);
                }
            }
        }
        /// <summary>
        /// Holds Unix seconds from Current, taken when the app was paused.
        /// </summary>
        private int pauseTime;
        /// <summary>
        /// Disconnects on pause but keeps the component, so Connect on resume reuses its
        /// configuration. After more than 20 seconds away in bot or online mode yesPlay is called;
        /// for example, pausing at 1000 and resuming at 1030 gives 30 and calls it.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (uiManager == null)
            {
                Debug.Log("nulll");
                return;
            }
            if (pauseStatus)
            {
                pauseTime = Current();
                Debug.Log(pauseTime);
                if(gameSparksRTUnity != null)
                {
                    gameSparksRTUnity.Disconnect();
                }
            }
            else
            {
                if (SecondsElapsed(pauseTime) > 20)
                {
                    if (UI_ManagerSnake.isBot || uiManager.isOnline)
                    {
                        uiManager.yesPlay();
                    }
                }
                if (gameSparksRTUnity != null)
                {
                    gameSparksRTUnity.Connect();
                }
            }
        }

        /// <summary>
        /// Removes the component as well, so the next StartNewRTSession adds and configures a fresh
        /// one.
        /// </summary>
        public void DisconnectUser()
        {
            if(gameSparksRTUnity != null)
            {
                gameSparksRTUnity.Disconnect();
                Destroy(gameSparksRTUnity);
            }

            gameSparksRTUnity = null;
        }
        public void connectUser()
        {
            if (gameSparksRTUnity != null)
            {
                gameSparksRTUnity.Connect();
            }
        }
        /// <summary>
        /// Absolute difference, so a start time later than now still gives a positive count.
        /// </summary>
        public int SecondsElapsed(int startTime)
        {
            return Mathf.Abs(Current() - startTime);
        }
        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, cut down to int.
        /// </summary>
        public int Current()
        {
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        }
    }
}
