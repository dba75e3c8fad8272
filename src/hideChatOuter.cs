/*
 * Deactivates whatever GameObject a UI event passes in.
 */
using UnityEngine;

public class hideChatOuter : MonoBehaviour
{
	public void hideChat(GameObject o)
    {
        o.SetActive(false);
    }
}
