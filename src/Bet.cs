/*
 * Holds the player's betting stake as an index into a fixed coin table and shows both the stake
 * and a win of twice the stake. onPlus and onMinus move the index and show or hide the plus and
 * minus buttons at the ends. reset and No both return to the first entry; No also clears isTable
 * on UI_ManagerSnake and hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bet : MonoBehaviour {

    public Text text;
    public Text winAMount;
    public GameObject plus;
    public GameObject min;

    /// <summary>
    /// Static, so there is one stake value shared across all Bet instances, readable by class name.
    /// </summary>
    public static int coin;
    private int coinIndex;
    private int[] coins = {500,1000,2000,5000,10000};
    // Use this for initialization
    void Start () {
        coin = coins[coinIndex];
        text.text = coin  + "Coins";
    }
    public void onPlus(){
        // The index stops at 3, so the highest stake onPlus reaches is 5000; for example, index 2
        // shows 2000 and a win of 4000.
        if(coinIndex < 3) {
            coinIndex++;
        } 

        if(coinIndex == 3){
            plus.SetActive(false);
        }

        min.SetActive(true);
        coin = coins[coinIndex];
        text.text = coin  + "" ;
        winAMount.text = (coin * 2) + "" ;
        

    }
    public void onMinus(){
        if(coinIndex > 0) {
            coinIndex--;
        } 

        if(coinIndex == 0){
            min.SetActive(false);
        }
        
        plus.SetActive(true);
        coin = coins[coinIndex];
        text.text = coin  + "" ;
        winAMount.text = (coin * 2) + "" ;

    }
    
    public void No(){
        FindObjectOfType<UI_ManagerSnake>().isTable = false;
        min.SetActive(false);
        plus.SetActive(true);
        coinIndex = 0;
        coin = coins[coinIndex];
        text.text = coin  + "" ;
        winAMount.text = (coin * 2) + "" ;
        this.gameObject.SetActive(false);
    }
    public void reset(){
        min.SetActive(false);
        plus.SetActive(true);
        coinIndex = 0;
        coin = coins[coinIndex];
        text.text = coin  + "" ;
        winAMount.text = (coin * 2) + "" ;
    }
}
