/*
 * Drives the main menu's player panel from a server profile, falling back to locally stored values
 * when there is no player ID. INIT posts a profile request, and optionally a push-token update,
 * through the shared API manager; the manager calls response, which fills the texts, updates
 * stored preferences, starts image downloads and then posts a version check handled by response3.
 * isOnce and apiTimer, ticked in Update, form a 20-second watchdog that hides the loading overlay
 * if no reply clears it first.
 */
namespace Snake {
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using System.Timers;
    using UnityEngine.SceneManagement;
    using GameSparks.Api.Requests;
    using GameSparks.Core;
using System;
    using Facebook.Unity;

    public class MainScreenSnake : MonoBehaviour
    {
        public GameServerAPI API_Manager;
        public Text xpText, coinsText, nameText, countryText;
        public Text newcoinsText;
        public Text newnameText;
        public Text newcountryText;
        public Text totalWining, gameWin, aiWin;

        public Image profile_pic, newPIc, flag;

        public GameObject loading, spinWheel;

        /// <summary>
        /// Seconds counted while isOnce is set; it is only zeroed once it passes 20.
        /// </summary>
        private float apiTimer;
        /// <summary>
        /// Static, so the loading overlay is raised only on the first INIT of the whole session,
        /// across every instance of this screen.
        /// </summary>
        public static bool isHit = false;
        public bool isOnce = false;

