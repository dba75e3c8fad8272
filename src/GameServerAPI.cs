/*
 * Sends form-encoded HTTP requests through Unity's WWW class and waits for each one in a coroutine
 * that then calls the caller's callback. The reply text of whichever request finished last is kept
 * in results, so each callback has to read Results inside its own onComplete. updateGold changes
 * the local coin total, posts the change when a player id is stored, and its reply refreshes the
 * coin label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;


public class GameServerAPI : MonoBehaviour
{
    public static GameServerAPI Instance { get; private set; }
    public GameObject loading;
    public Text coin, msg;
    int gold;
    string results, results2;
   

    void Awake()
    {
       

    }
    void complete()
    {
        Debug.Log(results);
    }
    //sent data
    public WWW POST2(string url, Dictionary<string, int> post, System.Action onComplete)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, int> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);

        }

        WWW www = new WWW(url, form);
        Debug.Log("APIif (gameObject.activeSelf) Started13");

        // When this object is inactive no coroutine starts, so the request is still sent but
        // onComplete never runs and loading stays as it was.
        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitForRequest(www, onComplete));
        }

        return www;

    }

     //sent data
    public WWW POST(string url, Dictionary<string, string> post,System.Action onComplete)
    {
        WWWForm form = new WWWForm();
        foreach(KeyValuePair<string,string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);

        }

        WWW www = new WWW(url, form);
        Debug.Log("API Started13");

        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitForRequest(www,onComplete));
        }

        return www;

    }
    //sent data no parameter
    public WWW POST(string url,System.Action onComplete )
    {
        // Without form data WWW issues a GET, so this overload only fetches the URL.
        WWW www = new WWW(url);
       

        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitForRequest(www,onComplete));
        }

        return www;

    }

    public void updateGold(int gold)
    {
        
        msg.text =  MyPref.getPlayerID()+"pl   gold  "+gold;
        // setCoins adds gold to the stored total instead of replacing it, so a price is passed as
        // a negative amount: 2500 stored and updateGold(-2000) leaves 500.
        MyPref.setCoins(gold);
        // Without a player id only the local total is shown and nothing is posted.
        if (MyPref.getPlayerID() == string.Empty) { coin.text = MyPref.getCoins() + string.Empty; return; }
      
        Dictionary<string, int> post = new Dictionary<string, int>();
        post.Add("player_id", int.Parse(MyPref.getPlayerID()));
        post.Add("gold_amount", gold);


        string playerURL = "http://game-api.example/snakeladder/v1/public/player/update_gold";

        
        POST2(playerURL, post, response2);





    }
    void response2()
    {
        coin.text = MyPref.getCoins() + string.Empty;

        JSONObject data = new JSONObject(results);
        msg.text = msg.text + "   " + data.ToString();
        // Double quotes are stripped from the serialized field, so a quoted and an unquoted 1 both
        // compare equal to "1".
        string status = data.GetField("status").ToString().Replace("\"", string.Empty);
        if (status == "1")
        {
            string coin = data.GetField("gold").ToString().Replace("\"", string.Empty);

            this.coin.text = coin;
        }


    }

    public string Results { get { return results; } }
    public string Results2 { get { return results2; } }

    IEnumerator WaitForRequest(WWW www, System.Action onComplete)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            // results is set before onComplete runs because the callbacks read it through Results.
            results = www.text;
            onComplete();

            loading.SetActive(false);

        }
        else
        {
            // On error onComplete is skipped and the error text is appended to msg.
            msg.text = msg.text + "  api error  "+ www.error;
            Debug.Log("end error");
            loading.SetActive(false);
        }

    }
}
