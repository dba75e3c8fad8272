/*
 * Fills the main screen's player summary. INIT requests the player's info through GameServerAPI
 * and posts the FCM token when one is set. The reply in response fills the labels and stored
 * prefs, grants a daily gold bonus, downloads the profile picture and then requests the app
 * version, and response3 may set isAvailableUpdate from that version. Without a stored player id
 * the labels come only from local prefs. Update hides the loading object after 20 seconds of
 * waiting while isOnce is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
 

public class MainScreen : MonoBehaviour {
    public GameServerAPI API_Manager;
    public Text xpText, coinsText, nameText, countryText,newcoinsText, newnameText, newcountryText, totalWining, gameWin, aiWin;
    public Image profile_pic,newPIc;
	public GameObject loading;
    /// <summary>
    /// Counts seconds while isOnce is true. It is reset only after it passes 20, so a reply that
    /// arrives earlier leaves the count for the next INIT to continue from.
    /// </summary>
    private float apiTimer = 0;
    /// <summary>
    /// Static, so the shared loading indicator is shown only by the first INIT after the app
    /// starts, across all MainScreen instances.
    /// </summary>
    public static bool isHit=false;
    public bool isOnce = false, isAvailableUpdate;
    public GameObject popUp;
    float iOSVersionCode = 1.3f;
    float AndroidVersionCode = 1f;
   
    private void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 freezes time-based updates while the game is hidden, and 1 restores
        // normal speed.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    void Update()
    {
        if(isOnce)
        apiTimer += Time.deltaTime;

        if (apiTimer > 20f)
        {
            loading.SetActive(false);
            isOnce = false;
            apiTimer = 0;

        }
       
    }

    public void INIT()
    {
        
        isOnce = true;

       // Nothing below runs without a connection, not even the local fallback, although isOnce has
       // already been set.
       if(UI_ManagerSnake.HasConnection()){

            if (MyPref.getPlayerID() != string.Empty)
            {

                Dictionary<string, string> post = new Dictionary<string, string>();
                post.Add("player_id", MyPref.getPlayerID());

                string playerURL = "http://game-api.example/snakeladder/v1/public/player/info";

                if (!isHit)
                {
                    API_Manager.loading.SetActive(true);
                    isHit = true;
                }
                API_Manager.POST(playerURL, post, response);
                // The token is posted only when it differs from "1", and response2 ignores the
                // reply.
                if (UI_ManagerSnake.fcmToken != "1")
                {
                    Dictionary<string, string> post2 = new Dictionary<string, string>();
                    post2.Add("player_id", MyPref.getPlayerID());
                    post2.Add("fcm_id", UI_ManagerSnake.fcmToken);

                    string playerURL2 = "http://game-api.example/snakeladder/v1/public/player/update_fcm_id";


                    API_Manager.POST(playerURL2, post2, response2);

                }
            }
            else
            {
                xpText.text = MyPref.getXP() + string.Empty;
                coinsText.text = MyPref.getCoins() + string.Empty;
                nameText.text = MyPref.getMyName();
                countryText.text = MyPref.getCountry();
            }

            if (MyPref.getPlayerID() == string.Empty)
            {

                profile_pic.gameObject.SetActive(false);
            }
            else
            {
                profile_pic.gameObject.SetActive(true);
            }

        }

    }
   



    void ProfilePhotoCallback(Facebook.Unity.IGraphResult result)
    {

        // The Graph result is used only when it has no error and was not cancelled; data.url holds
        // the picture address.
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            IDictionary pictureData = result.ResultDictionary["data"] as IDictionary;
            string url = pictureData["url"] as string;
            StartCoroutine(isDownloading(url, profile_pic));
        }

    }
 


    void response2()
    {

    }
    void response3()
    {
        JSONObject data = new JSONObject(API_Manager.Results);
        Debug.Log(data);

        string response = data.GetField("response").ToString().Replace("\"", string.Empty);
        if (response == "1")
        {
            // InvariantCulture keeps the dot as the decimal point on every device. On iOS a server
            // version of 1.4 is greater than 1.3 and marks an update; on Android any version above
            // 1 does.
            float version = float.Parse(data.GetField("version").ToString().Replace("\"", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            if (version > (Application.platform == RuntimePlatform.Android ? AndroidVersionCode : iOSVersionCode))
            {
                isAvailableUpdate = true;
            }
        }
    }
    void response()
    {
        isOnce = false;

    
        API_Manager.loading.SetActive(false);
        JSONObject data = new JSONObject(API_Manager.Results);

        string status;

        DateTime today = DateTime.Today;
        // Invariant formatting puts the date before the first space and the time after it, so the
        // split keeps only the date for comparing days.
        status = today.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(' ')[0];
        // A stored date from an earlier day earns 1000 gold through updateGold. The very first run
        // only records the date and gives no bonus.
        if (MyPref.getDate() != string.Empty&&MyPref.getDate()!=status)
        {
            MyPref.setDate(status);
            API_Manager.updateGold(1000);
        }
        if (MyPref.getDate() == string.Empty)
        {
            MyPref.setDate(status);
        }

        status = data.GetField("status").ToString().Replace("\"", string.Empty);
        JSONObject info = data.GetField("info");
        if (status == "1")
        {

            string name = info.GetField("full_name").ToString().Replace("\"", string.Empty);
            string pic = info.GetField("profile_pic").ToString().Replace("\"", string.Empty).Replace("\\", string.Empty);
            string level = info.GetField("level").ToString().Replace("\"", string.Empty);
            string rank = info.GetField("rank").ToString().Replace("\"", string.Empty);
            string totalWin = info.GetField("total_earn").ToString().Replace("\"", string.Empty);
            string goldCount = info.GetField("current_gold").ToString().Replace("\"", string.Empty);
            string country = info.GetField("country").ToString().Replace("\"", string.Empty);
            string flag= info.GetField("country_flag").ToString().Replace("\"", string.Empty);
            string winC= info.GetField("game_won").ToString().Replace("\"", string.Empty);
            string lostC = info.GetField("game_lost").ToString().Replace("\"", string.Empty);
            string xp = info.GetField("xp").ToString().Replace("\"", string.Empty);

             // A name that serializes as null is stored as Guest_ plus the player id.
             if(name.Equals("null"))
            {
                MyPref.setMyName( "Guest_" + MyPref.getPlayerID());

            }
            else
            {
                MyPref.setMyName(name);
            }

            xpText.text = xp;
            // Missing gold falls back to the local coins so that int.Parse below gets a number.
            // The stored total is then overwritten, not added to.
            if (goldCount == null||goldCount==string.Empty||goldCount=="null")
            {
                goldCount = MyPref.getCoins() + string.Empty;
            }
            coinsText.text = goldCount;
            newcoinsText.text = goldCount;
            MyPref.setTotalCoins(int.Parse(goldCount));
            MyPref.setXP(int.Parse(xp));
            MyPref.setCountry(country);
            MyPref.setLvl(int.Parse(level));
           
            nameText.text = name;
            newnameText.text = name;
            countryText.text = country;
            newcountryText.text = country;
            // Shows wins over games played; for example, won 3 and lost 2 gives 3/5.
            gameWin.text = winC +"/"+ (int.Parse(winC)+ int.Parse(lostC));

            // Escaping backslashes were removed above and https becomes http here. An empty URL
            // keeps the previously stored picture address, which both downloads below use.
            pic = pic.Replace("https", "http");

            if (pic != string.Empty && pic != null)
            {
                MyPref.setprofilePicURL(pic);

            }

            if (this.gameObject.activeSelf)
            StartCoroutine(isDownloading(MyPref.getprofilePicURL(), profile_pic));


            if (this.gameObject.activeSelf)
                StartCoroutine(isDownloading(MyPref.getprofilePicURL(), newPIc));
        }

        // The version check is sent after every info reply, whatever its status.
        string URL = "http://game-api.example/app_data/ludo_game_api_web/api/public/home/version/1";
        API_Manager.POST(URL, response3);
    }

    IEnumerator isDownloading(string url, Image imageToDisplay)
    {

        WWW www = new WWW(url);


        // Wait for download to complete
        yield return www;

        // On error the image keeps its sprite. On success the whole texture becomes a sprite
        // pivoted at its bottom-left corner, and the request is disposed in either case.
        if (www.error == null)
            imageToDisplay.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        www.Dispose();
    }




}
