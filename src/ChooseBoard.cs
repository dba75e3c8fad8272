/*
 * Runs a sliding board picker: each board eases toward a target screen position stored in
 * boardPos. next and prevs move the centred target to the neighbouring board and park the old one
 * off-screen. The check sprite shows whether the centred board is the one saved in MyPref. choose
 * saves it, and buyClik pays the price from coinVal to unlock it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseBoard : MonoBehaviour {

    public GameObject[] boards;
    public Vector3[] boardPos;
    private float posY;
    private float posX;
    private int currentIndex;
    public Image click;
    public Sprite check;
    public Sprite uncheck;
    public GameObject nextI;
    public GameObject prevI;
    int[] coinVal = { 0, 1000, 2000, 5000 };
        // Use this for initialization
    void Start () {
        // Runs on every Start, so index 0, whose price in coinVal is 0, is always passed to
        // setBoardUnlock.
        MyPref.setBoardUnlock(0);
        if(MyPref.getBoard() == 0){
            click.sprite = check;
        }else{
            click.sprite = uncheck;
        }
        posX = Screen.width/2;
        posY = Screen.height/2 ;
        // Board 0 starts centred, and boards 1 and 2 both wait one screen width to the right, so a
        // board always slides in from the right.
        boardPos[0] = new Vector3(posX ,posY ,0);
        boardPos[1] = new Vector3(posX + Screen.width , posY , 0);
        boardPos[2] = new Vector3(posX + Screen.width , posY, 0);
    }
	
	// Update is called once per frame
	void Update () {
        for(int i = 0 ; i < 3 ;i++){
            // Each frame covers a fraction deltaTime*5 of the remaining distance, which gives an
            // ease-out; at 60 fps that is about 8% per frame, so the board approaches its target
            // without landing on it exactly.
            boards[i].transform.position = Vector3.Lerp(boards[i].transform.position,boardPos[i],Time.deltaTime *5);
            Debug.Log(boards[i].transform.position);
        }
    
	}

    public void next(){
        prevI.SetActive(true);
        // posX is half the screen width, so -posX puts the leaving board's centre half a screen
        // width past the left edge.
        boardPos[currentIndex] = new Vector3(-posX ,posY ,0);
        currentIndex++;
        boardPos[currentIndex] = new Vector3(posX ,posY , 0);
        if(MyPref.getBoard() == currentIndex){
            click.sprite = check;
        }else{
            click.sprite = uncheck;
        }
        // nextI is hidden at index 2 because that is the last board with a slot in boardPos.
        if(currentIndex >= 2){
            nextI.SetActive(false);
        }
    }

    public void choose(){
        Debug.Log(currentIndex);
        MyPref.setBoard(currentIndex);
        click.sprite = check;
    }
    public void buyClik(){
        // updateGold takes the price from the local store and sends it to the server before the unlock is saved.
        if(MyPref.getCoins() >= coinVal[currentIndex]){
            FindObjectOfType<UI_ManagerSnake>().API_Manager.updateGold(-coinVal[currentIndex]);
            MyPref.setBoardUnlock(currentIndex);
        }else{
            FindObjectOfType<UI_ManagerSnake>().noCoins.SetActive(true);
        }
    }

    public void prevs(){
        nextI.SetActive(true);
         // The board moving back returns to the waiting spot on the right, matching where Start
         // placed it.
         boardPos[currentIndex] = new Vector3(posX + Screen.width ,posY ,0);
        currentIndex--;
        if(currentIndex <= 0){
            prevI.SetActive(false);
        }
       
        boardPos[currentIndex] = new Vector3(posX ,posY , 0);
        if(MyPref.getBoard() == currentIndex){
            click.sprite = check;
        }else{
            click.sprite = uncheck;
        }
    }
}
