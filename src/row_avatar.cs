/*
 * Lets the player pick one avatar row. A click hides o, saves picUrl through MyPref, refreshes the
 * main screen picture through sc, and posts the player id and avatar id to the server through
 * GameServerAPI. isDownloading is a coroutine that fetches an image URL and puts it on the given
 * Image as a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class row_avatar : MonoBehaviour {

    public GameServerAPI API;
    public Image image;

    public string id;
    public string picUrl;
    public Button b;

    public GameObject o;

    public Snake.MainScreenSnake sc;
    // Use this for initialization
    void Start () {
        // Replaces any assigned b with this object's own Button before adding the click listener.
        b = GetComponent<Button>();
        b.onClick.AddListener(setAvatar);
	}

    void setAvatar(){
        o.SetActive(false);
        MyPref.setprofilePicURL(picUrl);
        sc.setPic();

        Dictionary<string, string> dicData = new Dictionary<string, string>();
        dicData.Add("player_id", MyPref.getPlayerID());
        dicData.Add("avatar_id", id);
        string url = "http://www.snakeladder-api.example/snakeladder/v1/public/player/setavatar";
        API.POST(url, dicData,response);
        
    }
    void response(){

    }

    public IEnumerator isDownloading(string url, Image imageToDisplay)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        // The sprite covers the whole downloaded texture and has its pivot at the bottom-left
        // corner (0,0).
        imageToDisplay.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        www.Dispose();
    }
}