        public GameObject popUp;
        /// <summary>
        /// Local build versions compared against the server's version number in response3.
        /// </summary>
        private float iOSVersionCode = 1.3f;
        private float AndroidVersionCode = 1f;
        public bool isAvailableUpdate = false;
        /// <summary>
        /// Takes whether the game is visible and toggles the global time scale, which freezes or
        /// resumes everything driven by scaled time.
        /// </summary>
        void OnHideUnity(bool isGameShown)
        {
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
        private void Update()
        {
            if (isOnce)
            {
                apiTimer += Time.deltaTime;
            }
            // Once 20 seconds pass without response clearing isOnce, the overlay is hidden and the
            // watchdog resets.
            if (apiTimer > 20)
            {
                loading.SetActive(false);
                isOnce = false;
                apiTimer = 0;
            }
        }

        public void INIT()
        {
            // Arms the watchdog before the connection check, so even without a connection Update
            // still counts for 20 seconds.
            isOnce = true;
            if (UI_ManagerSnake.HasConnection()) {
                // A non-empty player ID takes the server path; otherwise the texts come straight
                // from local storage and no request is made.
                if (MyPref.getPlayerID() != string.Empty) {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("player_id", MyPref.getPlayerID());
                    string urlpath = "http://api.example/snakeladder/v1/public/player/info";
                    if (!isHit)
                    {
                        API_Manager.loading.SetActive(true);
                        isHit = true;
                    }
                    API_Manager.POST(urlpath, param, response);

                    // The token update is sent only when the stored token differs from "1"; its
                    // reply is only logged by response2.
                    if (UI_ManagerSnake.fcmToken != "1")
                    {
                        Dictionary<string, string> param1 = new Dictionary<string, string>();
                        param1.Add("player_id", MyPref.getPlayerID());
                        param1.Add("fcm_id", UI_ManagerSnake.fcmToken);
                        string urlpath1 = "http://api.example/snakeladder/v1/public/player/update_fcm_id";
                        API_Manager.POST(urlpath1, param1, response2);
                    }
                } else
                {
                    xpText.text = MyPref.getXP() + string.Empty;
                    coinsText.text = MyPref.getCoins() + string.Empty;
                    nameText.text = MyPref.getMyName();
                    countryText.text = MyPref.getCountry();
                }
                // The profile picture is visible only for players with an ID, since only they get
                // a downloaded picture.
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
        /// <summary>
        /// Takes the picture URL from the result's data dictionary and downloads it into
        /// profile_pic, but only when there is no error and no cancellation.
        /// </summary>
        private void ProfilePhotoCallback(IGraphResult result)
        {
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                IDictionary data = result.ResultDictionary["data"] as IDictionary;
                string url = data["url"] as string;
                StartCoroutine(isDownloading(url, profile_pic));
            }
        }
        private void response2()
        {
            Debug.Log(API_Manager.Results);
        }
        private void response3()
        {
            JSONObject jsonObject = new JSONObject(API_Manager.Results);
            string res = jsonObject.GetField("response").ToString().Replace("\"", string.Empty);
            // Only a response field of "1" is treated as carrying a version.
            if (res == "1")
            {
                float version = float.Parse(jsonObject.GetField("version").ToString().Replace("\"", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
                // The server version must be strictly greater than the local one for this
                // platform, for example 1.4 against iOS 1.3 sets the flag, while 1.3 does not; the
                // flag is never cleared here.
                if (version > (Application.platform == RuntimePlatform.Android ? AndroidVersionCode : iOSVersionCode))
                {
                    isAvailableUpdate = true;
                }
            }
        }
        private void response()
        {
            // Stops the watchdog and hides the overlay before parsing, so they are cleared even if
            // parsing later throws.
            isOnce = false;
            API_Manager.loading.SetActive(false);
            JSONObject jsonObject = new JSONObject(API_Manager.Results);
            // Invariant culture prints the date as MM/dd/yyyy followed by the time, and splitting
            // on the space keeps only the date part.
            string date = System.DateTime.Today.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(' ')[0];
            // The spin wheel opens only when a stored date exists and differs from today, so the
            // first ever response just records the date without a spin.
            if (MyPref.getDate() != string.Empty)
            {
                if (MyPref.getDate() != date)
                {
                    MyPref.setDate(date);
                    spinWheel.SetActive(true); // For Spin wheel
                }
            }
            if (MyPref.getDate() == string.Empty)
            {
                MyPref.setDate(date);
            }

            string status = jsonObject.GetField("status").ToString().Replace("\"", string.Empty);
            JSONObject jsonInfo = jsonObject.GetField("info");
            string name, profile_pic_url, level, rank, points, gold, country, won, loss, xp;
            // Every field is read only when status is "1"; otherwise the panel keeps its current
            // values and only the version check runs.
            if (status == "1")
            {
                name = jsonInfo.GetField("name").ToString().Replace("\"", string.Empty);
                profile_pic_url = jsonInfo.GetField("profile_pic_url").ToString().Replace("\"", string.Empty).Replace("\\",string.Empty);
                level = jsonInfo.GetField("level").ToString().Replace("\"", string.Empty);
                rank = jsonInfo.GetField("rank").ToString().Replace("\"", string.Empty);
                points = jsonInfo.GetField("points").ToString().Replace("\"", string.Empty);
                gold = jsonInfo.GetField("gold").ToString().Replace("\"", string.Empty);
                country = jsonInfo.GetField("country").ToString().Replace("\"", string.Empty);
                won = jsonInfo.GetField("won_count").ToString().Replace("\"", string.Empty);
                loss = jsonInfo.GetField("lost_count").ToString().Replace("\"", string.Empty);
                xp = jsonInfo.GetField("xp").ToString().Replace("\"", string.Empty);
                if (name.Equals("null"))
                {
                    MyPref.setMyName("Guest_" + MyPref.getPlayerID());
                }
                else
                {
                    MyPref.setMyName(name);
                }
                xpText.text = xp;
                // A missing or "null" gold value falls back to the stored coin count so int.Parse
                // below gets a number; xp, level, won and loss have no such fallback and must be
                // numeric.
                if (gold == null || gold == string.Empty || gold == "null")
                {
                    gold = MyPref.getCoins() + string.Empty;
                }
                coinsText.text = gold;
                newcoinsText.text = gold;
                MyPref.setTotalCoins(int.Parse(gold));
                MyPref.setXP(int.Parse(xp));

                MyPref.setCountry(country);
                MyPref.setLvl(int.Parse(level));

                nameText.text = MyPref.getMyName();
                newnameText.text = MyPref.getMyName();

                countryText.text = country;
                newcountryText.text = country;

                // Shows wins over games played, for example won 3 and lost 2 gives "3/5".
                gameWin.text = won + "/" + (int.Parse(won) + int.Parse(loss));

                // Only a value containing "http" replaces the stored picture URL; otherwise the
                // previously stored URL is downloaded below.
                if (profile_pic_url.Contains("http"))
                {
                    MyPref.setprofilePicURL(profile_pic_url);
                }
                if (gameObject.activeSelf)
                {
                    StartCoroutine(isDownloading(MyPref.getprofilePicURL(), profile_pic));
                    StartCoroutine(isDownloading(MyPref.getprofilePicURL(), newPIc));
                }
                StartCoroutine(isDownloading(MyPref.getFlagURL(), flag)); // Download Flag
            }
            // The second assignment replaces the first, so the version check posts to the second
            // address.
            string sURL = "http://api.example/app_data/ludo_game_api_web/api/public/home/version/2";
            sURL = "http://api.example/app_data/ludo_game_api_web/api/public/home/version/1";
            API_Manager.POST(sURL, response3);


        }
        public void setPic()
        {
            StartCoroutine(isDownloading(MyPref.getprofilePicURL(), profile_pic));
            StartCoroutine(isDownloading(MyPref.getprofilePicURL(), newPIc));
        }
        /// <summary>
        /// Coroutine that fetches an image and, on success, shows it as a sprite covering the whole
        /// texture with its pivot at the bottom-left corner.
        /// </summary>
        IEnumerator isDownloading(string url, Image imageToDisplay)
        {
            // Spaces are percent-encoded so URLs containing names with spaces still resolve.
            url = url.Replace(" ", "%20");

            WWW www = new WWW(url);
            yield return www;
            if ((www.error == null) && (url != string.Empty))
            {
                imageToDisplay.gameObject.SetActive(true);
                imageToDisplay.sprite = Sprite.Create(www.texture, new Rect(0.0f, 0.0f, www.texture.width, www.texture.height), new Vector2(0, 0));
            }
            // Disposed on both success and error, releasing the request's resources.
            www.Dispose();
        }
    }
}
