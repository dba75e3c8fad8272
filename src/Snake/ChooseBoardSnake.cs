/*
 * Runs a four-board carousel: each board has a target position in boardPos, and Update eases every
 * board toward its target each frame. next and prevs move the current board's target off screen,
 * shift currentIndex and centre the new board, then refresh the selected tick and the buy button,
 * whose label shows the price from coinVal. Buying spends coins through GameServerAPI.updateGold
 * and unlocks the board in MyPref, and choose stores the index as the board in use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Snake
{
    public class ChooseBoardSnake : MonoBehaviour
    {
        public GameObject[] boards;
        public Vector3[] boardPos;
        float posY;
        float posX;
        int currentIndex = 0;
        /// <summary>
        /// Prices by board index; board 0 costs nothing and is marked unlocked in Start.
        /// </summary>
        int[] coinVal = { 0, 1000, 2000, 5000 };
        public Image click;
        public Sprite check, uncheck;
        public GameObject nextI,prevI,buy;

        void Start()
        {
            MyPref.setBoardUnlock(0);

            if (MyPref.getBoard() == 0)
            {
                click.sprite = check;
            }
            else
            {
                click.sprite = uncheck;
            }
            // Screen sizes are ints, so the halves use integer division: a screen 1080 wide gives
            // a posX of 540.
            posX = Screen.width / 2;
            posY = Screen.height / 2;
            boardPos[0] = new Vector3(posX , posY , 0f);
            boardPos[1] = new Vector3(posX + Screen.width, posY, 0f);
            boardPos[2] = new Vector3(posX + Screen.width, posY, 0f);
        }

        private void Update()
        {
            for(int i=0;i<4;i++)
            {
                // Each frame a board moves deltaTime*5 of its remaining distance, about 0.08 at 60
                // frames per second, which gives an easing slide. boards and boardPos need at
                // least four entries.
                boards[i].transform.position = Vector3.Lerp(boards[i].transform.position, boardPos[i], Time.deltaTime * 5);

                Debug.Log(boards[i].transform.position);
            }
        }


        public void next()
        {
            prevI.SetActive(true);
            // The outgoing board's target centre is posX to the left of the screen's left edge.
            boardPos[currentIndex] = new Vector3( -posX, posY, 0f);
            currentIndex++;

            boardPos[currentIndex] = new Vector3(posX , posY, 0f);

            if (MyPref.getBoard() == currentIndex)
            {
                click.sprite = check;
            }
            else
            {
                click.sprite = uncheck;
            }
            // Hiding nextI at index 3 keeps next from stepping past the last price in coinVal, and
            // prevs does the same with prevI at 0.
            if(currentIndex>=3)
            {
                nextI.SetActive(false);
            }
            buy.transform.GetChild(0).GetComponent<Text>().text = coinVal[currentIndex] + string.Empty;

            if (!MyPref.getBoardUnlock(currentIndex))
            {
                buy.SetActive(true);
            }
            else
            {
                buy.SetActive(false);
            }
        }
        public void choose()
        {
            Debug.Log(currentIndex);
            MyPref.setBoard(currentIndex);
            click.sprite = check;
        }

        public void buyClik()
        {
            if (MyPref.getCoins() >= coinVal[currentIndex])
            {
                // The price is passed as a negative number because updateGold adds its argument to
                // the stored coins.
                FindObjectOfType<UI_ManagerSnake>().API_Manager.updateGold(-coinVal[currentIndex]);
                MyPref.setBoardUnlock(currentIndex);
                buy.SetActive(false);
            }
            else
            {
                FindObjectOfType<UI_ManagerSnake>().noCoins.SetActive(true);
            }
        }
        public void prevs()
        {
            nextI.SetActive(true);
            boardPos[currentIndex] = new Vector3(posX + Screen.width, posY, 0f);
            currentIndex--;
            if (MyPref.getBoardUnlock(currentIndex))
            {
                buy.SetActive(true);
            }
            else
            {
                buy.SetActive(false);
            }
            if (currentIndex <= 0)
            {
                prevI.SetActive(false);
            }
            boardPos[currentIndex] = new Vector3( posX , posY, 0f);
            if (MyPref.getBoard() == currentIndex)
            {
                click.sprite = check;
            }
            else
            {
                click.sprite = uncheck;
            }
            buy.transform.GetChild(0).GetComponent<Text>().text = coinVal[currentIndex] + string.Empty;
            if (!MyPref.getBoardUnlock(currentIndex))
            {
                buy.SetActive(true);
            }
            else
            {
                buy.SetActive(false);
            }
        }

    }
}
