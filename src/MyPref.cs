/*
 * Static accessors that keep player settings and profile data in Unity PlayerPrefs, with each
 * setter saving at once. Flag toggles such as setSound take no argument: they read the current
 * value and store its opposite. Getters supply defaults when a key is missing; for example sound,
 * vibration and notifications are on, offline is off, coins are 1000 and the board is 2.
 */
using UnityEngine;

public class MyPref
{

    public static void setSound()
    {
        // With no stored value getSound is true, so the first call stores 0 and turns sound off.
        if (getSound())
        {
            PlayerPrefs.SetInt("sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        PlayerPrefs.Save();
    }
    public static bool getSound()
    {
        return PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
    }

    public static void setOffline()
    {
        if (getOffline())
        {
            PlayerPrefs.SetInt("offline", 0);
        }
        else
        {
            PlayerPrefs.SetInt("offline", 1);
        }
        PlayerPrefs.Save();
    }
    public static bool getOffline()
    {
        return PlayerPrefs.GetInt("offline", 0) == 1 ? true : false;
    }
    public static void setBoardUnlock(int index)
    {

            // Unlocking only ever stores 1 under bord plus the index; nothing here locks a board
            // again.
            PlayerPrefs.SetInt("bord"+index, 1);

        PlayerPrefs.Save();
    }
    public static bool getBoardUnlock(int index)
    {
        return PlayerPrefs.GetInt("bord" + index, 0) == 1 ? true : false;
    }

    public static void setVib()
    {
        if (getVib())
        {
            PlayerPrefs.SetInt("Vib", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Vib", 1);
        }
        PlayerPrefs.Save();
    }
    public static bool getVib()
    {
        return PlayerPrefs.GetInt("Vib", 1) == 1 ? true : false;
    }

    public static void setNotification()
    {
        if (getNotification())
        {
            PlayerPrefs.SetInt("Notification", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Notification", 1);
        }
        PlayerPrefs.Save();
    }

    public static bool getNotification()
    {
        return PlayerPrefs.GetInt("Notification", 1) == 1 ? true : false;
    }



    public static void setPlayerID(string id)
    {
        PlayerPrefs.SetString("player_id_mine", id);
        PlayerPrefs.Save();
    }
    public static string getPlayerID()
    {
        // An empty string means no player id, and other classes use that to skip server calls.
        return PlayerPrefs.GetString("player_id_mine", string.Empty);
    }
    public static void setOnline(string id)
    {
        PlayerPrefs.SetString("Online",id);
        PlayerPrefs.Save();
    }
    public static string getOnline()
    {
        return PlayerPrefs.GetString("Online", string.Empty);
    }
    public static void setPlayerGSID(string id)
    {
        PlayerPrefs.SetString("player_gs_id", id);
        PlayerPrefs.Save();
    }
    public static string getPlayerGSID()
    {
        return PlayerPrefs.GetString("player_gs_id", string.Empty);
    }

    public static string getFBToken()
    {
        // The key getFBToken is used both for reading and for writing, so it must stay the same in
        // both methods.
        return PlayerPrefs.GetString("getFBToken", string.Empty);
    }
    public static void setFbToken(string id)
    {
        PlayerPrefs.SetString("getFBToken", id);
        PlayerPrefs.Save();
    }

    public static string getMyName()
    {
        // Returns YOU until a name has been stored.
        return PlayerPrefs.GetString("name", "YOU");
    }

    public static void setMyName(string name)
    {
        PlayerPrefs.SetString("name", name);
        PlayerPrefs.Save();
    }
    public static string getCountry()
    {
        return PlayerPrefs.GetString("Country", string.Empty);
    }

    public static void setCountry(string Country)
    {
        PlayerPrefs.SetString("Country", Country);
        PlayerPrefs.Save();
    }

    public static string getDate()
    {
        // Holds the date part that MainScreen writes for the daily bonus check; it is empty until
        // the first info reply.
        return PlayerPrefs.GetString("DateCurrent", string.Empty);
    }

    public static void setDate(string Date)
    {
        PlayerPrefs.SetString("DateCurrent", Date);
        PlayerPrefs.Save();

    }
    public static int getXP()
    {
        return PlayerPrefs.GetInt("XP", 0);
    }

    public static void setXP(int XP)
    {
        PlayerPrefs.SetInt("XP", XP);
        PlayerPrefs.Save();
    }
    public static int getLvl()
    {
        return PlayerPrefs.GetInt("Lvl", 1);
    }

    public static void setAICOUNT()
    {
        // The count is kept as a string and is incremented by parsing it, so "4" becomes "5"; a
        // non-numeric value would make int.Parse throw.
        PlayerPrefs.SetString("AICOUNT", string.Empty + (int.Parse(getAICOUNT()) + 1));
        PlayerPrefs.Save();
    }
    public static string getAICOUNT()
    {
        return PlayerPrefs.GetString("AICOUNT", "0");
    }

    public static void setAICOUNTTOTAL()
    {
        PlayerPrefs.SetString("AICOUNTTOTAL", string.Empty + (int.Parse(getAICOUNTTOTAL()) + 1));
        PlayerPrefs.Save();
    }

    public static string getAICOUNTTOTAL()
    {
        return PlayerPrefs.GetString("AICOUNTTOTAL", "0");
    }
    public static void setLvl(int Lvl)
    {
        PlayerPrefs.SetInt("Lvl", Lvl);
        PlayerPrefs.Save();
    }

    public static string getprofilePicURL()
    {
        return PlayerPrefs.GetString("pic", string.Empty);
    }

    public static void setprofilePicURL(string name)
    {
        PlayerPrefs.SetString("pic", name);
        PlayerPrefs.Save();
    }
    public static string getFlagURL()
    {
        return PlayerPrefs.GetString("flag", string.Empty);
    }

    public static void setFlagURL(string name)
    {
        PlayerPrefs.SetString("flag", name);
        PlayerPrefs.Save();
    }

    public static void setBoard(int no)
    {
        PlayerPrefs.SetInt("board", no);
        PlayerPrefs.Save();
    }
    public static int getBoard()
    {
        // Board 2 is used until setBoard stores another index.
        return PlayerPrefs.GetInt("board", 2);
    }

    public static void setCoins(int coins)
    {
        // Adds to the current total instead of replacing it: with 1000 stored, setCoins(-300)
        // stores 700. setTotalCoins overwrites the total.
        PlayerPrefs.SetInt("coins", coins + getCoins());
        PlayerPrefs.Save();
    }
    public static void setTotalCoins(int coins)
    {
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
    }
    public static int getCoins()
    {
        return PlayerPrefs.GetInt("coins", 1000);
    }

    public static void delAll()
    {
        // Clears every PlayerPrefs key, including keys written by other classes, which then read
        // back their defaults.
        PlayerPrefs.DeleteAll();
    }
}
