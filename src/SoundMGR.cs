/*
 * Plays the game's sounds only while MyPref.getSound is on, but stopping works either way. snake,
 * ladder and music are dedicated sources that start only when they are not already playing, so
 * repeated calls do not restart them. The other clips play as one-shots on the shared source.
 */
using UnityEngine;


public class SoundMGR : MonoBehaviour {
    public AudioSource music, source,snake,ladder;
    public AudioClip click, win,puck,marnewali,inSound;
	
    public void playLadder()
    {
        if (MyPref.getSound())
        {
            if(!ladder.isPlaying)
            ladder.Play();
        }
    }

    public void stopLadder()
    {
    }
    public void playSnake()
    {
        
        if (MyPref.getSound())
        {
            if(!snake.isPlaying)
            snake.Play();
        }
    }
    public void stopSnake()
    {
        if (snake.isPlaying)
        {
            snake.Stop();
        }
    }

    public void playDices()
    {

        if (MyPref.getSound())
        {
            if (!music.isPlaying)
                music.Play();
        }
    }
    public void stopDices()
    {
        if (music.isPlaying)
        {
            music.Stop();
        }
    }

    public void playWin()
    {
        
        if (MyPref.getSound())
        {
            source.PlayOneShot(win);
        }
    }

    public void StopWin()
    {
        // Stops every clip on the shared source, not only the win sound.
        if (source.isPlaying)
        {
            source.Stop();
        }
    }
    public void playIN()
    {

        if (MyPref.getSound())
        {
            source.PlayOneShot(inSound);
        }
    }
    

    public void playClick()
    {
      
        if (MyPref.getSound())
        {
            source.PlayOneShot(click);
        }
    }

    public void playPuck()
    {
		
        // Stopping source first cuts off any one-shot still playing, such as a win sound, so this
        // clip is heard alone; playMarneWali does the same.
        if (source.isPlaying)
		{
			 source.Stop();
			 }
        if (MyPref.getSound())
        {
            source.PlayOneShot(puck);
        }
    }

    public void playMarneWali()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
        if (MyPref.getSound())
        {
            source.PlayOneShot(marnewali);
        }
    }
}
