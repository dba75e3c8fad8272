/*
 * Hides its object after more than three seconds, filling the optional image to show the time
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class autoDismiss : MonoBehaviour {

    private float time;
    public Image fill;
    void Update () {
        if(time > 3){
            gameObject.SetActive(false);
            time = 0;
        }else{
            time += Time.deltaTime;
        }
        if(fill != null){
            fill.fillAmount = time/3.0f;
        }
	}
}
