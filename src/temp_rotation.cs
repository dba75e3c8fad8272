using UnityEngine;

public class temp_rotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Turns about the z axis at 10 degrees per second, whatever the frame rate.
        transform.Rotate(Vector3.forward* 10f * Time.deltaTime);
	}
}
