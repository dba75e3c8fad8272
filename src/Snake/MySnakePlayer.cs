/*
 * Runs one player's turn in a snakes-and-ladders style game: rolling the die, picking a piece,
 * walking it cell by cell along the board grid, then resolving snakes, ladders, stacking and
 * finishing. The turn phase lives in plyer.playerProgress, and each handler writes the next phase.
 * HandleTouch starts a roll (striking), and the dicestop coroutine settles the die and hands off
 * to stop1, stop2 or stop3 by mode, which set thinking, strike (roll again) or waiting. thinking
 * picks a piece and setPuckValue sets its target index (movement), HandleMovement walks it there
 * (colliding), and handleColliding applies the board's tables and finishing rules. Online, the
 * active peer sends its roll and piece through PGGameSparksManagerSnake, and other clients replay
 * them through onlineDiceNo and onlineSetpuckSnake. diceNo, selectedpuckSnake, timer and
 * choiceTimer are shared across these steps and are reset at most phase changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Snake
{
    /// <summary>
    /// Per-player MonoBehaviour whose handlers add Time.deltaTime to their timers, so timeouts
    /// count real seconds only when the handlers are called once per frame.
    /// </summary>
    public class MySnakePlayer : MonoBehaviour
    {
        public GameObject myPuck1;
        public GameObject dice;
        /// <summary>
        /// Consecutive turns this player let time out; rolling resets it to 0, and on reaching 4
        /// the Players entry picked by tag is added to plyer.winner and the winner screen opens.
        /// </summary>
        int lifeCount = 0;
        public player_sc_Snake plyer;
        /// <summary>
        /// While true, HandleStriking sets a random rotation on the die on each call; dicestop
        /// clears it after 0.5 seconds.
        /// </summary>
        bool rotate = false;
        public bool isPlayer;
        /// <summary>
        /// Euler angles chosen by newangle so the rolled face shows; dicestop applies them once the
        /// tumbling stops.
        /// </summary>
        Vector3 diceangle;
        /// <summary>
        /// Rolls made this turn, in order; setPuckValue sums them, and index 0 is the roll compared
        /// with diceOpen when opening a piece.
        /// </summary>
        public List<int> diceNo = new List<int>();
        public TextMesh name;
        /// <summary>
        /// Face of the latest roll (1 to 6), written by newangle; stop1-stop3 read it to decide
        /// what follows the roll.
        /// </summary>
        public int count;
        public int startIndex;//movement start index
        /// <summary>
        /// When a piece's previousCount equals this value, handleColliding counts the piece as
        /// finished; setPuckValue will not move an open piece past it.
        /// </summary>
        public int endHome;/// movement end index
        /// <summary>
        /// Piece being moved this turn; while it is null, HandleMovement and handleColliding hide
        /// the die and set waiting.
        /// </summary>
        public GameObject selectedpuckSnake;
        /// <summary>
        /// Gate on HandleMovement's stepping; reset and NextMove set it to true.
        /// </summary>
        private bool movetrue = true;
        public GameObject firstObj;
        /// <summary>
        /// Template for the roll icons; its position also anchors where the first icon appears.
        /// </summary>
        public GameObject prefab;
        public GameObject basePuck;
        /// <summary>
        /// Declared without new, so it hides the inherited Component.tag, and the colour
        /// comparisons in this class read this field.
        /// </summary>
        public string tag;
        /// <summary>
        /// Scale given back to the moved piece after a collision, undoing the 1.3x enlargement from
        /// HandleMovement.
        /// </summary>
        private Vector3 myScale = Vector3.one;

        /// <summary>
        /// For bots, the seconds to wait before rolling on their own; re-drawn from 1 to 5 after
        /// each roll.
        /// </summary>
        int timeThresold = 3;//time thresold check if player dont play

        /// <summary>
        /// Number of rolls, 3 to 5 after INIT, after which newangle forces the opening value once
        /// while no piece is open; it is zeroed after use so the force happens only once.
        /// </summary>
        int randomNO = 0;
        /// <summary>
        /// Rolls made so far while no piece was open; newangle compares it with randomNO.
        /// </summary>
        int countNo = 0;
        /// <summary>
        /// Index is face minus one, so a roll of 4 uses cubeValue[3].
        /// </summary>
        public Sprite[] cubeValue;//sprite of cube sides
        public bool isPlayable;//is player alive in game. if false all puck are home

        ///ui
        public int pottedCount = 0;//total no of puck in reached at top or won
        /// <summary>
        /// Slots whose positions become the winPos of finished pieces, filled in order starting at
        /// 0.
        /// </summary>
        public SpriteRenderer[] pottedPuck;
        public Sprite sprite;
        public Sprite[] empty;
        public Image fill;//progress bar showing time remain for roll

        /// <summary>
        /// Seconds spent waiting to roll, compared with maxTimer; most phase changes set it back to
        /// 0.
        /// </summary>
        float timer = 0.0f;
        public float maxTimer;//roll time thesold
        /// <summary>
        /// Raised when a closed piece is first moved and lowered when a piece finishes; a value of
        /// 0 makes non-opening rolls end the turn.
        /// </summary>
        public int openPuckCount = 0; // no of opened puck present in field
        /// <summary>
        /// Set when a piece finishes or, in mode 2, climbs a ladder; handleColliding then clears
        /// the dice icons and sets strike so the player rolls again.
        /// </summary>
        public bool isIN = false;
        public bool isTraveling = false;
        float ti = 0.0f;
        public bool isSwitch = false;                                   ////for selecting another puck if overlapped
        /// <summary>
        /// Piece whose snake or ladder was triggered by this landing; while its isLadder or isReset
        /// flag is set, handleColliding returns early, and it is cleared once stacking is done.
        /// </summary>
        puckSnake collidedpuckSnake;

        /// <summary>
        /// Total of the last move this client sent online, kept for resending; -1 means nothing is
        /// pending.
        /// </summary>
        private int onlnValue=-1;
        /// <summary>
        /// Name of the piece in the pending online move, sent together with onlnValue.
        /// </summary>
        private string nameOn = string.Empty;
        /// <summary>
        /// Set to false when this client sends a move; while false, thinking resends the move every
        /// 4 seconds.
        /// </summary>
        public bool isPuckRcvd = true;

        public bool isNotRcv = false;
        /// <summary>
        /// Counts cells reached in the current walk; it is zeroed when a move starts, so reaching
        /// the starting cell makes no sound.
        /// </summary>
        int soundCount = 0;

        /// <summary>
        /// Guard that lets handleColliding's body finish only once per landing; the other handlers
        /// clear it when they run.
        /// </summary>
        bool isCollided = false;
        /// <summary>
        /// Set while an online human who is not the active peer waits for the remote piece choice;
        /// cleared once a roll or move is handled.
        /// </summary>
        public bool isWaitingTouch = false;

        /// <summary>
        /// Die object hidden whenever the turn ends in waiting.
        /// </summary>
        public GameObject dices;

        /// <summary>
        /// Set by the parameterless setPuckValue; setPuckOnzero and setPuckOnLast act only while it
        /// is true.
        /// </summary>
        bool isMoved = false;
        /// <summary>
        /// Face and roll position of the latest remote roll, written by onlineStop1 and
        /// onlineStop2.
        /// </summary>
        int newDC = 0;
        int dcCuont = 0;
        /// <summary>
        /// Seconds spent choosing a piece; after 10 the choice times out, and the fill bar shows
        /// the share of those 10 seconds still left.
        /// </summary>
        float choiceTimer = 0.0f;

        /// <summary>
        /// Seconds since the pending online move was sent, used to space resends 4 seconds apart.
        /// </summary>
        float puckNotrcvdTimer = 0.0f;
        /// <summary>
        /// First roll needed to open a closed piece: 1 in mode 1 and 6 in mode 2, while in mode 3
        /// it equals the roll itself, so any roll opens.
        /// </summary>
        int diceOpen = 1;
        /// <summary>
        /// Icon objects spawned for each roll in stop2, stop3 and onlineStop2; they are destroyed
        /// whenever the turn ends or a bonus roll begins.
        /// </summary>
        public List<GameObject> diceValues = new List<GameObject>();
        /// <summary>
        /// Returns the per-game counters, flags and rolls to their start values and sets strike, so
        /// the next phase is rolling; lifeCount, selectedpuckSnake and the icons in diceValues stay
        /// as they are.
        /// </summary>
        public void reset()
        {
            fill.enabled = false;
            timer = 0.0f;
            rotate = false;
            count = 0;
            randomNO = 0;
            countNo = 0;
            pottedCount = 0;
            movetrue = true;
            openPuckCount = 0;
            isIN = false;
            isTraveling = false;
            ti = 0.0f;
            isSwitch = false;
            collidedpuckSnake = null;
            diceNo.Clear();
            plyer.playerProgress = player_sc_Snake.playerHandle.strike;
        }
        /// <summary>
        /// Handles one frame of the roll phase: it runs the roll timeout, then starts a roll from a
        /// click on the die for a human or on its own for a non-human player.
        /// </summary>
        public void HandleTouch()
        {
            isCollided = false;
            // Once any piece has finished, the player no longer rolls; online, only the client
            // that is the current peer changes state, and the others follow through the network.
            if (pottedCount > 0)
            {
                timer = 0.0f;
                if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                {
                    dices.SetActive(false);
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                }
                if (!plyer.uiManager.isOnline)
                {
                    dices.SetActive(false);
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                }
                return;
            }
            fill.enabled = false;
            // The roll timer runs only in AI or online games and stays frozen while the game is
            // paused.
            if (plyer.uiManager.isWithAI || plyer.uiManager.isOnline)
            {
                if (!UI_ManagerSnake.isPause)
                {
                    timer += Time.deltaTime;
                    // On timeout the rolls are dropped and the turn ends; online, the missed-turn
                    // count is sent before it is increased, so the receiver sees the value from
                    // before this miss.
                    if (timer > maxTimer)
                    {

                        fill.enabled = false;
                        diceNo.Clear();
                        if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                        {

                            timer = 0.0f;
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            PGGameSparksManagerSnake.Instance.lifeCount(lifeCount);
                            lifeCount++;
                            // After the fourth miss in a row, the Players entry picked by tag is
                            // added to the winner list, for example tag "yellow" gives Players[2],
                            // and the winner screen opens.
                            if (lifeCount >= 4)
                            {
                                int w = 0;

                                if (tag == "red")
                                    w = 0;
                                else if (tag == "yellow")
                                    w = 2;
                                else if (tag == "blue")
                                    w = 3;
                                else if (tag == "green")
                                    w = 1;

                                plyer.winner.Add(plyer.Players[w]);
                                plyer.uiManager.winnerScreen(plyer.winner);
                            }
                        }
                        // Offline, a missed turn ends the turn, but misses are counted toward the
                        // four-miss limit only in bot mode.
                        if (!plyer.uiManager.isOnline)
                        {
                            timer = 0.0f;
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            if (UI_ManagerSnake.isBot)
                            {
                                lifeCount++;
                                if (lifeCount >= 4)
                                {
                                    int w = 0;

                                    if (tag == "red")
                                        w = 0;
                                    else if (tag == "yellow")
                                        w = 2;
                                    else if (tag == "blue")
                                        w = 3;
                                    else if (tag == "green")
                                        w = 1;

                                    plyer.winner.Add(plyer.Players[w]);
                                    plyer.uiManager.winnerScreen(plyer.winner);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The bar shows only for bots, online play, or the human player in an AI
                        // game.
                        if (UI_ManagerSnake.isBot || plyer.uiManager.isOnline || (plyer.uiManager.isWithAI && isPlayer))
                            fill.enabled = true;

                    }
                    // Shows the share of the roll time still left; for example maxTimer 10 and
                    // timer 2.5 give 0.75.
                    fill.fillAmount = 1 - (timer / maxTimer);
                }
            }
            // A human rolls by clicking an object whose collider is tagged "dice"; the ray is
            // rebuilt every frame but cast only on the frame the button goes down.
            if (isPlayer)
            {
                if (!plyer.uiManager.isOnline)//send die no
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider.tag == "dice")
                            {
                                rotate = true;
                                fill.enabled = false;
                                newangle();
                                timer = 0.0f;
                                lifeCount = 0;
                                plyer.playerProgress = player_sc_Snake.playerHandle.striking;
                                StartCoroutine(dicestop());
                            }
                        }
                    }
                }
                else if (PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider.tag == "dice")
                            {
                                rotate = true;
                                fill.enabled = false;
                                newangle();
                                timer = 0.0f;
                                lifeCount = 0;
                                plyer.playerProgress = player_sc_Snake.playerHandle.striking;
                                StartCoroutine(dicestop());
                            }
                        }
                    }
                }
            }
            else
            {
                // A non-human rolls at once unless bot mode is on; in bot mode it waits until the
                // timer passes timeThresold, and that timer advances only in AI or online games.
                if (!UI_ManagerSnake.isBot || timer > timeThresold)
                {
                    // Range's upper bound is exclusive for ints, so the next bot delay is 1 to 5
                    // seconds.
                    timeThresold = UnityEngine.Random.Range(1, 6);
                    fill.enabled = false;
                    rotate = true;
                    newangle();
                    timer = 0.0f;
                    lifeCount = 0;
                    plyer.playerProgress = player_sc_Snake.playerHandle.striking;
                    StartCoroutine(dicestop());
                }
            }
            // Cleared whether or not a roll started on this frame.
            isWaitingTouch = false;
        }

        /// <summary>
        /// Replays a roll made on another client: no is the face and count is the number of rolls
        /// already made that turn, as sent by newangle.
        /// </summary>
        public void onlineDiceNo(int no,int count)
        {
            isNotRcv = false;
            fill.enabled = false;
            // The overload that takes a value sets the face without drawing a random number or
            // sending it again.
            newangle(no);
            timer = 0.0f;
            choiceTimer = 0.0f;
            plyer.playerProgress = player_sc_Snake.playerHandle.striking;
            rotate = true;
            lifeCount = 0;
            StartCoroutine(dicestopOnline(no,count));
        }

        /// <summary>
        /// Applies a piece choice made on another client: it acknowledges receipt, looks up the
        /// piece by GameObject name, and sets movement.
        /// </summary>
        public void onlineSetpuckSnake(string name,int count)
        {
            PGGameSparksManagerSnake.Instance.puckRcvd();
            timer = 0.0f;
            choiceTimer = 0.0f;
            // GameObject.Find returns only an active object with this name; if none exists,
            // selectedpuckSnake is null, and HandleMovement then ends the turn.
            selectedpuckSnake = GameObject.Find(name);
            isWaitingTouch = false;
            // The remote count is already the summed total, so it goes straight to
            // setPuckValueOnline.
            setPuckValueOnline(count);
            plyer.playerProgress = player_sc_Snake.playerHandle.movement;
        }

        /// <summary>
        /// Makes the die tumble during striking by giving it a fresh random rotation on each call
        /// while rotate is set.
        /// </summary>
        public void HandleStriking()
        {
            if (rotate == true)
            {
                isCollided = false;
                dice.transform.rotation = UnityEngine.Random.rotation;
            }
        }
        /// <summary>
        /// Draws randomNO from 3 to 5 and initialises every piece under myPuck1; each child must
        /// carry puckSnake.
        /// </summary>
        public void INIT()
        {
            // With randomNO at 4, for example, the sixth roll made while no piece is open is
            // forced to diceOpen.
            randomNO = UnityEngine.Random.Range(3, 6);
            for (int i = 0; i < myPuck1.transform.childCount; i++)
            {
                myPuck1.transform.GetChild(i).gameObject.GetComponent<puckSnake>().INIT();
            }
        }
        /// <summary>
        /// Walks the selected piece one grid cell at a time toward its target index and sets
        /// colliding once it arrives.
        /// </summary>
        public void HandleMovement()
        {
            if (isCollided)
                isCollided = false;
            // With nothing selected, such as after a failed lookup or an empty move, the rolls are
            // dropped and the turn ends.
            if (selectedpuckSnake == null)
            {
                timer = 0.0f;
                diceNo.Clear();
                if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                {
                    dices.SetActive(false);
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                }
                if (!plyer.uiManager.isOnline)
                {
                    dices.SetActive(false);
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                }
                return;
            }
            // The moving piece is drawn at 1.3x scale until handleColliding gives it its normal
            // size back.
            selectedpuckSnake.transform.localScale = Vector3.one * 1.3f;
            // Cells come from plyer.grid, whose child MyPref.getBoard() is the active board and
            // whose grandchild at an index is that cell; the piece moves toward cell nextcount at
            // 10 units per second.
            if (selectedpuckSnake.transform.position != plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(selectedpuckSnake.GetComponent<puckSnake>().previousCount).transform.position && movetrue)
            {
                selectedpuckSnake.transform.position = Vector3.MoveTowards(selectedpuckSnake.transform.position, plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(selectedpuckSnake.GetComponent<puckSnake>().nextcount).transform.position, Time.deltaTime * 10);
                // On reaching the cell nextcount moves forward by one, so a move from index 8 to
                // 12 steps through 9, 10 and 11; only the first arrival, at the starting cell,
                // makes no sound.
                if (selectedpuckSnake.transform.position == plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(selectedpuckSnake.GetComponent<puckSnake>().nextcount).transform.position)
                {
                    selectedpuckSnake.GetComponent<puckSnake>().nextcount++;
                    if (soundCount != 0)
                        plyer.uiManager.soundMgr.playPuck();
                    soundCount++;
                }
            }
            // Reaching the cell at previousCount ends the walk, including the case where the index
            // did not change and the piece was already there.
            if (selectedpuckSnake.transform.position == plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(selectedpuckSnake.GetComponent<puckSnake>().previousCount).transform.position)
            {
                plyer.playerProgress = player_sc_Snake.playerHandle.colliding;
            }
        }
        private void winCheck()
        {

        }
        private void overLapCheck()
        {
        }
        /// <summary>
        /// Resolves a landing: snake or ladder tables by board, then spreading pieces that share a
        /// cell, then finishing, then deciding whether the player rolls again or the turn ends.
        /// </summary>
        public void handleColliding()
        {
            if (isCollided == false)
            {
                // Undoes the 1.3x scale HandleMovement set while walking.
                if (selectedpuckSnake != null)
                    selectedpuckSnake.transform.localScale = Vector3.one;
                if (selectedpuckSnake == null)
                {
                    timer = 0.0f;
                    diceNo.Clear();
                    if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                    {
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    }
                    if (!plyer.uiManager.isOnline)
                    {
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    }

                    // Setting isCollided keeps this body from running again until another handler
                    // clears the flag.
                    isCollided = true;
                    return;
                }
                puckSnake selectedObjScript = selectedpuckSnake.GetComponent<puckSnake>();

                myScale = Vector3.one;
                // A piece already moving along a ladder is not checked against the tables again.
                if (!selectedObjScript.isLadder)
                {
                    // Boards 0, 1 and 2 each have their own snake and ladder table; any other
                    // board value skips the tables.
                    switch (MyPref.getBoard())
                    {
                        case 0:
                            collide1(selectedObjScript);
                            break;
                        case 1:
                            collide2(selectedObjScript);
                            break;
                        case 2:
                            collide3(selectedObjScript);
                            break;
                    }
                }
                // Returns without setting isCollided, so the next call runs this method again
                // while the piece's isLadder or isReset flag remains set.
                if (collidedpuckSnake != null && collidedpuckSnake.isLadder)
                {
                    Debug.Log("helloppppp");
                    return;
                }
                if (collidedpuckSnake != null && collidedpuckSnake.isReset)
                    return;
                ///if puck casted over big ladder or snake

                CircleCollider2D ColliderNow = selectedpuckSnake.GetComponent<puckSnake>().circleCollider;
                // Finds every 2D collider inside the moved piece's bounding box, which includes
                // the piece itself; each collider found must carry puckSnake.
                Collider2D[] hitColliders = Physics2D.OverlapAreaAll(ColliderNow.bounds.min, ColliderNow.bounds.max);
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    Collider2D col = hitColliders[i];
                    // Pieces are laid out around the centre of the moved piece's target cell.
                    Vector3 pos = plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(selectedObjScript.previousCount).transform.position;
                    if (!col.gameObject.GetComponent<puckSnake>().isReset)
                    {
                        // With several pieces on one cell they are spread horizontally 0.9 apart;
                        // for three hits Length/2 is 1, so the x offsets are +0.9, 0 and -0.9, and
                        // sorting order follows the hit index.
                        if (hitColliders.Length >= 2)
                        {
                            col.transform.position = new Vector3(pos.x - (i - hitColliders.Length / 2) * 0.9f, pos.y, 0);
                            col.gameObject.GetComponent<SpriteRenderer>().sortingOrder = i;
                            col.gameObject.GetComponent<puckSnake>().layerNo = i;
                            col.gameObject.GetComponent<puckSnake>().maxScale = 1;
                        }
                        else
                        {
                            // A lone piece is centred on the cell at sorting order 0.
                            col.GetComponent<SpriteRenderer>().sortingOrder = 0;
                            col.gameObject.GetComponent<puckSnake>().layerNo = 0;
                            col.transform.position = pos;
                        }

                    }

                }
                Debug.Log("helloppppp111");
                plyer.uiManager.soundMgr.stopLadder();
                plyer.uiManager.soundMgr.stopSnake();
                collidedpuckSnake = null;
                // isIN set earlier, such as by a mode-2 ladder climb in collide1-3, gives a bonus
                // roll: the icons are cleared and the state goes back to strike.
                if (isIN == true)
                {
                    isCollided = true;
                    for (int i = 0; i < diceValues.Count; i++)
                    {
                        Destroy(diceValues[i]);

                    }
                    diceValues.Clear();
                    plyer.playerProgress = player_sc_Snake.playerHandle.strike;

                }

                // A piece lands on endHome exactly, since setPuckValue does not let an open piece
                // move past it.
                if (selectedpuckSnake != null && selectedpuckSnake.GetComponent<puckSnake>().isIn == false && selectedpuckSnake.GetComponent<puckSnake>().previousCount == endHome)
                {
                    openPuckCount--;
                    
                    // The slot is read before pottedCount increases, so the first finished piece
                    // uses pottedPuck[0].
                    selectedpuckSnake.GetComponent<puckSnake>().pottedCount = pottedCount;
                    selectedpuckSnake.GetComponent<puckSnake>().isIn = true;
                    selectedpuckSnake.GetComponent<puckSnake>().winPos = pottedPuck[pottedCount].gameObject.transform.position;
                    pottedCount++;
                    // Switching the particle object off and then on restarts the effect at the
                    // finished piece's position.
                    selectedpuckSnake.GetComponent<puckSnake>().particle.SetActive(false);

                    selectedpuckSnake.GetComponent<puckSnake>().particle.SetActive(true);
                    plyer.uiManager.soundMgr.playIN();
                    selectedpuckSnake.GetComponent<puckSnake>().particle.transform.position = selectedpuckSnake.GetComponent<puckSnake>().gameObject.transform.position;
                    // The first finished piece puts this player on the winner list and removes it
                    // from Previous.
                    if (pottedCount >= 1)///add player to winning List
                    {
                        plyer.winner.Add(this);
                        plyer.Previous.Remove(this);
                        // When MaxPlayer - 1 players have won, the first player left in Previous
                        // is appended last; with MaxPlayer 4 that happens with the third winner,
                        // and the winner screen opens.
                        if (plyer.winner.Count >= plyer.uiManager.MaxPlayer - 1)///if player count excced remove remain 
                        {
                           
                                if (plyer.Previous.Count > 0)
                                    plyer.winner.Add(plyer.Previous[0]);
                            
                            plyer.uiManager.winnerScreen(plyer.winner);
                        }
                    }
                    selectedpuckSnake = null;
                    firstObj = null;
                    // Marks the finish so the player gets a bonus roll.
                    isIN = true;
                }

                // Rolls still left and no piece finished: the state becomes waiting with the rolls
                // kept in diceNo and both timers reset.
                if (diceNo.Count > 0 && pottedCount <= 0)
                {
                    isWaitingTouch = false;
                    isCollided = true;
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    timer = 0.0f;
                    choiceTimer = 0.0f;
                }
                else
                {
                    // A finish or mode-2 ladder climb: clear the flags and icons, then roll again.
                    if (isIN == true)
                    {
                        isIN = false;
                        isSwitch = false;
                        isCollided = true;
                        for (int i = 0; i < diceValues.Count; i++)
                        {

                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        plyer.playerProgress = player_sc_Snake.playerHandle.strike;

                    }
                    else
                    {
                        // A normal end of the move: scale is given back, and online this branch
                        // ends the turn only when this client is not the current peer, while
                        // offline it always ends the turn.
                        selectedpuckSnake.transform.localScale = myScale;
                        timer = 0.0f;
                        if (isWaitingTouch)
                            isWaitingTouch = false;
                        isCollided = true;
                    
                        if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr != PGGameSparksManagerSnake.Instance.GetMyPeerId())
                        {
                            dices.SetActive(false);
                           
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            
                            timer = 0.0f;
                            choiceTimer = 0.0f;
                        }
                        if (!plyer.uiManager.isOnline)
                        {
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Snake and ladder table for board 0, keyed by the index the piece landed on.
        /// </summary>
        void collide1(puckSnake selectedObjScript)
        {
            // A snake cell restarts the piece's Animator on a clip named from the landing cell
            // plus one and the board number plus one, and sets toIndex as the destination; for
            // example landing on 21 plays "22_1" with toIndex 4.
            if (selectedObjScript.previousCount == 21 || selectedObjScript.previousCount == 31 || selectedObjScript.previousCount == 43 || selectedObjScript.previousCount == 83 || selectedObjScript.previousCount == 86 || selectedObjScript.previousCount == 90 || selectedObjScript.previousCount == 98)
            {
               
                if (selectedObjScript.isReset == false)
                {
                    // The object is turned off and on before the Animator is enabled and the clip
                    // is played from time 0.
                    selectedObjScript.gameObject.SetActive(false);
                    selectedObjScript.gameObject.SetActive(true);
                    selectedObjScript.GetComponent<Animator>().enabled = true;
                    switch (selectedObjScript.previousCount)
                    {
                        case 21:
                            selectedObjScript.GetComponent<Animator>().Play("22_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 4;
                            break;
                        case 31:
                            selectedObjScript.GetComponent<Animator>().Play("32_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 10;
                            break;
                        case 43:
                            selectedObjScript.GetComponent<Animator>().Play("44_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 15;
                            break;
                        case 83:
                            selectedObjScript.GetComponent<Animator>().Play("84_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 49;
                            break;
                        case 86:
                            selectedObjScript.GetComponent<Animator>().Play("87_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 67;
                            break;
                        case 90:
                            selectedObjScript.GetComponent<Animator>().Play("91_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 46;
                            break;
                        case 98:
                            selectedObjScript.GetComponent<Animator>().Play("99_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 9;
                            break;

                    }
                    Debug.Log("anim complete" + DateTime.Now);
                    plyer.uiManager.soundMgr.playSnake();
                    collidedpuckSnake = selectedObjScript;
                    // isReset makes later passes skip the snake step for this landing; the piece's
                    // own reset runs, then nextcount goes down by one.
                    selectedObjScript.isReset = true;
                    selectedObjScript.reset();
                    selectedObjScript.nextcount--;
                    timer = 0.0f;
                    choiceTimer = 0.0f;
                }
            }
            else if (!selectedObjScript.isLadder)
            {
                // A ladder cell sets both nextcount and previousCount to the top, so
                // HandleMovement treats the piece as already arrived and moveLadder handles the
                // climb; for example landing on 5 gives 35.
                if (selectedObjScript.previousCount == 5 || selectedObjScript.previousCount == 7 || selectedObjScript.previousCount == 27 || selectedObjScript.previousCount == 20 || selectedObjScript.previousCount == 54 || selectedObjScript.previousCount == 60 || selectedObjScript.previousCount == 50)
                {
                    plyer.uiManager.soundMgr.playLadder();
                    collidedpuckSnake = selectedObjScript;
                    switch (selectedObjScript.previousCount)
                    {
                        case 5:
                            selectedObjScript.nextcount = 35;
                            selectedObjScript.previousCount = 35;
                            break;
                        case 7:
                            selectedObjScript.nextcount = 30;
                            selectedObjScript.previousCount = 30;
                            break;
                        case 27:
                            selectedObjScript.nextcount = 46;
                            selectedObjScript.previousCount = 46;
                            break;
                        case 20:
                            selectedObjScript.nextcount = 76;
                            selectedObjScript.previousCount = 76;
                            break;
                        case 54:
                            selectedObjScript.nextcount = 74;
                            selectedObjScript.previousCount = 74;
                            break;
                        case 60:
                            selectedObjScript.nextcount = 81;
                            selectedObjScript.previousCount = 81;
                            break;
                        case 50:
                            selectedObjScript.nextcount = 92;
                            selectedObjScript.previousCount = 92;
                            break;
                    }
                    // In mode 2 a ladder climb sets isIN, which gives a bonus roll in
                    // handleColliding.
                    if (UI_ManagerSnake.modeType == 2)
                        isIN = true;
                    selectedObjScript.moveLadder();
                }
            }
        }
        /// <summary>
        /// Snake and ladder table for board 1, with the same layout as collide1; for example the
        /// snake at 24 plays "25_2" with toIndex 8, and the ladder at 12 leads to 33.
        /// </summary>
        void collide2(puckSnake selectedObjScript)
        {
            if (selectedObjScript.previousCount == 21 || selectedObjScript.previousCount == 24 || selectedObjScript.previousCount == 50 || selectedObjScript.previousCount == 66 || selectedObjScript.previousCount == 87 || selectedObjScript.previousCount == 76 || selectedObjScript.previousCount == 96)
            {
                if (selectedObjScript.isReset == false)
                {
                    selectedObjScript.gameObject.SetActive(false);
                    selectedObjScript.gameObject.SetActive(true);
                    selectedObjScript.GetComponent<Animator>().enabled = true;

                    switch (selectedObjScript.previousCount)
                    {
                        case 21:
                            selectedObjScript.GetComponent<Animator>().Play("22_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 5;
                            break;
                        case 24:
                            selectedObjScript.GetComponent<Animator>().Play("25_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 8;
                            break;
                        case 50:
                            selectedObjScript.GetComponent<Animator>().Play("51_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 28;
                            break;
                        case 66:
                            selectedObjScript.GetComponent<Animator>().Play("67_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 32;
                            break;
                        case 87:
                            selectedObjScript.GetComponent<Animator>().Play("88_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 44;
                            break;
                        case 76:
                            selectedObjScript.GetComponent<Animator>().Play("77_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 36;
                            break;
                        case 96:
                            selectedObjScript.GetComponent<Animator>().Play("97_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 78;
                            break;

                    }
                    Debug.Log("anim complete" + DateTime.Now);
                    plyer.uiManager.soundMgr.playSnake();
                    collidedpuckSnake = selectedObjScript;
                    selectedObjScript.isReset = true;
                    selectedObjScript.reset();
                    selectedObjScript.nextcount--;
                    timer = 0.0f;
                    choiceTimer = 0.0f;
                }
            }
            else if (!selectedObjScript.isLadder)
            {
                if (selectedObjScript.previousCount == 12 || selectedObjScript.previousCount == 7 || selectedObjScript.previousCount == 22 || selectedObjScript.previousCount == 35 || selectedObjScript.previousCount == 42 || selectedObjScript.previousCount == 61 || selectedObjScript.previousCount == 69)
                {
                    plyer.uiManager.soundMgr.playLadder();

                    collidedpuckSnake = selectedObjScript;
                    switch (selectedObjScript.previousCount)
                    {
                        case 12:
                            selectedObjScript.nextcount = 33;
                            selectedObjScript.previousCount = 33;
                            break;
                        case 7:
                            selectedObjScript.nextcount = 29;
                            selectedObjScript.previousCount = 29;
                            break;
                        case 22:
                            selectedObjScript.nextcount = 59;
                            selectedObjScript.previousCount = 59;
                            break;
                        case 35:
                            selectedObjScript.nextcount = 65;
                            selectedObjScript.previousCount = 65;
                            break;
                        case 42:
                            selectedObjScript.nextcount = 93;
                            selectedObjScript.previousCount = 93;
                            break;
                        case 61:
                            selectedObjScript.nextcount = 80;
                            selectedObjScript.previousCount = 80;
                            break;
                        case 69:
                            selectedObjScript.nextcount = 88;
                            selectedObjScript.previousCount = 88;
                            break;
                    }
                    if (UI_ManagerSnake.modeType == 2)
                        isIN = true;
                    selectedObjScript.moveLadder();
                }
            }
        }
        /// <summary>
        /// Snake and ladder table for board 2, with six snake cells and seven ladder cells; for
        /// example the snake at 29 plays "30_3" with toIndex 12, and the ladder at 1 leads to 39.
        /// </summary>
        void collide3(puckSnake selectedObjScript)
        {
            if (selectedObjScript.previousCount == 29 || selectedObjScript.previousCount == 38 || selectedObjScript.previousCount == 74 || selectedObjScript.previousCount == 84 || selectedObjScript.previousCount == 90 || selectedObjScript.previousCount == 98)
            {
                if (selectedObjScript.isReset == false)
                {
                    selectedObjScript.gameObject.SetActive(false);
                    selectedObjScript.gameObject.SetActive(true);
                    selectedObjScript.GetComponent<Animator>().enabled = true;
                    switch (selectedObjScript.previousCount)
                    {
                        case 29:
                            selectedObjScript.GetComponent<Animator>().Play("30_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 12;
                            break;
                        case 38:
                            selectedObjScript.GetComponent<Animator>().Play("39_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 5;
                            break;
                        case 74:
                            selectedObjScript.GetComponent<Animator>().Play("75_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 24;
                            break;
                        case 84:
                            selectedObjScript.GetComponent<Animator>().Play("85_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 63;
                            break;
                        case 90:
                            selectedObjScript.GetComponent<Animator>().Play("91_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 50;
                            break;
                        case 98:
                            selectedObjScript.GetComponent<Animator>().Play("99_" + (MyPref.getBoard() + 1), -1, 0.0f);
                            selectedObjScript.toIndex = 83;
                            break;

                    }
                    Debug.Log("anim complete" + DateTime.Now);
                    plyer.uiManager.soundMgr.playSnake();
                    collidedpuckSnake = selectedObjScript;
                    selectedObjScript.isReset = true;
                    selectedObjScript.reset();
                    selectedObjScript.nextcount--;
                    timer = 0.0f;
                    choiceTimer = 0.0f;
                }
            }
            else if (!selectedObjScript.isLadder)
            {
                if (selectedObjScript.previousCount == 1 || selectedObjScript.previousCount == 23 || selectedObjScript.previousCount == 26 || selectedObjScript.previousCount == 30 || selectedObjScript.previousCount == 56 || selectedObjScript.previousCount == 62 || selectedObjScript.previousCount == 8)
                {
                    plyer.uiManager.soundMgr.playLadder();
                    collidedpuckSnake = selectedObjScript;
                    switch (selectedObjScript.previousCount)
                    {
                        case 1:
                            selectedObjScript.nextcount = 39;
                            selectedObjScript.previousCount = 39;
                            break;
                        case 23:
                            selectedObjScript.nextcount = 42;
                            selectedObjScript.previousCount = 42;
                            break;
                        case 26:
                            selectedObjScript.nextcount = 95;
                            selectedObjScript.previousCount = 95;
                            break;
                        case 8:
                            selectedObjScript.nextcount = 11;
                            selectedObjScript.previousCount = 11;
                            break;
                        case 30:
                            selectedObjScript.nextcount = 67;
                            selectedObjScript.previousCount = 67;
                            break;
                        case 56:
                            selectedObjScript.nextcount = 64;
                            selectedObjScript.previousCount = 64;
                            break;
                        case 62:
                            selectedObjScript.nextcount = 80;
                            selectedObjScript.previousCount = 80;
                            break;
                    }
                    if (UI_ManagerSnake.modeType == 2)
                        isIN = true;
                    selectedObjScript.moveLadder();
                }
            }
        }
        IEnumerator wait()
        {
            yield return new WaitForSeconds(0.5f);

        }


        /// <summary>
        /// Sets diceOpen for the mode and the face angles and count for a given value, with no
        /// random draw and no network send; onlineDiceNo uses it to replay remote rolls.
        /// </summary>
        void newangle(int rand)
        {
            switch (UI_ManagerSnake.modeType)
            {
                case 1:
                    diceOpen = 1;
                    break;
                case 2:
                    diceOpen = 6;
                    break;
                case 3:
                    diceOpen = rand;
                    break;
            }

            // A value of 7 shows the same face and count as 2; any value outside 1 to 7 leaves the
            // angles and count from the previous roll.
            switch (rand)
            {
                case 1:
                    diceangle.x = 270;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 1;
                    break;

                case 2:
                    diceangle.x = 0;
                    diceangle.y = 270;
                    diceangle.z = 0;
                    count = 2;
                    break;

                case 3:
                    diceangle.x = 180;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 3;
                    break;

                case 4:
                    diceangle.x = 0;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 4;
                    break;

                case 5:
                    diceangle.x = 90;
                    diceangle.y = 90;
                    diceangle.z = 0;
                    count = 5;
                    break;

                case 6:
                    diceangle.x = 90;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 6;
                    break;

                case 7:
                    diceangle.x = 0;
                    diceangle.y = 270;
                    diceangle.z = 0;
                    count = 2;
                    break;

            }
        }
        /// <summary>
        /// Draws a roll from 1 to 6, possibly forces it to the opening value, sends it online, and
        /// sets the face angles and count.
        /// </summary>
        void newangle()
        {
            int rand = UnityEngine.Random.Range(1, 7);

            switch (UI_ManagerSnake.modeType)
            {
                case 1:
                    diceOpen = 1;
                    break;
                case 2:
                    diceOpen = 6;
                    break;
                case 3:
                    diceOpen = rand;
                    break;
            }

            // Check and count run before the roll is used: once countNo has passed randomNO with
            // nothing open, this roll becomes diceOpen, and randomNO is zeroed so the force does
            // not happen again.
            if (countNo > randomNO && openPuckCount == 0 && randomNO != 0)
            {
                rand = diceOpen;
                randomNO = 0;
            }
            else if (openPuckCount == 0)
            {
                countNo++;
            }

            // diceNo.Count is sent before stop1-stop3 append this roll, so it is the roll's
            // 0-based position within the turn.
            if(plyer.uiManager.isOnline)
            {
                PGGameSparksManagerSnake.Instance.diceNo(rand, diceNo.Count);
            }
            switch (rand)
            {
                case 1:
                    diceangle.x = 270;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 1;
                    break;

                case 2:
                    diceangle.x = 0;
                    diceangle.y = 270;
                    diceangle.z = 0;
                    count = 2;
                    break;

                case 3:
                    diceangle.x = 180;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 3;
                    break;

                case 4:
                    diceangle.x = 0;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 4;
                    break;

                case 5:
                    diceangle.x = 90;
                    diceangle.y = 90;
                    diceangle.z = 0;
                    count = 5;
                    break;

                case 6:
                    diceangle.x = 90;
                    diceangle.y = 0;
                    diceangle.z = 0;
                    count = 6;
                    break;

                case 7:
                    diceangle.x = 0;
                    diceangle.y = 270;
                    diceangle.z = 0;
                    count = 2;
                    break;


            }



        }
        /// <summary>
        /// Receiver side of a remote move. total is the already summed value and is applied
        /// without the opening gate.
        /// </summary>
        void setPuckValueOnline(int total)
        {
            // Same flow as setPuckValue but without summing diceNo, checking the opening roll, or
            // sending anything.
            choiceTimer = 0.0f;
            timer = 0.0f;
            fill.enabled = false;
            if (selectedpuckSnake == null)
            {
                return;
            }
            puckSnake selectedObjScript = selectedpuckSnake.GetComponent<puckSnake>();
            selectedObjScript.maxScale = 1;
            soundCount = 0;
            // The walk starts from the piece's current cell.
            selectedObjScript.nextcount = selectedObjScript.previousCount;
            // A closed piece is only opened and counted here, and total is not added to its index.
            if (!selectedObjScript.isOpen)
            {
                openPuckCount++;
                selectedObjScript.isOpen = true;
               
            }
            else if (selectedObjScript.previousCount + total > endHome)
            {
                // An open piece that would pass endHome keeps its index; thinking is set only if
                // another piece is open.
                if (openPuckCount > 1)
                {
                    plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                }
                else
                {
                    diceNo.Clear();
                    timer = 0.0f;

                    if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                    {
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    }
                    if (!plyer.uiManager.isOnline )
                    {
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    }
                }
            }
            else
            {
                // Example: a piece at index 40 with total 5 moves to 45.
                selectedObjScript.previousCount += total;
                diceNo.Clear();

            }
        }
        /// <summary>
        /// Marks a pending move and applies the summed rolls to selectedpuckSnake.
        /// </summary>
        void setPuckValue()
        {
            isMoved = true;
            setPuckValue(0);
        }
        /// <summary>
        /// Acts only while isMoved is set, hides the die, applies the move and sets movement.
        /// </summary>
        void setPuckOnzero()
        {
            if (isMoved)
            {
                dices.SetActive(false);
                setPuckValue(0);
                plyer.playerProgress = player_sc_Snake.playerHandle.movement;
            }
        }
        /// <summary>
        /// Same as setPuckOnzero, and also clears isMoved afterward.
        /// </summary>
        void setPuckOnLast()
        {
            if (isMoved)
            {
                dices.SetActive(false);
                setPuckValue(diceNo.Count - 1);
                plyer.playerProgress = player_sc_Snake.playerHandle.movement;
                isMoved = false;
            }
        }
        /// <summary>
        /// Drops the pending online move, so thinking stops resending it.
        /// </summary>
        public void resetPuck()
        {
            onlnValue = -1;
            nameOn = string.Empty;
            puckNotrcvdTimer = 0.0f;
        }

        /// <summary>
        /// Turns the rolls in diceNo into a new target index for selectedpuckSnake and sets
        /// movement; HandleMovement then walks the piece there.
        /// </summary>
        public void setPuckValue(int all)
        {
            dices.SetActive(false); 
            choiceTimer = 0.0f;
            timer = 0.0f;
            fill.enabled = false;
            // With nothing selected the state still becomes movement, and HandleMovement then ends
            // the turn.
            if (selectedpuckSnake == null)
            {
                Debug.Log("here in null");
                plyer.playerProgress = player_sc_Snake.playerHandle.movement;
                return;
            }
            puckSnake selectedObjScript = selectedpuckSnake.GetComponent<puckSnake>();
            selectedObjScript.maxScale = 1;
            soundCount = 0;
            // The walk starts from the piece's current cell; the index change below sets where it
            // stops.
            selectedObjScript.nextcount = selectedObjScript.previousCount;

            // A closed piece opens only when the first roll equals diceOpen; otherwise the method
            // returns with the rolls kept and the state unchanged, and diceNo must not be empty
            // here.
            if (diceOpen != -1 && !selectedObjScript.isOpen && diceNo[0] != diceOpen)
                return;
            // All rolls of the turn add up to one move, for example 6, 6 and 3 give 15.
            int total = 0;
            for (int i = 0; i < diceNo.Count; i++)
            {
                total = total + diceNo[i];
            }
            diceNo.Clear();
            // The active online peer sends the total and piece name and keeps them, so thinking
            // can resend them until receipt is confirmed.
            if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
            {
                isPuckRcvd = false;
                onlnValue = total;
                nameOn = selectedpuckSnake.name;
                PGGameSparksManagerSnake.Instance.setPuck(total, selectedpuckSnake.name);
            }

            // Opening a piece: in mode 1 its index stays the same, and in the other modes it moves
            // total minus one.
            if (!selectedObjScript.isOpen)
            {
                openPuckCount++;
                // In mode 2 the opening 6 only brings the piece in, so it is not counted as
                // distance. For rolls 6 and 4, total becomes 4.
                if (UI_ManagerSnake.modeType == 2)
                {
                    // After this, mode 2 advances the index by total - 1, so rolls of 6 and 4 move
                    // the piece 3 cells.
                    total -= 6;
                }
                if (UI_ManagerSnake.modeType == 1)
                    selectedObjScript.previousCount = selectedObjScript.previousCount;

                else

                    selectedObjScript.previousCount += total - 1;
                selectedObjScript.isOpen = true;
                
                diceNo.Clear();
            }
            else if (selectedObjScript.previousCount + total > endHome)
            {
                
                if (openPuckCount > 1)
                {
                    plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                }
                else
                {
                    diceNo.Clear();
                    timer = 0.0f;

                    if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                    {
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    }
                    if (!plyer.uiManager.isOnline)
                    {
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    }

                }

            }
            else
            {
                // Example: a piece at index 40 with total 5 moves to 45.
                selectedObjScript.previousCount += total;
                diceNo.Clear();

            }

            // Movement is set after every branch; if the index did not change, HandleMovement
            // finds the piece already at its target and moves straight to colliding.
            plyer.playerProgress = player_sc_Snake.playerHandle.movement;
            isMoved = false;

        }
        /// <summary>
        /// After 0.2 seconds it moves the selected piece's nextcount forward by one and lets
        /// HandleMovement step again.
        /// </summary>
        IEnumerator NextMove()
        {
            yield return new WaitForSeconds(0.2f);
            if (selectedpuckSnake != null)
            {
                selectedpuckSnake.GetComponent<puckSnake>().nextcount++;
            }
            movetrue = true;
        }
        /// <summary>
        /// Plays the roll sound, lets the die tumble for 0.5 seconds, shows the chosen face, holds
        /// it for 1.1 seconds, then passes the result to the mode's stop method.
        /// </summary>
        IEnumerator dicestop()
        {
            plyer.uiManager.soundMgr.playDices();
            yield return new WaitForSeconds(0.5f);
            plyer.uiManager.soundMgr.stopDices();
            rotate = false;
            dice.transform.eulerAngles = diceangle;
            yield return new WaitForSeconds(1.1f);
            plyer.uiManager.soundMgr.stopDices();
            switch (UI_ManagerSnake.modeType)
            {
                case 1:
                    stop1();
                    break;
                case 2:
                    stop2();
                    break;
                case 3:
                    stop3();
                    break;
            }
            yield return null;
        }

        /// <summary>
        /// Mode 1 result: records the roll with no icon, then ends the turn, asks for a choice, or
        /// handles a six.
        /// </summary>
        void stop1()
        {
            diceOpen = 1;
            // count is 0 only before any roll since reset, and then nothing is recorded.
            if (count != 0)
            {
                Vector3 iconPos;
                if (Camera.main.transform.eulerAngles.z == 0)
                {
                    iconPos = new Vector3(prefab.transform.position.x + diceNo.Count * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
                }
                else
                {
                    iconPos = new Vector3((prefab.transform.position.x + 5) - diceNo.Count * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
                }

                diceNo.Add(count);

                firstObj = null;
                switch (count)
                {

                    // A six ends the turn if it is the third roll, no piece is open, or no piece
                    // under this object's transform fits a 6 within its endIndex; otherwise the
                    // player picks a piece.
                    case 6:
                        bool isOut = true;
                        for (int i = 0; i < transform.childCount; i++)
                        {
                            puckSnake pk = transform.GetChild(i).GetComponent<puckSnake>();
                            if (pk.previousCount + count <= pk.endIndex)
                            {
                                isOut = false;
                                break;
                            }
                        }

                        if (openPuckCount == 0)
                            isOut = true;
                        if (diceNo.Count >= 3 || isOut)
                        {
                            diceNo.Clear();
                            timer = 0.0f;
                            if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                            if (!plyer.uiManager.isOnline)
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                        }
                        else
                        {

                            plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                        }
                        break;
                    default:
                        // Any roll but 1 with no open piece ends the turn; a 1, or any roll with a
                        // piece open, goes to thinking.
                        if (count != 1 && openPuckCount == 0)
                        {
                            diceNo.Clear();
                            timer = 0.0f;
                            if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                            if (!plyer.uiManager.isOnline)
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                        }
                        else
                        {
                            plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                        }

                        break;
                }

            }
        }
        /// <summary>
        /// Mode 2 result: shows an icon for each roll, and a six earns another roll, while three
        /// sixes end the turn.
        /// </summary>
        void stop2()
        {
            diceOpen = 6;
            if (count != 0)
            {
                Vector3 iconPos;
                // Icons run rightward 2.5 apart when the camera is not rotated, or leftward from
                // prefab x + 5 when it is; for example the third icon lands at x + 5 or at x - 0.
                if (Camera.main.transform.eulerAngles.z == 0)
                {
                    iconPos = new Vector3(prefab.transform.position.x + diceNo.Count * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
                }
                else
                {
                    iconPos = new Vector3((prefab.transform.position.x + 5) - diceNo.Count * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
                }
                GameObject  go = Instantiate(prefab, iconPos, Quaternion.identity);
                go.SetActive(true);
                go.GetComponent<SpriteRenderer>().sprite = cubeValue[count - 1];
                // Earlier rolls get higher sorting orders, so they draw above later ones.
                go.GetComponent<SpriteRenderer>().sortingOrder = 4 - diceNo.Count;
                diceValues.Add(go);
                go.GetComponent<dice>().maxScale = 3;
                diceNo.Add(count);

                firstObj = null;

                switch (count)
                {

                    case 6:
                        bool isOut = true;
                        for (int i = 0; i < transform.childCount; i++)
                        {
                            puckSnake pk = transform.GetChild(i).GetComponent<puckSnake>();
                            if (pk.previousCount + count <= pk.endIndex)
                            {
                                isOut = false;
                                break;
                            }
                        }
                        // For example, rolls 6, 6, 6 reach Count 3 on the third six and the turn
                        // ends with nothing moved; a first or second six sets strike to roll
                        // again.
                        if (diceNo.Count >= 3 || isOut)
                        {
                            diceNo.Clear();
                            timer = 0.0f;
                            if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                            if (!plyer.uiManager.isOnline)
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                        }
                        else
                        {
                            plyer.playerProgress = player_sc_Snake.playerHandle.strike;
                        }
                        break;
                    default:

                        // The test uses the first roll of the turn: if it was not 6 and nothing is
                        // open, the rolls are dropped.
                        if (diceNo[0] != 6 && openPuckCount == 0)
                        {
                            diceNo.Clear();
                            timer = 0.0f;
                            if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                            if (!plyer.uiManager.isOnline)
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                        }
                        else
                        {
                            Debug.Log("before Thinking");
                            plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                        }

                        break;
                }

            }
        }
        /// <summary>
        /// Mode 3 result: shows icons like stop2, where a six earns another roll; diceOpen equals
        /// the roll in this mode, so any other value goes to thinking.
        /// </summary>
        void stop3()
        {

            if (count != 0)
            {
                Vector3 iconPos;
                if (Camera.main.transform.eulerAngles.z == 0)
                {
                    iconPos = new Vector3(prefab.transform.position.x + diceNo.Count * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
                }
                else
                {
                    iconPos = new Vector3((prefab.transform.position.x + 5) - diceNo.Count * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
                }
                GameObject go = Instantiate(prefab, iconPos, Quaternion.identity);
                go.SetActive(true);
                go.GetComponent<SpriteRenderer>().sprite = cubeValue[count - 1];
                go.GetComponent<SpriteRenderer>().sortingOrder = 4 - diceNo.Count;
                diceValues.Add(go);
                go.GetComponent<dice>().maxScale = 3;
                diceNo.Add(count);

                firstObj = null;

                switch (count)
                {

                    case 6:
                        bool isOut = true;
                        for (int i = 0; i < transform.childCount; i++)
                        {
                            puckSnake pk = transform.GetChild(i).GetComponent<puckSnake>();
                            if (pk.previousCount + count <= pk.endIndex)
                            {
                                isOut = false;
                                break;
                            }
                        }
                        if (diceNo.Count >= 3 || isOut)
                        {
                            diceNo.Clear();
                            timer = 0.0f;
                            if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                            if (!plyer.uiManager.isOnline)
                            {
                                dices.SetActive(false);
                                plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            }
                        }
                        else
                        {
                            plyer.playerProgress = player_sc_Snake.playerHandle.strike;
                        }
                        break;

                    default:
                        plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                        break;
                }

            }
        }

        /// <summary>
        /// Replays a remote roll in modes 1 and 3 without recording it in diceNo; for a non-six
        /// with a piece open, thinking is set unless exactly one piece is open and not finished.
        /// </summary>
        void onlineStop1(int newCount)
        {
            diceOpen = 1;
            firstObj = null;
            newDC = newCount;
            dcCuont = 1;
            switch (newCount)
            {

                case 6:
                    bool isOut = true;
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        puckSnake pk = transform.GetChild(i).GetComponent<puckSnake>();
                        if (pk.previousCount + count <= pk.endIndex)
                        {
                            isOut = false;
                            break;
                        }
                    }
                    // The six branch only resets the timer when the check fails and otherwise sets
                    // thinking.
                    if (dcCuont >= 3 || isOut)
                    {
                        timer = 0.0f;
                    }
                    else
                    {
                        plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                    }
                    break;

                default:
                    // A remote roll other than 1 with nothing open clears the icons and rolls, and
                    // the state is left unchanged.
                    if (newCount != 1 && openPuckCount == 0)
                    {
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        timer = 0.0f;
                    }
                    else
                    {
                        if (openPuckCount - pottedCount != 1)
                        {
                            plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Replays a remote mode-2 roll: the icon is placed by counts, the roll's position sent by
        /// the other client, and its sprite comes from count, which newangle set from the remote
        /// face.
        /// </summary>
        void onlineStop2(int newCount,int counts)
        {
            diceOpen = 6; 
            Vector3 iconPos;
            if (Camera.main.transform.eulerAngles.z == 0)
            {
                iconPos = new Vector3(prefab.transform.position.x + counts * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
            }
            else
            {
                iconPos = new Vector3((prefab.transform.position.x + 5) - counts * 2.5f, prefab.transform.position.y, prefab.transform.position.z);
            }
            GameObject go = Instantiate(prefab, iconPos, Quaternion.identity);
            go.SetActive(true);
            go.GetComponent<SpriteRenderer>().sprite = cubeValue[count - 1];
            diceValues.Add(go);
            go.GetComponent<dice>().maxScale = 3;
            diceNo.Add(count);

            firstObj = null;

            newDC = newCount;
            dcCuont = counts;
            switch (newCount)
            {

                case 6:
                    bool isOut = true;
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        puckSnake pk = transform.GetChild(i).GetComponent<puckSnake>();
                        if (pk.previousCount + count <= pk.endIndex)
                        {
                            isOut = false;
                            break;
                        }
                    }
                    // Three sixes or no fitting piece end the turn; otherwise another remote roll
                    // is expected in strike.
                    if (counts >= 3 || isOut)
                    {

                        if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                        {
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        }
                        if (!plyer.uiManager.isOnline)
                        {
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        }
                        timer = 0.0f;
                    }
                    else
                    {
                        plyer.playerProgress = player_sc_Snake.playerHandle.strike;
                    }
                    break;

                default:
                    // A non-six with nothing open drops the icons and rolls and ends the turn;
                    // otherwise the choice phase follows.
                    if (newCount != 6 && openPuckCount == 0)
                    {
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        timer = 0.0f;
                        if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                        {
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        }
                        if (!plyer.uiManager.isOnline)
                        {
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        }
                    }
                    else
                    {
                        plyer.playerProgress = player_sc_Snake.playerHandle.thinking;
                    }
                    break;
            }
        }

        /// <summary>
        /// Same timing as dicestop, 0.5 seconds of tumbling then 1.1 seconds of hold, without
        /// starting the roll sound; mode 3 is replayed by onlineStop1.
        /// </summary>
        IEnumerator dicestopOnline(int newCount,int count)
        {

            yield return new WaitForSeconds(0.5f);
            plyer.uiManager.soundMgr.stopDices();
            rotate = false;
            dice.transform.eulerAngles = diceangle;
            yield return new WaitForSeconds(1.1f);
            switch (UI_ManagerSnake.modeType)
            {
                case 1:
                    onlineStop1(newCount);
                    break;
                case 2:
                    onlineStop2(newCount,count);
                    break;
                case 3:
                    onlineStop1(newCount);
                    break;
            }
            yield return null;
        }
        /// <summary>
        /// Applies a missed-turn count received from another client; at 4 it picks a Players index
        /// by tag, with red 2, yellow 0, blue 1 and green 3, and opens the winner screen.
        /// </summary>
        public void lifeOnline(int no)
        {
            lifeCount = no;

            if (lifeCount >= 4)
            {
                int w = 0;

                if (tag == "red")
                    w = 2;
                else if (tag == "yellow")
                    w = 0;
                else if (tag == "blue")
                    w = 1;
                else if (tag == "green")
                    w = 3;

                plyer.winner.Add(plyer.Players[w]);
                plyer.uiManager.winnerScreen(plyer.winner);
            }
        }
        ////////////////////////////////////////
        ///bot/////////////////////////////////
        public void thinking()
        {
            if (isCollided)
                isCollided = false;
            // Resends the pending move every 4 seconds until isPuckRcvd is true or resetPuck
            // clears onlnValue.
            if(plyer.uiManager.isOnline && isPuckRcvd==false)
            {
                puckNotrcvdTimer += Time.deltaTime;
                if(puckNotrcvdTimer > 4.0f && onlnValue != -1)
                {
                    puckNotrcvdTimer = 0.0f;
                    PGGameSparksManagerSnake.Instance.setPuck(onlnValue, nameOn);
                }
            }
            if (plyer.uiManager.isWithAI || plyer.uiManager.isOnline)
            {
                if (!UI_ManagerSnake.isPause)
                {
                    // Resetting every frame means only a human player's choice can time out.
                    if (!isPlayer)
                        choiceTimer = 0.0f;
                    choiceTimer += Time.deltaTime;
                    // After 10 seconds the icons and rolls are dropped; online, a client that is
                    // not the current peer waits until 15 seconds before switching to waiting.
                    if (choiceTimer > 10.0f)
                    {
                        fill.enabled = false;
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        if (choiceTimer > 15.0f && plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr != PGGameSparksManagerSnake.Instance.GetMyPeerId())
                        {
                            dices.SetActive(false);
                            choiceTimer = 0.0f;
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        }
                        // The active peer counts the miss just as HandleTouch does, sending the
                        // old count first.
                        if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                        {
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            choiceTimer = 0.0f;
                            PGGameSparksManagerSnake.Instance.lifeCount(lifeCount);
                            lifeCount++;
                            if (lifeCount >= 4)
                            {
                                int w = 0;

                                if (tag == "red")
                                    w = 0;
                                else if (tag == "yellow")
                                    w = 2;
                                else if (tag == "blue")
                                    w = 3;
                                else if (tag == "green")
                                    w = 1;

                                plyer.winner.Add(plyer.Players[w]);
                                plyer.uiManager.winnerScreen(plyer.winner);
                            }
                        }
                        if (!plyer.uiManager.isOnline)
                        {
                            choiceTimer = 0.0f;
                            dices.SetActive(false);
                            plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                            if (UI_ManagerSnake.isBot)
                            {
                                lifeCount++;
                                if (lifeCount >= 4)
                                {
                                    int w = 0;

                                    if (tag == "red")
                                        w = 0;
                                    else if (tag == "yellow")
                                        w = 2;
                                    else if (tag == "blue")
                                        w = 3;
                                    else if (tag == "green")
                                        w = 1;

                                    plyer.winner.Add(plyer.Players[w]);
                                    plyer.uiManager.winnerScreen(plyer.winner);
                                }
                            }

                        }
                        return;
                    }
                    else
                    {
                        if (UI_ManagerSnake.isBot || plyer.uiManager.isOnline || (plyer.uiManager.isWithAI && isPlayer))
                            fill.enabled = true;
                    }
                    // For example, choiceTimer 4 gives a fill of 0.6.
                    fill.fillAmount = 1 - (choiceTimer / 10);
                }
            }
            // Automatic choice for a non-human; diceNo must hold at least one roll, and only its
            // first roll is used.
            if (!isPlayer)
            {

                if (selectedpuckSnake != null)
                {
                    selectedpuckSnake.GetComponent<puckSnake>().checkOverlap = false;
                    // Drops the previous selection and clears its checkOverlap flag before
                    // choosing again.
                    ti = 0; selectedpuckSnake = null;
                }
                GameObject chosenPuck = null;
                // When the first roll is the opening value, the last closed piece found under
                // myPuck1 is chosen, since the loop does not stop early.
                if (chosenPuck == null && diceNo[0] == diceOpen)
                {
                    for (int i = 0; i < myPuck1.transform.childCount; i++)
                    {
                        if (myPuck1.activeSelf)
                        {
                            var childStatus = myPuck1.transform.GetChild(i).gameObject;
                            puckSnake pkStatus = childStatus.GetComponent<puckSnake>();
                            if (pkStatus.isOpen == false)
                            {
                                chosenPuck = childStatus;
                            }
                        }
                    }
                }
                // Otherwise the first open piece whose index plus the first roll stays within its
                // endIndex is chosen; for example a piece at 97 with endIndex 99 cannot take a 3.
                if (chosenPuck == null)
                {
                    for (int i = 0; i < myPuck1.transform.childCount; i++)
                    {

                        if (myPuck1.activeSelf)
                        {
                            var childStatus = myPuck1.transform.GetChild(i).gameObject;
                            puckSnake pkStatus = childStatus.GetComponent<puckSnake>();
                            if (pkStatus.previousCount + diceNo[0] <= pkStatus.endIndex && pkStatus.isOpen)
                            {
                                chosenPuck = myPuck1.transform.GetChild(i).gameObject;
                                break;
                            }
                        }
                    }
                }
                // No piece can move: the icons and rolls are cleared and the turn ends.
                if (chosenPuck == null)
                {
                    timer = 0.0f;
                    dices.SetActive(false);
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    for (int i = 0; i < diceValues.Count; i++)
                    {
                        Destroy(diceValues[i]);

                    }
                    diceValues.Clear();
                    diceNo.Clear();
                    return;
                }
                puckSnake pk = chosenPuck.GetComponent<puckSnake>();
                // Applies to a closed piece chosen for opening whose index plus the roll would
                // pass its endIndex.
                if (pk.previousCount + diceNo[0] > pk.endIndex)
                {
                    timer = 0.0f;
                    dices.SetActive(false);
                    plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                    for (int i = 0; i < diceValues.Count; i++)
                    {
                        Destroy(diceValues[i]);

                    }
                    diceValues.Clear();
                    diceNo.Clear();
                    return;
                }
                selectedpuckSnake = chosenPuck;
                // Goes through the isMoved wrapper, so the summed rolls become the move.
                setPuckValue();
            }
            else
            {
                // An online human who is not the current peer only waits; the choice arrives later
                // through onlineSetpuckSnake.
                if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr != PGGameSparksManagerSnake.Instance.GetMyPeerId())
                {
                    if (!isWaitingTouch)
                    {
                        isWaitingTouch = true;
                    }
                }
                else if (plyer.uiManager.isOnline && PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId())
                {
                    if (selectedpuckSnake != null)
                    {
                        selectedpuckSnake.GetComponent<puckSnake>().checkOverlap = false;
                        ti = 0;
                        selectedpuckSnake = null;
                    }
                    GameObject chosenPuck = null;
                    if (chosenPuck == null && diceNo.Count > 0 && diceNo[0] == diceOpen)
                    {
                        for (int i = 0; i < myPuck1.transform.childCount; i++)
                        {
                            if (myPuck1.activeSelf)
                            {
                                var childStatus = myPuck1.transform.GetChild(i).gameObject;
                                puckSnake pkStatus = childStatus.GetComponent<puckSnake>();
                                if (pkStatus.isOpen == false)
                                {
                                    chosenPuck = childStatus;
                                }
                            }
                        }
                    }
                    if (chosenPuck == null)
                    {
                        for (int i = 0; i < myPuck1.transform.childCount; i++)
                        {

                            if (myPuck1.activeSelf)
                            {
                                var childStatus = myPuck1.transform.GetChild(i).gameObject;
                                puckSnake pkStatus = childStatus.GetComponent<puckSnake>();
                                if (pkStatus.previousCount + diceNo[0] <= pkStatus.endIndex && pkStatus.isOpen)
                                {
                                    chosenPuck = myPuck1.transform.GetChild(i).gameObject;
                                    break;
                                }
                            }
                        }
                    }
                    if (chosenPuck == null)
                    {
                        timer = 0.0f;
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        return;
                    }
                    puckSnake pk = chosenPuck.GetComponent<puckSnake>();
                    if (pk.previousCount + diceNo[0] > pk.endIndex)
                    {
                        timer = 0.0f;
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        return;
                    }
                    selectedpuckSnake = chosenPuck;
                    setPuckValue();
                }
                else if (!plyer.uiManager.isOnline && isPlayer)
                {
                    if (selectedpuckSnake != null)
                    {
                        selectedpuckSnake.GetComponent<puckSnake>().checkOverlap = false;
                        ti = 0;
                        selectedpuckSnake = null;
                    }
                    GameObject chosenPuck = null;
                    if (chosenPuck == null && diceNo[0] == diceOpen)
                    {
                        for (int i = 0; i < myPuck1.transform.childCount; i++)
                        {
                            if (myPuck1.activeSelf)
                            {
                                var childStatus = myPuck1.transform.GetChild(i).gameObject;
                                puckSnake pkStatus = childStatus.GetComponent<puckSnake>();
                                if (pkStatus.isOpen == false)
                                {
                                    chosenPuck = childStatus;
                                }
                            }
                        }
                    }
                    if (chosenPuck == null)
                    {
                        for (int i = 0; i < myPuck1.transform.childCount; i++)
                        {

                            if (myPuck1.activeSelf)
                            {
                                var childStatus = myPuck1.transform.GetChild(i).gameObject;
                                puckSnake pkStatus = childStatus.GetComponent<puckSnake>();
                                if (pkStatus.previousCount + diceNo[0] <= pkStatus.endIndex && pkStatus.isOpen)
                                {
                                    chosenPuck = myPuck1.transform.GetChild(i).gameObject;
                                    break;
                                }
                            }
                        }
                    }
                    if (chosenPuck == null)
                    {
                        timer = 0.0f;
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        return;
                    }
                    puckSnake pk = chosenPuck.GetComponent<puckSnake>();
                    if (pk.previousCount + diceNo[0] > pk.endIndex)
                    {
                        timer = 0.0f;
                        dices.SetActive(false);
                        plyer.playerProgress = player_sc_Snake.playerHandle.waiting;
                        for (int i = 0; i < diceValues.Count; i++)
                        {
                            Destroy(diceValues[i]);

                        }
                        diceValues.Clear();
                        diceNo.Clear();
                        return;
                    }
                    selectedpuckSnake = chosenPuck;
                    setPuckValue();
                }
               
            }
        }
        public void disableCollider()
        {
        }
        public void enableCollider()
        {
        }
    }
}
