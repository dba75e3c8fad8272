using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Holds a row's index, active flag and name field for other scripts. Start and Update do nothing.
/// </summary>
public class playerRow : MonoBehaviour {
    public int index;
    public bool isActive;
    public InputField name;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
