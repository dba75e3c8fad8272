/*
 * Drives a four-seat, turn-based snake-board game. Each frame it runs a small state machine for
 * whichever seat holds the turn, and it passes turns on both offline and between two online peers.
 * Update picks the seat from playerChance and calls Handle_player, which acts on playerProgress
 * (strike, striking, thinking, movement, colliding, waiting) and lets that seat's MySnakePlayer do
 * the work of each phase. Online, only seats 0 and 2 are synchronised: their puck positions and
 * potted counts are packed into a Vector3 array and a Vector2, sent through
 * PGGameSparksManagerSnake.nextTurn, and applied on arrival by playeNextTurn or setMyTurn, which
 * also hand the turn to the next seat. Update also ends the match after a long disconnection and
 * passes the turn on once the manager's turn timer runs past 25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Snake
{
    public class player_sc_Snake : MonoBehaviour
    {
        /// <summary>
        /// Phases of one seat's turn; Handle_player runs the branch for the current phase each
        /// frame, and this class itself only ever sets strike and waiting.
        /// </summary>
        public enum playerHandle
        {
            strike,
            striking,
            thinking,
            colliding,
            movement,
            waiting
        }

        /// <summary>
        /// Phase of the seat named by playerChance.
        /// </summary>
        public playerHandle playerProgress;
        /// <summary>
        /// Seat whose turn it is; cast to int it indexes Players, because playertype lists its
        /// values in seat order 0 to 3.
        /// </summary>
        private playertype playerChance;

        /// <summary>
        /// Indexed by seat 0 to 3; online play only packs and applies seats 0 and 2.
        /// </summary>
        public MySnakePlayer[] Players;
        public UI_ManagerSnake uiManager;
        /// <summary>
        /// Dice placement for each seat, indexed like Players.
        /// </summary>
        public Vector3[] dicePos;
        /// <summary>
        /// Per seat: avatar children 1 and 3 are shown while the seat is active and hidden
        /// otherwise, and an Image four levels under child 0 is tinted white or grey.
        /// </summary>
        public GameObject[] playersAvatar, flag;
        public GameObject dice, grid;
        /// <summary>
        /// winner collects the seats handed to the winner screen; replay empties both lists.
        /// </summary>
        public List<MySnakePlayer> winner = new List<MySnakePlayer>(),Previous = new List<MySnakePlayer>();
        public int PlayerIndex, startingPlayer;
        /// <summary>
        /// Seat count, used as the modulus when stepping to the next seat and as the loop bound in
        /// replay.
        /// </summary>
        private int MaxPlayer = 4;
        public SpriteRenderer ludoSprite;
        public Sprite[] boards;
        /// <summary>
        /// Local seat, read only to decide whether to vibrate when an AI game passes the turn to
        /// it.
        /// </summary>
        public int myIndex;
        /// <summary>
        /// Seat whose avatar was last highlighted, so showDi can grey it out; starts at seat 1.
        /// </summary>
        private int prev = 1;

        /// <summary>
        /// Grows by frame time on every Handle_player call; zeroed in movement, and in colliding
        /// once it passes 4 seconds.
        /// </summary>
        float myTimer;
        /// <summary>
        /// timer paces the online turn hand-off in waiting and is zeroed when a turn arrives;
        /// timerTickTick counts while isOnceOwn is set and clears that flag after 70 seconds.
        /// </summary>
        private float timer,timerTickTick;
        /// <summary>
        /// Seconds of unbroken disconnection; goes back to 0 as soon as the flag clears.
        /// </summary>
        private float disconnectTime;

        /// <summary>
        /// isOnce keeps the 25-second time-out in Update to a single firing until a received turn
        /// or the waiting branch clears it.
        /// </summary>
        bool isOnce, isOnceOwn;

        /// <summary>
        /// Seat picked by the last received turn; -1 until the first one arrives.
        /// </summary>
        private int nextSeat=-1;

        /// <summary>
        /// Sets up a fresh match: highlights startingPlayer, puts that seat in strike and shows the
        /// board stored in MyPref. MyPref.getBoard() indexes both boards and the grid's children,
        /// so it must be 0 to 3 and within boards.
        /// </summary>
        public void INIT(){
            setPlayerVisibility(startingPlayer);
            this.playerChance = (playertype) startingPlayer;
            this.playerProgress = playerHandle.strike;
            ludoSprite.sprite = boards[MyPref.getBoard()];
            // Only the grid child matching the board stays active. For example, board 2 leaves
            // child 2 on, and isBoardCell and the turn-apply methods read cell positions from it.
            for (int i = 0; i < 4; i++)
            {
                if (i == MyPref.getBoard())
                {
                    grid.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    grid.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Runs one frame of the given seat's turn; index is 0 to 3, taken from playerChance in
        /// Update.
        /// </summary>
        void Handle_player(int index){
            myTimer += Time.deltaTime;
            switch (this.playerProgress)
            {
                // setPlayerVisibility runs on every frame spent in strike, and each call starts a
                // new showDi coroutine while the seat waits for touch with its collider on.
                case playerHandle.strike:
                    setPlayerVisibility(index);
                    Players[index].HandleTouch();
                    Players[index].enableCollider();
                    break;
                // Stops the dice animation that showDi switched on, then lets the seat resolve its
                // strike.
                case playerHandle.striking:
                    this.dice.GetComponent<dice3D>().isAnimate =false;
                    Players[index].HandleStriking();
                    break;
                // Zeroing the manager's timer here keeps the 25-second time-out in Update from
                // firing while the seat is thinking.
                case playerHandle.thinking:
                    hidePlayerVisibility(index);
                    PGGameSparksManagerSnake.Instance.myTimer = 0;
                    Players[index].thinking();
                    break;
                // myTimer is held at 0 while moving, so it only counts time spent in the other
                // phases.
                case playerHandle.movement:
                    hidePlayerVisibility(index);
                    myTimer = 0;
                    Players[index].HandleMovement();
                    break;
                case playerHandle.colliding:
                    hidePlayerVisibility(index);
                    // The 4-second check only zeroes myTimer.
                    if (myTimer > 4f)
                    {
                        myTimer = 0;
                    }
                    Players[index].handleColliding();
                    break;
                // Waiting closes the seat's turn: its dice objects are destroyed and the list
                // emptied, the collider is disabled and the selected puck stops checking overlap.
                // Then the next seat is chosen.
                case playerHandle.waiting:
                    hidePlayerVisibility(index);

                    for (int t = 0; t < Players[index].diceValues.Count;t++){
                        Destroy(Players[index].diceValues[t]);
                    }
                    Players[index].diceValues.Clear();
                    Players[index].disableCollider();
                    if (Players[index].selectedpuckSnake != null) {
                        Players[index].selectedpuckSnake.GetComponent<puckSnake>().checkOverlap = false;
                    }
                    // Wraps around; for example, index 3 gives (3 + 1) % 4 = 0.
                    int currentPeer = index + 1;
                    currentPeer %= MaxPlayer;
                    // An unplayable seat is skipped by making it the active seat while staying in
                    // waiting. The next frame runs this branch for that seat and steps one
                    // further, so each frame moves one seat on.
                    if (Players[currentPeer].isPlayable == false)
                    {
                        this.playerChance = (playertype)currentPeer;
                        this.playerProgress = playerHandle.waiting;
                    }
                    else
                    {
                        // A seat with at least one potted puck is skipped the same way.
                        if (Players[currentPeer].pottedCount >= 1)
                        {
                            this.playerChance = (playertype) currentPeer;
                            this.playerProgress = playerHandle.waiting;
                        }
                        else
                        {
                            // Online, the turn is never given here; it moves only when
                            // playeNextTurn or setMyTurn applies a received turn. Both peers send
                            // from this branch: the peer whose turn it was names the other peer,
                            // and the other peer names itself.
                            if (uiManager.isOnline)
                            {
                                // It was this peer's turn, so after 1 second in waiting it sends
                                // the snapshot naming peer 2 if this user is the first peer, else
                                // peer 1.
                                if(PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId()) {
                                    isOnce = false;
                                    // From here currentPeer holds a peer id, not a seat index.
                                    currentPeer = PGGameSparksManagerSnake.Instance.UserIsFirstPeer ? 2 : 1;
                                    timer += Time.deltaTime;
                                    if (timer > 1f)
                                    {
                                        // For each puck i, x holds seat 0's value and y holds seat
                                        // 2's. A value is the puck's previousCount when it is open
                                        // and active, -2 when it is inactive, and -1 when it is
                                        // not open. The -1 test runs last, so a puck that is both
                                        // closed and inactive ends as -1. pottedPuk holds (seat 0,
                                        // seat 2) potted counts.
                                        Vector3[] puckPos = new Vector3[4];
                                        MySnakePlayer player = Players[0];
                                        Vector2 pottedPuk = new Vector2(player.pottedCount, 0);

                                        for (int i = 0; i < player.myPuck1.transform.childCount; i++)
                                        {
                                            puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                                            if (puck.isOpen && puck.gameObject.activeSelf)
                                            {
                                                puckPos[i] = new Vector3(puck.previousCount, 0, 0);
                                            }
                                            else
                                            {
                                                if (!puck.gameObject.activeSelf)
                                                {
                                                    puckPos[i] = new Vector3(-2, 0, 0);
                                                }
                                                if (!puck.isOpen)
                                                {
                                                    puckPos[i] = new Vector3(-1, 0, 0);
                                                }
                                            }
                                        }
                                        // The second pass keeps each x from the first pass and
                                        // writes only y.
                                        player = Players[2];
                                        pottedPuk = new Vector2(pottedPuk.x, player.pottedCount);

                                        for (int i = 0; i < player.myPuck1.transform.childCount; i++)
                                        {
                                            puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                                            if (puck.isOpen && puck.gameObject.activeSelf)
                                            {
                                                puckPos[i] = new Vector3(
                                                    puckPos[i].x,
                                                    puck.previousCount,
                                                    0);
                                            }
                                            else
                                            {
                                                if (!puck.gameObject.activeSelf)
                                                {
                                                    puckPos[i] = new Vector3(puckPos[i].x, -2, 0);
                                                }
                                                if (!puck.isOpen)
                                                {
                                                    puckPos[i] = new Vector3(puckPos[i].x, -1, 0);
                                                }
                                            }
                                        }
                                        PGGameSparksManagerSnake.Instance.nextTurn(currentPeer, puckPos, pottedPuk);
                                        // Setting timer to 0.5 rather than 0 means the snapshot is
                                        // sent again after each further 0.5 seconds in waiting,
                                        // until a received turn zeroes timer.
                                        timer = .5f;
                                    }
                                }
                                else
                                {
                                    // Not this peer's turn: every 1.5 seconds in waiting it sends
                                    // the same kind of snapshot, but names itself as the peer to
                                    // play.
                                    timer += Time.deltaTime;
                                    if(timer > 1.5f)
                                    {
                                        timer = 0;
                                        isOnce = false;
                                        currentPeer = PGGameSparksManagerSnake.Instance.GetMyPeerId();
                                        Vector3[] puckPos = new Vector3[4];
                                        MySnakePlayer player = Players[0];
                                        Vector2 pottedPuk = new Vector2(player.pottedCount, 0);

                                        for (int i = 0; i < player.myPuck1.transform.childCount; i++)
                                        {
                                            puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                                            if (puck.isOpen && puck.gameObject.activeSelf)
                                            {
                                                puckPos[i] = new Vector3(puck.previousCount, 0, 0);
                                            }
                                            else
                                            {
                                                if (!puck.gameObject.activeSelf)
                                                {
                                                    puckPos[i] = new Vector3(-2, 0, 0);
                                                }
                                                if (!puck.isOpen)
                                                {
                                                    puckPos[i] = new Vector3(-1, 0, 0);
                                                }
                                            }
                                        }
                                        player = Players[2];
                                        pottedPuk = new Vector2(pottedPuk.x, player.pottedCount);

                                        for (int i = 0; i < player.myPuck1.transform.childCount; i++)
                                        {
                                            puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                                            if (puck.isOpen && puck.gameObject.activeSelf)
                                            {
                                                puckPos[i] = new Vector3(
                                                    puckPos[i].x,
                                                    puck.previousCount,
                                                    0);
                                            }
                                            else
                                            {
                                                if (!puck.gameObject.activeSelf)
                                                {
                                                    puckPos[i] = new Vector3(puckPos[i].x, -2, 0);
                                                }
                                                if (!puck.isOpen)
                                                {
                                                    puckPos[i] = new Vector3(puckPos[i].x, -1, 0);
                                                }
                                            }
                                        }
                                        PGGameSparksManagerSnake.Instance.nextTurn(currentPeer, puckPos, pottedPuk);
                                    }
                                }
                            }
                            else
                            {
                                // Offline: vibrates only in an AI game, when the turn reaches the
                                // local seat and vibration is on. Then it starts the next seat's
                                // strike.
                                if (uiManager.isWithAI && currentPeer == myIndex && MyPref.getVib())
                                {
                                    Handheld.Vibrate();
                                }
                                this.playerChance = (playertype)currentPeer;
                                setPlayerVisibility(currentPeer);
                                this.playerProgress = playerHandle.strike;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Potted counts of the two synchronised seats, with seat 0 in x and seat 2 in y, the same
        /// layout nextTurn receives.
        /// </summary>
        public Vector2 getPottedCount(){
            return new Vector2(Players[0].pottedCount, Players[2].pottedCount);
        }

        /// <summary>
        /// Builds the puck snapshot with the same encoding used in Handle_player and Update: seat
        /// 0's values in x, seat 2's in y.
        /// </summary>
        public Vector3[] getPuckPos(){
            Vector3[] puckPos = new Vector3[4];
            MySnakePlayer player = Players[0];

            for (int i = 0; i < player.myPuck1.transform.childCount;i++){
                puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                if(puck.isOpen && puck.gameObject.activeSelf){
                    puckPos[i] = new Vector3(puck.previousCount, 0, 0);
                }
                else{
                    if(!puck.gameObject.activeSelf){
                        puckPos[i] = new Vector3(-2, 0, 0);
                    }
                    if (!puck.isOpen)
                    {
                        puckPos[i] = new Vector3(-1, 0, 0);
                    }
                }
            }
            player = Players[2];
            for (int i = 0; i < player.myPuck1.transform.childCount; i++)
            {
                puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                if (puck.isOpen && puck.gameObject.activeSelf)
                {
                    puckPos[i] = new Vector3(
                        puckPos[i].x,
                        puck.previousCount,
                        0);
                }
                else
                {
                    if (!puck.gameObject.activeSelf)
                    {
                        puckPos[i] = new Vector3(puckPos[i].x, -2, 0);
                    }
                    if (!puck.isOpen)
                    {
                        puckPos[i] = new Vector3(puckPos[i].x, -1, 0);
                    }
                }
            }
            return puckPos;
        }

        /// <summary>
        /// Applies a received turn, where curentPeer names the peer to play next. The snapshot is
        /// written only when that peer is this one, and only onto the seat that has just played.
        /// Then both peers record curentPeer in the manager, zero their time-outs and start the
        /// next seat's strike.
        /// </summary>
        public void playeNextTurn(int curentPeer,Vector3[] puckPos,Vector2 pottedCount){
            uiManager.hideWaitingdia();
            isOnce = false;
            PGGameSparksManagerSnake.Instance.myTimer = 0;
            timer = 0;
            if(curentPeer == PGGameSparksManagerSnake.Instance.GetMyPeerId() &&MyPref.getVib()){
                Handheld.Vibrate();
            }
            // Peer 1 owns seat 0 and any other peer id owns seat 2. nextSeat is the seat that
            // plays next.
            if(curentPeer == 1){
                nextSeat = 0;
            }
            else{
                nextSeat = 2;
            }
            // When nextSeat is 2, seat 0 is updated from the x values; otherwise seat 2 is updated
            // from y. The seat about to play keeps its local state.
            if(curentPeer == PGGameSparksManagerSnake.Instance.GetMyPeerId())
            {
                if (nextSeat == 2)
                {
                    MySnakePlayer player = Players[0];
                    // pottedCount is set before the puck loop, so a puck potted in the loop lights
                    // the indicator at that count.
                    player.pottedCount = (int)pottedCount.x;

                    // Visits at most the smaller of the puck count and the snapshot length; a null
                    // puckPos fails isInRange and skips the loop.
                    for (int i = 0; i < player.myPuck1.transform.childCount && isInRange(puckPos, i); i++)
                    {
                        
                        // For example, puckPos[0] = (12, -1, 0) moves active puck 0 to cell 12 of
                        // the active board grid and stores 12 as its previousCount, provided 12 is
                        // a valid cell.
                        if (isBoardCell((int)puckPos[i].x) && player.myPuck1.transform.GetChild(i).gameObject.activeSelf)
                        {
                            player.myPuck1.transform.GetChild(i).position = grid.transform.GetChild(MyPref.getBoard()).transform.GetChild((int)puckPos[i].x).transform.position;
                            player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousCount = (int)puckPos[i].x;
                            Debug.Log(player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousCount);

                        }
                        else if ((int)puckPos[i].x == -2)
                        {
                            // A -2 takes an active puck that isn't already in off the board; isIn
                            // stops this from repeating on later turns.
                            if (player.myPuck1.transform.GetChild(i).gameObject.activeSelf && !player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn)
                            {
                                player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn = true;
                                player.myPuck1.transform.GetChild(i).gameObject.SetActive(false);
                                // The indicator index is range-checked, so a count at or past the
                                // end lights nothing.
                                if (isInRange(player.pottedPuck, player.pottedCount))
                                {
                                    player.pottedPuck[player.pottedCount].sprite = player.sprite;
                                }
                            }
                        }
                        else if((int)puckPos[i].x == -1)
                        {
                            player.myPuck1.transform.GetChild(i).transform.position = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousPos;
                        }
                    }
                }
                else
                {
                    // Same as the seat 0 branch, but applies the y values to seat 2.
                    MySnakePlayer player = Players[2];
                    Debug.Log(player.tag);
                    player.pottedCount = (int)pottedCount.y;

                    for (int i = 0; i < player.myPuck1.transform.childCount && isInRange(puckPos, i); i++)
                    {
                        if (isBoardCell((int)puckPos[i].y) && player.myPuck1.transform.GetChild(i).gameObject.activeSelf)
                        {
                            player.myPuck1.transform.GetChild(i).position = grid.transform.GetChild(MyPref.getBoard()).transform.GetChild((int)puckPos[i].y).transform.position;
                            player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousCount = (int)puckPos[i].y;
                            Debug.Log(player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousCount);
                        }
                        else if ((int)puckPos[i].y == -2)
                        {
                            if (player.myPuck1.transform.GetChild(i).gameObject.activeSelf && !player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn)
                            {
                                player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn = true;
                                player.myPuck1.transform.GetChild(i).gameObject.SetActive(false);
                                if (isInRange(player.pottedPuck, player.pottedCount))
                                {
                                    player.pottedPuck[player.pottedCount].sprite = player.sprite;
                                }
                            }
                        }
                        else if ((int)puckPos[i].y == -1)
                        {
                            player.myPuck1.transform.GetChild(i).transform.position = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousPos;
                        }
                    }
                }
            }
            // Stored so Handle_player and Update can tell whether the turn is this peer's.
            PGGameSparksManagerSnake.Instance.currentPeerr = curentPeer;
            this.playerProgress = playerHandle.strike;
            this.playerChance = (playertype)nextSeat;
            setPlayerVisibility(nextSeat);
        }

        /// <summary>
        /// Applies a received turn with the same steps and peer-to-seat mapping as playeNextTurn;
        /// only the debug logging differs.
        /// </summary>
        public void setMyTurn(int curentPeer, Vector3[] puckPos, Vector2 pottedCount)
        {
            uiManager.hideWaitingdia();
            isOnce = false;
            PGGameSparksManagerSnake.Instance.myTimer = 0;
            timer = 0;
            Debug.Log(curentPeer +"  "+PGGameSparksManagerSnake.Instance.GetMyPeerId());
            if (curentPeer == PGGameSparksManagerSnake.Instance.GetMyPeerId() && MyPref.getVib())
            {
                Handheld.Vibrate();
            }
            if (curentPeer == 1)
            {
                nextSeat = 0;
            }
            else
            {
                nextSeat = 2;
            }
            if (curentPeer == PGGameSparksManagerSnake.Instance.GetMyPeerId())
            {
                if (nextSeat == 2)
                {
                    MySnakePlayer player = Players[0];
                    Debug.Log(player.tag);
                    player.pottedCount = (int)pottedCount.x;

                    for (int i = 0; i < player.myPuck1.transform.childCount && isInRange(puckPos, i); i++)
                    {
                        if (isBoardCell((int)puckPos[i].x) && player.myPuck1.transform.GetChild(i).gameObject.activeSelf)
                        {
                            player.myPuck1.transform.GetChild(i).position = grid.transform.GetChild(MyPref.getBoard()).transform.GetChild((int)puckPos[i].x).transform.position;
                            player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousCount = (int)puckPos[i].x;
                        }
                        else if ((int)puckPos[i].x == -2)
                        {
                            if (player.myPuck1.transform.GetChild(i).gameObject.activeSelf && !player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn)
                            {
                                player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn = true;
                                player.myPuck1.transform.GetChild(i).gameObject.SetActive(false);
                                if (isInRange(player.pottedPuck, player.pottedCount))
                                {
                                    player.pottedPuck[player.pottedCount].sprite = player.sprite;
                                }
                            }
                        }
                        else if ((int)puckPos[i].x == -1)
                        {
                            player.myPuck1.transform.GetChild(i).transform.position = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousPos;
                        }
                    }
                }
                else
                {
                    MySnakePlayer player = Players[2];
                    Debug.Log(player.tag);
                    player.pottedCount = (int)pottedCount.y;

                    for (int i = 0; i < player.myPuck1.transform.childCount && isInRange(puckPos, i); i++)
                    {
                        if (isBoardCell((int)puckPos[i].y) && player.myPuck1.transform.GetChild(i).gameObject.activeSelf)
                        {
                            player.myPuck1.transform.GetChild(i).position = grid.transform.GetChild(MyPref.getBoard()).transform.GetChild((int)puckPos[i].y).transform.position;
                            player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousCount = (int)puckPos[i].y;
                        }
                        else if ((int)puckPos[i].y == -2)
                        {
                            if (player.myPuck1.transform.GetChild(i).gameObject.activeSelf && !player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn)
                            {
                                player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().isIn = true;
                                player.myPuck1.transform.GetChild(i).gameObject.SetActive(false);
                                if (isInRange(player.pottedPuck, player.pottedCount))
                                {
                                    player.pottedPuck[player.pottedCount].sprite = player.sprite;
                                }
                            }
                        }
                        else if ((int)puckPos[i].y == -1)
                        {
                            player.myPuck1.transform.GetChild(i).transform.position = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>().previousPos;
                        }
                    }
                }
            }
            PGGameSparksManagerSnake.Instance.currentPeerr = curentPeer;
            this.playerProgress = playerHandle.strike;
            this.playerChance = (playertype)nextSeat;
            setPlayerVisibility(nextSeat);
        }

        /// <summary>
        /// True only for a non-null collection with 0 &lt;= index &lt; Count; it guards indexing
        /// into the snapshot array and pottedPuck.
        /// </summary>
        private static bool isInRange<T>(ICollection<T> items, int index)
        {
            return items != null && index >= 0 && index < items.Count;
        }

        /// <summary>
        /// A cell is valid when it names a child of the active board's grid object; with 100 cells,
        /// 0 to 99 pass and -1 or -2 fail.
        /// </summary>
        private bool isBoardCell(int cell)
        {
            return cell >= 0 && cell < grid.transform.GetChild(MyPref.getBoard()).childCount;
        }

        /// <summary>
        /// Runs the active seat's phase each frame unless the winner screen is up or the game is
        /// paused. It then checks disconnection and the turn time-out.
        /// </summary>
        void Update(){
            if(isOnceOwn){
                timerTickTick += Time.deltaTime;
                if(timerTickTick > 70){
                    timerTickTick = 0;
                    isOnceOwn = false;
                }
            }
            // Frame-rate cap, set again on every frame.
            Application.targetFrameRate = 60;
            if (uiManager.winner.activeSelf == false)
            {
                if (!UI_ManagerSnake.isPause)
                {

                    // Maps playertype to seat index 0 to 3.
                    switch (this.playerChance)
                    {

                        case playertype.yellow:
                            Handle_player(0);
                            break;
                        case playertype.blue:
                            Handle_player(1);
                            break;
                        case playertype.red:
                            Handle_player(2);
                            break;
                        case playertype.green:
                            Handle_player(3);
                            break;
                    }
                }
            }
            // After 20 seconds of unbroken disconnection the other side wins: disconnectedPeer 1
            // gives seat 2, any other value gives seat 0. The peer is then set to -1 and the
            // counter restarts.
            if(UI_ManagerSnake.isDisconnected){
                disconnectTime += Time.deltaTime;
                if(disconnectTime > 20){
                    winner.Add(Players[uiManager.disconnectedPeer == 1 ? 2 : 0]);
                    uiManager.winnerScreen(winner);
                    disconnectTime = 0;
                    uiManager.disconnectedPeer = -1;
                }
            }
            else
            {
                disconnectTime = 0;
            }
            // Once the manager's timer passes 25, this runs a single time until isOnce is cleared
            // again.
            if(PGGameSparksManagerSnake.Instance.myTimer> 25  && isOnce == false){

                isOnce = true;
                // If the turn was this peer's, it passes the turn to the other peer with a fresh
                // snapshot, built as in waiting.
                if(PGGameSparksManagerSnake.Instance.currentPeerr == PGGameSparksManagerSnake.Instance.GetMyPeerId()) {
                    int currentPeer = PGGameSparksManagerSnake.Instance.UserIsFirstPeer ? 2 : 1;
                    Vector3[] puckPos = new Vector3[4];
                    MySnakePlayer player = Players[0];
                    Vector2 pottedPuk = new Vector2(player.pottedCount, 0);

                    for (int i = 0; i < player.myPuck1.transform.childCount; i++)
                    {
                        puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                        if (puck.isOpen && puck.gameObject.activeSelf)
                        {
                            puckPos[i] = new Vector3(puck.previousCount, 0, 0);
                        }
                        else
                        {
                            if (!puck.gameObject.activeSelf)
                            {
                                puckPos[i] = new Vector3(-2, 0, 0);
                            }
                            if (!puck.isOpen)
                            {
                                puckPos[i] = new Vector3(-1, 0, 0);
                            }
                        }
                    }
                    player = Players[2];
                    pottedPuk = new Vector2(pottedPuk.x, player.pottedCount);

                    for (int i = 0; i < player.myPuck1.transform.childCount; i++)
                    {
                        puckSnake puck = player.myPuck1.transform.GetChild(i).GetComponent<puckSnake>();
                        if (puck.isOpen && puck.gameObject.activeSelf)
                        {
                            puckPos[i] = new Vector3(
                                puckPos[i].x,
                                puck.previousCount,
                                0);
                        }
                        else
                        {
                            if (!puck.gameObject.activeSelf)
                            {
                                puckPos[i] = new Vector3(puckPos[i].x, -2, 0);
                            }
                            if (!puck.isOpen)
                            {
                                puckPos[i] = new Vector3(puckPos[i].x, -1, 0);
                            }
                        }
                    }
                    PGGameSparksManagerSnake.Instance.nextTurn(currentPeer,puckPos,pottedPuk);
                    setPlayerVisibility(currentPeer);
                }
                // Both peers show the waiting dialog, whether or not this one sent the turn.
                uiManager.showWaitingdia(-1);
            }
        }

        /// <summary>
        /// This order fixes the int casts: yellow 0, blue 1, red 2, green 3.
        /// </summary>
        enum playertype{
            yellow ,
            blue,
            red,
            green
        }

        /// <summary>
        /// Hides the dice and the seat's avatar children 1 and 3 in every phase except strike.
        /// </summary>
        public void hidePlayerVisibility(int index){
            dice.SetActive(false);
            playersAvatar[index].transform.GetChild(1).gameObject.SetActive(false);
            playersAvatar[index].transform.GetChild(3).gameObject.SetActive(false);
        }

        /// <summary>
        /// The highlight runs in a coroutine so it can be repeated after a one-second delay.
        /// </summary>
        public void setPlayerVisibility(int index){
            StartCoroutine(showDi(index));
            
        }
        /// <summary>
        /// For a seat whose isPlayer is false, the highlight and dice appear at once. After one
        /// second of scaled time every seat gets them again, this time with the dice animating.
        /// </summary>
        IEnumerator showDi(int index)
        {
            
            if (!Players[index].isPlayer)
            {
                Time.timeScale = 1;
                dice.SetActive(true);
                uiManager.readyPopUp.SetActive(false);
                dice.transform.position = dicePos[index];

                // Greys the previously highlighted avatar and hides its extras before marking this
                // seat; when prev equals index, the same avatar is greyed and then whitened.
                if (prev != -1)
                {
                    playersAvatar[prev].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.gray;
                    playersAvatar[prev].transform.GetChild(1).gameObject.SetActive(false);
                    playersAvatar[prev].transform.GetChild(3).gameObject.SetActive(false);
                }
                prev = index;

                playersAvatar[index].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.white;
                playersAvatar[index].transform.GetChild(1).gameObject.SetActive(true);
                playersAvatar[index].transform.GetChild(3).gameObject.SetActive(true);
            }
            // WaitForSeconds counts scaled time, so the delay depends on Time.timeScale.
            yield return new WaitForSeconds(1);
            Time.timeScale = 1;
            // This animation is stopped again when the seat enters striking.
            dice.GetComponent<dice3D>().isAnimate = true;
            dice.SetActive(true);
            uiManager.readyPopUp.SetActive(false);
            dice.transform.position = dicePos[index];

            if (prev != -1){
                playersAvatar[prev].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.gray;
                playersAvatar[prev].transform.GetChild(1).gameObject.SetActive(false);
                playersAvatar[prev].transform.GetChild(3).gameObject.SetActive(false);
            }
            prev = index;

            playersAvatar[index].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.white;
            playersAvatar[index].transform.GetChild(1).gameObject.SetActive(true);
            playersAvatar[index].transform.GetChild(3).gameObject.SetActive(true);
        }

        /// <summary>
        /// Restarts the match on the same objects: flags and lists are cleared, the starting seat
        /// gets strike again and every seat is reset.
        /// </summary>
        public void replay()
        {
            isOnceOwn = false;
            uiManager.playScreen.SetActive(true);
            setPlayerVisibility(startingPlayer);
            this.playerChance = (playertype)startingPlayer;
            this.playerProgress = playerHandle.strike;
            winner.Clear();
            Previous.Clear();
            gameObject.SetActive(true);
            uiManager.winner.SetActive(false);
            Time.timeScale = 1;
            for (int i = 0; i < MaxPlayer; i++)
            {
                Players[i].reset();
                // Only child 0 of each seat is handled: if its previousPos is non-zero it goes
                // back to its original spot, and in every case it is reactivated.
                for (int j = 0; j < 1; j++)
                {
                    if (Players[i].transform.GetChild(j).gameObject.GetComponent<puckSnake>().previousPos != Vector3.zero)
                    {
                        Players[i].transform.GetChild(j).gameObject.GetComponent<puckSnake>().resetToOriginal();
                    }
                    Players[i].transform.GetChild(j).gameObject.GetComponent<puckSnake>().gameObject.SetActive(true);
                }
            }
        }
    }
}
