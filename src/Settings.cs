/*
 * Shows check or uncheck sprites for the sound, vibration and notification switches from MyPref at
 * start. Each button toggles the stored flag and then redraws its sprite from the newly stored
 * value. notification2 differs: it only flips its own sprite and stores nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    public Sprite check, uncheck;
    public Image sound,notification,notification2,vib;

    
	// Use this for initialization
	void Start () {
        if (MyPref.getSound())
        {
            sound.sprite = check;
        }
        else
        {
            sound.sprite = uncheck;
        }

        if (MyPref.getVib())
        {
            vib.sprite = check;
        }
        else
        {
            vib.sprite = uncheck;
        }
      
        if (!MyPref.getNotification())
        {
            notification.sprite = uncheck;

        }
        else
        {
            notification.sprite = check;

        }

    }
    public void setSound()
    {
        // The sprite is read back after the toggle, so it matches what was saved.
        MyPref.setSound();

        if (MyPref.getSound())
        {
            sound.sprite = check;
        }
        else
        {
            sound.sprite = uncheck;
        }
    }
   
    public void setVibr()
    {
        MyPref.setVib();
        if (MyPref.getVib())
        {
            vib.sprite = check;
        }
        else
        {
            vib.sprite = uncheck;
        }
    }

  
	public void setNotification()
    {
        MyPref.setNotification();

        if (!MyPref.getNotification())
        {
            notification.sprite = uncheck;

        }
        else
        {
            notification.sprite = check;

        }
      
    }
    public void setNotification2()
    {
        // The state comes from the sprite reference itself, because nothing is stored for this
        // switch.
        if (notification2.sprite == check)
        {
            notification2.sprite = uncheck;

        }
        else
        {
            notification2.sprite = check;

        }
    }
}
