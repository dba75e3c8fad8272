/*
 * Shows the profile panel for the player whose id is in playerId, which can be another player.
 * Init fills the labels with dashes, shows load and requests that player's info through
 * GameServerAPI. response then replaces the dashes with the server's values and starts downloading
 * the picture. The edit button appears only when playerId matches the stored own id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyProfile : MonoBehaviour {
    public GameServerAPI API_Manager;
    public Text newcoinsText, newnameText, newcountryText,totalWining, gameWin, aiWin,rankTxt;
    public Image newPIc;
    public string playerId;
    /// <summary>
    /// Shown as the AI win count; it is set from outside and is not fetched from the server here.
    /// </summary>
    public string aiCount;
    public GameObject load,profile,chooseAvatr,editBtn;
    public void Init()
    {
        profile.SetActive(true);
        chooseAvatr.SetActive(false);
        if (playerId== MyPref.getPlayerID())
        {
            editBtn.SetActive(true);
        }
        else
        {
            editBtn.SetActive(false);
        }
        // Without a connection the labels keep whatever they showed last and no request is made.
        if (UI_ManagerSnake.HasConnection())
        {
            load.SetActive(true);
            newcoinsText.text = "-";
            rankTxt.text = "-";
            aiWin.text = aiCount;
            newnameText.text = "-";

            totalWining.text = "-";
           
            newcountryText.text ="-" ;
            gameWin.text = "-/-";

            Dictionary<string, string> post = new Dictionary<string, string>();
            post.Add("player_id", playerId);

            string playerURL = "http://game-api.example/snakeladder/v1/public/player/info";

            API_Manager.POST(playerURL, post, response);
           
        }


    }
    public void openAvatar()
    {
        chooseAvatr.SetActive(true);
    }

   
    void response()
    {
        API_Manager.loading.SetActive(false);
        load.SetActive(false);
        // This reply uses name, profile_pic_url, points, gold, won_count and lost_count. If status
        // is not 1 the dashes stay.
        JSONObject data = new JSONObject(API_Manager.Results);

        string status;

        status = data.GetField("status").ToString().Replace("\"", string.Empty);
        JSONObject info = data.GetField("info");
        if (status == "1")
        {

            string name = info.GetField("name").ToString().Replace("\"", string.Empty);
            string pic = info.GetField("profile_pic_url").ToString().Replace("\"", string.Empty).Replace("\\", string.Empty);
            string level = info.GetField("level").ToString().Replace("\"", string.Empty);
            string rank = info.GetField("rank").ToString().Replace("\"", string.Empty);
            string totalWin = info.GetField("points").ToString().Replace("\"", string.Empty);
            string goldCount = info.GetField("gold").ToString().Replace("\"", string.Empty);
            string country = info.GetField("country").ToString().Replace("\"", string.Empty);

            string winC = info.GetField("won_count").ToString().Replace("\"", string.Empty);
            string lostC = info.GetField("lost_count").ToString().Replace("\"", string.Empty);
            string xp = info.GetField("xp").ToString().Replace("\"", string.Empty);

            newcoinsText.text = goldCount;
            rankTxt.text = rank;
            aiWin.text = aiCount;
            newnameText.text = name;

            totalWining.text = totalWin;

            newcountryText.text = country;
            // Shows wins over total games; for example, won 4 and lost 6 gives 4/10. A non-numeric
            // count makes int.Parse throw.
            gameWin.text = winC + "/" + (int.Parse(winC) + int.Parse(lostC));

            pic = pic.Replace("https", "http");
            // The download starts only while this panel is active, because StartCoroutine needs an
            // active object.
            if (this.gameObject.activeSelf)
                StartCoroutine(isDownloading(pic, newPIc));
        }


    }

    IEnumerator isDownloading(string url, Image imageToDisplay)
    {

        WWW www = new WWW(url);


        // Wait for download to complete
        yield return www;

        // A failed download leaves the previous sprite, and the request is disposed in both cases.
        if (www.error == null)
            imageToDisplay.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        www.Dispose();
    }
    public void close()
    {
        this.gameObject.SetActive(false);
    }

 
}
