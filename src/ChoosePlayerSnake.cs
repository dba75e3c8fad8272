/*
 * Builds four player rows for a 2, 3 or 4 player game and starts the match from them. Each on*Pl
 * button clears the rows, rebuilds them through add, highlights its own sprite and sets MaxPlayer
 * on UI_ManagerSnake. playclick then walks the rows in order and treats row i as seat i in
 * player_sc_Snake. For each active row it flags, shows and initialises that seat, copies the
 * avatar and typed name, and then starts the game screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Snake;
public class ChoosePlayerSnake : MonoBehaviour {

    public Image pl2;
    public Image pl3;
    public Image pl4;

    public Sprite selected;
    public Sprite unselected;
    public GameObject prefab;
    public Transform parent;
    public Sprite[] pucks;

    /// <summary>
    /// The order of rows matters: playclick treats position i in this list as seat i in Players and
    /// playersAvatar.
    /// </summary>
    List<GameObject> list = new List<GameObject>();

    public GameObject GM;
    // Use this for initialization
    void Start () {
        // Calling on2Pl here makes two players the default when the picker opens.
        on2Pl();
    }

    public void on2Pl(){
        clear();
        add(2);
        pl3.sprite = unselected;
        pl4.sprite = unselected;
        pl2.sprite = selected;
        FindObjectOfType<UI_ManagerSnake>().MaxPlayer = 2;
    }

    public void on3Pl(){
        clear();
        add(3);
        pl3.sprite = selected;
        pl4.sprite = unselected;
        pl2.sprite = unselected;
        FindObjectOfType<UI_ManagerSnake>().MaxPlayer = 3;
    }

    public void on4Pl(){
        clear();
        add(4);
        pl3.sprite = unselected;
        pl4.sprite = selected;
        pl2.sprite = unselected;
        FindObjectOfType<UI_ManagerSnake>().MaxPlayer = 4;
    }

    /// <summary>
    /// The old rows are destroyed before rebuilding, so switching the player count never leaves
    /// more than four rows.
    /// </summary>
    void clear(){
        for(int i = 0 ; i < list.Count;i++){
            Destroy(list[i]);
        }
        list.Clear();
    }


    public void playclick(){

        for(int i = 0 ; i < list.Count;i++){
            if(list[i].GetComponent<playerRow>().isActive == true){
                // Seats 1 and 2 have their avatar child and name rotated 180° about z, which turns
                // them upside down relative to seats 0 and 3.
                if(i == 1 || i == 2){
                   GM.GetComponent<player_sc_Snake>().playersAvatar[i].transform.GetChild(0).eulerAngles  = Vector3.forward * 180;
                    GM.GetComponent<player_sc_Snake>().Players[i].name.transform.eulerAngles = Vector3.forward * 180; 
                }
                GM.GetComponent<player_sc_Snake>().Players[i].isPlayer = true;
                GM.GetComponent<player_sc_Snake>().Players[i].isPlayable = true;
                GM.GetComponent<player_sc_Snake>().Players[i].gameObject.SetActive(true);
                GM.GetComponent<player_sc_Snake>().playersAvatar[i].SetActive(true);
                GM.GetComponent<player_sc_Snake>().Players[i].INIT();

                // Previous collects the active players in seat order; with two players that is
                // seat 0 followed by seat 2.
                GM.GetComponent<player_sc_Snake>().Previous.Add(GM.GetComponent<player_sc_Snake>().Players[i]);
                // The avatar image sits four children deep, and its sprite comes from
                // UI_ManagerSnake.user at the same seat index.
                GM.GetComponent<player_sc_Snake>().playersAvatar[i].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = FindObjectOfType<UI_ManagerSnake>().user[i];
                GM.GetComponent<player_sc_Snake>().Players[i].name.text = list[i].GetComponent<playerRow>().name.text;
            }
		}
        // Seat 0 always starts. The manager's INIT runs only after every active seat has been
        // flagged and initialised above.
        GM.GetComponent<player_sc_Snake>().startingPlayer=0;
        GM.GetComponent<player_sc_Snake>().INIT();
        GM.SetActive(true);
        // Sets the time scale back to normal speed before gameplay begins.
        Time.timeScale = 1;
        this.gameObject.SetActive(false);  
        FindObjectOfType<UI_ManagerSnake>(). showModePopUp();
        FindObjectOfType<UI_ManagerSnake>().playScreen.SetActive(true);
        FindObjectOfType<UI_ManagerSnake>().screenState = UI_ManagerSnake.ScreenState.GamePlayScreen;
    }

    void addCustom(bool isActive,int i ,int ind)    {
        
        // Builds a single row with an explicit seat i and label number ind, so the "Player N" text
        // can differ from the seat order.
        GameObject obj = Instantiate(prefab);
        obj.transform.parent = parent;
        obj.SetActive(true);
        obj.transform.localScale = Vector3.one;
        if(isActive){
            obj.transform.GetChild(0).GetComponent<Image>().sprite = pucks[i];
            obj.transform.GetChild(1).GetComponent<InputField>().text = "Player " + ind;
            obj.transform.GetChild(1).gameObject.SetActive(true);
            obj.transform.GetChild(2).gameObject.SetActive(false);
            obj.GetComponent<playerRow>().index = i;
            obj.GetComponent<playerRow>().isActive = true;
        } else {
            // pucks[4] is the sprite for empty seats, so pucks needs at least five entries.
            obj.transform.GetChild(0).GetComponent<Image>().sprite = pucks[4];
            obj.transform.GetChild(1).gameObject.SetActive(false);
            obj.transform.GetChild(2).gameObject.SetActive(true);
            obj.GetComponent<playerRow>().index = i;
            obj.GetComponent<playerRow>().isActive = false;
        }
        list.Add(obj);
    }

    void add(int num){
        // Two players sit at seats 0 and 2, labelled Player 1 and Player 2. The 3 and 4 passed for
        // the empty seats are never shown, because the inactive branch does not use ind.
        if(num == 2){
            addCustom(true,0,1);
            addCustom(false,1,3);
            addCustom(true,2,2);
            addCustom(false,3,4);
            return;
        }
        // For 3 or 4 players, the first num seats are active in order; for example, num 3 makes
        // seats 0–2 Player 1–3 and leaves seat 3 empty.
        for(int i = 0 ; i < 4 ; i++){
            GameObject obj = Instantiate(prefab);
            obj.transform.parent = parent;
            obj.SetActive(true);
            obj.transform.localScale = Vector3.one;
            if(i < num){
                obj.transform.GetChild(0).GetComponent<Image>().sprite = pucks[i];
                obj.transform.GetChild(1).GetComponent<InputField>().text = "Player " + (i+1);
                obj.transform.GetChild(1).gameObject.SetActive(true);
                obj.transform.GetChild(2).gameObject.SetActive(false);
                obj.GetComponent<playerRow>().index = i;
                obj.GetComponent<playerRow>().isActive = true;
            } else {
                obj.transform.GetChild(0).GetComponent<Image>().sprite = pucks[4];
                obj.transform.GetChild(1).gameObject.SetActive(false);
                obj.transform.GetChild(2).gameObject.SetActive(true);
                obj.GetComponent<playerRow>().index = i;
                obj.GetComponent<playerRow>().isActive = false;
            }
            list.Add(obj);
        }
    }
}
