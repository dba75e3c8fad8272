using UnityEngine;

namespace Snake
{ 
    /// <summary>
    /// Holds state fields only. Update does nothing.
    /// </summary>
    public class diceSnake : MonoBehaviour
{
    public bool isOpenState;
        float angle;
        public float maxScale = 1f;
	
	// Update is called once per frame
	void Update () {
    }
}
}
