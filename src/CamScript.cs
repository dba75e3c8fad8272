using UnityEngine;
using UnityEngine.UI;

public class CamScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        // The float cast keeps the ratio fractional; 2340/1080 ≈ 2.17 gives 41.
        float val = ((float)Screen.height/Screen.width);
        if(val > 1.9) {
            Camera.main.orthographicSize = 41;
        } else if(val > 1.77){
            Camera.main.orthographicSize = 44;
        } else {
            Camera.main.orthographicSize = 35;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
