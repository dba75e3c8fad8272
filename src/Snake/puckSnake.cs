/*
 * A board-game piece that sets its sprite and start position from the board index returned by
 * MyPref.getBoard() and tracks its grid cell in previousCount. Each frame, Update does up to three
 * things: when isLadder is set, it slides the piece to a grid cell; while isReset is set, it waits
 * for the Animator to finish; otherwise, while the piece is selectable, it pulses the piece's
 * scale. A piece with a BoxCollider2D uses the box collider while pulsing and the circle collider
 * at other times. INIT must run first, because it is the only place boxCollider is fetched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Snake
{
    public class puckSnake : MonoBehaviour
    {
        public bool isOpen;
        public bool isAnimated;
        public bool isOpenState;
        public int previousCount;
        public int startIndex;
        public int endIndex;
        public int nextcount;
        private BoxCollider2D boxCollider;
        public CircleCollider2D circleCollider;
        public string tag;
        public bool checkOverlap;
        public Vector3 previousPos;
        public Vector3[] puckInitPos;
        public bool isReset;
        public MySnakePlayer player;
        bool tempIshome;
        bool tempisPlayerSTart;
        bool tempRoundcomplete;
        public bool isIn;
        public Vector3 winPos;
        public int count;
        public int layerNo;
        public Sprite[] puckSprite;
        public GameObject particle;
        bool movetrue = true;
        public int toIndex;
        public bool isLadder;
        public float maxScale = 1;
        public int pottedCount;
        private float ypos;

        /// <summary>
        /// Makes toIndex the piece's current cell. The colliders are swapped back only when a
        /// BoxCollider2D was found in INIT.
        /// </summary>
        public void reset()
        {
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
                circleCollider.enabled = true;
            }
            previousCount = toIndex;
            movetrue = true;
        }

        public void moveLadder()
        {
            isLadder = true;
        }

        /// <summary>
        /// Puts the piece back on its starting cell and position. It also clears the player's open
        /// count and blanks the player's pottedPuck slot at pottedCount with the current board's
        /// empty sprite.
        /// </summary>
        public void resetToOriginal()
        {
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
                circleCollider.enabled = true;
            }
            isIn = false;
            count = 0;
            isOpen = false;
            player.openPuckCount = 0;
            previousCount = startIndex;
            transform.localPosition = puckInitPos[MyPref.getBoard()];
            previousPos = transform.position;
            player.pottedPuck[pottedCount].sprite = player.empty[MyPref.getBoard()];
        }

        public void INIT()
        {
            // The sprite and start position arrays are indexed by board, so each needs an entry
            // for every board index.
            if (puckSprite.Length > 0)
            {
                GetComponent<SpriteRenderer>().sprite = puckSprite[MyPref.getBoard()];
            }


            isOpen = false;
            isAnimated = false;
            isOpenState = false;
            boxCollider = GetComponent<BoxCollider2D>();
            circleCollider = GetComponent<CircleCollider2D>();
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
                circleCollider.enabled = true;
            }
            previousCount = startIndex;
            // nextcount starts on the same cell as previousCount.
            nextcount = previousCount;

            if (puckInitPos.Length > 0) { 
                transform.localPosition = puckInitPos[MyPref.getBoard()];
            }
            previousPos = transform.position;
        }

        /// <summary>
        /// After 0.02 seconds, steps nextcount back one cell, wrapping below zero to 51 (0 becomes
        /// -1, then 51), and sets movetrue again.
        /// </summary>
        IEnumerator NextMove()
        {
            yield return new WaitForSeconds(0.02f);
            nextcount--;
            if (nextcount < 0)
            {
                nextcount = 51;
            }
            movetrue = true;
        }
        /// <summary>
        /// Angle in degrees that drives the pulse in Update.
        /// </summary>
        float angle = 0;
        // Update is called once per frame
        void Update()
        {
            if (isLadder)
            {
                Debug.Log("sidhi anim start" + System.DateTime.Now);
                // Moves at up to 30 units per second toward grid child previousCount under the
                // current board's child. MoveTowards lands exactly on the target, so the equality
                // test below ends the slide.
                transform.position = Vector3.MoveTowards(transform.position, player.plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(previousCount).transform.position, Time.deltaTime * 30);
                if (transform.position == player.plyer.grid.transform.GetChild(MyPref.getBoard()).transform.GetChild(previousCount).transform.position)
                {
                    isLadder = false;
                }
            }
            if (isReset)
            {
                Debug.Log("anim start" + System.DateTime.Now);
                // normalizedTime above 1 means the current state has played through once, and a
                // transition must not be running.
                if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !GetComponent<Animator>().IsInTransition(0))
                {
                    isReset = false;
                    player.isSwitch = false;
                    GetComponent<Animator>().enabled = false;
                    Debug.Log("anim complete" + System.DateTime.Now);
                }
            }
            else
            {
                // Pulses only if moving count cells still stays within endIndex. For example, with
                // previousCount 48, count 3 and endIndex 50, the total is 51, so the piece is not
                // pulsed.
                if (((isOpen && isAnimated) || isOpenState) && previousCount + count <= endIndex)
                {
                    if (boxCollider != null && !boxCollider.enabled)
                    {
                        boxCollider.enabled = true;
                    }
                    if (boxCollider != null && circleCollider.enabled)
                    {
                        circleCollider.enabled = false;
                    }
                    angle += 5;
                    // Wrapping at 180 keeps the sine between 0 and 1, so b stays between 0 and 0.4
                    // and the scale between 0.8 and 1.2 times maxScale. At an angle of 90, the
                    // scale is 1.2 × maxScale.
                    angle %= 180;
                    var b = Mathf.Sin(Mathf.Deg2Rad * angle) * 0.4f;
                    // Saves the original order before raising it to 10 and skips saving when it is
                    // already 10, so layerNo keeps the order to restore later.
                    if (GetComponent<SpriteRenderer>().sortingOrder != 10)
                    {
                        layerNo = GetComponent<SpriteRenderer>().sortingOrder;
                    }
                    GetComponent<SpriteRenderer>().sortingOrder = 10;
                    transform.localScale = new Vector3((b + 0.8f) * maxScale, (b + 0.8f) * maxScale, (b + 0.8f) * maxScale);
                }
                else
                {
                    // Restores the saved layer and full scale, and resets the pulse so the next
                    // one starts at its smallest size.
                    angle = 0;
                    GetComponent<SpriteRenderer>().sortingOrder = layerNo;
                    transform.localScale = new Vector3(maxScale, maxScale, maxScale);

                    if (boxCollider != null && boxCollider.enabled)
                    {
                        boxCollider.enabled = false;
                    }
                    if (boxCollider != null && !circleCollider.enabled)
                    {
                        circleCollider.enabled = true;
                    }
                }
            }
        }
    }
}
