/*
 * Keeps session-wide game flags and the player's saved settings. Each instance field reads its
 * PlayerPrefs key once, when the single instance is built, and each setter updates both the field
 * and its key. Instance builds the object lazily, and the constructor itself records the
 * singleton. Missing keys fall back to 0, or to "GClassic" for the current game.
 */
using UnityEngine;

public class GlobalDefines
{
    public static bool lockMenu = false;
    public static bool lockGame = false;
    public static bool lockBabak = false;
    public static int cntBuyShow = 0;
    public static bool lockAds = false;
    public static bool fullVersion = false;

    //save di memori
    protected int userAktif = PlayerPrefs.GetInt("userAktif", 0);
    /// <summary>
    /// These initialisers run before the constructor body, so a second construction still reads
    /// every key before it is rejected.
    /// </summary>
    protected int userAkhir = PlayerPrefs.GetInt("userAkhir", 0);
    protected int jnsJlhKartu = PlayerPrefs.GetInt("jnsJlhKartu", 0);
    protected int jnsPlayer = PlayerPrefs.GetInt("jnsPlayer", 0);
    protected int jnsMonster1 = PlayerPrefs.GetInt("jnsMonster1", 0);
    protected int jnsMonster2 = PlayerPrefs.GetInt("jnsMonster2", 0);
    protected string currentGame = PlayerPrefs.GetString("currentGame", "GClassic");
    protected int muteSFX = PlayerPrefs.GetInt("muteSFX", 0);
    protected int muteMusik = PlayerPrefs.GetInt("muteMusik", 0);
    //lama main dalam menit, jumlah babak dalam satu pertandingan
    protected int lamaMain = 1;
    protected int jumlahBabak = 5;

    public GlobalDefines()
    {
        // A second construction logs an error and leaves the first instance registered; the new
        // object is simply not used.
        if (instance != null)
        {
            Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
            return;
        }

        instance = this;
    }

    protected static GlobalDefines instance = null;

    public static GlobalDefines Instance
    {
        get 
        {
            if (instance == null)
            {
                // The result is discarded because the constructor stores itself in instance.
                new GlobalDefines();
            }
            return instance; 
        }
    }

    public int JENISJUMLAHKARTU
    {
        get { return jnsJlhKartu; }
        set 
        {
            jnsJlhKartu = value;
            // Like the other setters, this writes only to PlayerPrefs; PlayerPrefs.Save is not
            // called here.
            PlayerPrefs.SetInt("jnsJlhKartu", jnsJlhKartu);
        }
    }

    public int JENISMONSTER1
    {
        get { return jnsMonster1; }
        set
        {
            jnsMonster1 = value;
            PlayerPrefs.SetInt("jnsMonster1", jnsMonster1);
        }
    }

    public int JENISMONSTER2
    {
        get { return jnsMonster2; }
        set
        {
            jnsMonster2 = value;
            PlayerPrefs.SetInt("jnsMonster2", jnsMonster2);
        }
    }

    public int JENISPLAYER
    {
        get { return jnsPlayer; }
        set
        {
            jnsPlayer = value;
            PlayerPrefs.SetInt("jnsPlayer", jnsPlayer);
        }
    }

    public int USERAKTIF
    {
        get { return userAktif; }
        set
        {
            userAktif = value;
            PlayerPrefs.SetInt("userAktif", userAktif);
        }
    }

    public int USERAKHIR
    {
        get { return userAkhir; }
        set
        {
            userAkhir = value;
            PlayerPrefs.SetInt("userAkhir", userAkhir);
        }
    }

    public string CURRENTGAME
    {
        get { return currentGame; }
        set
        {
            currentGame = value;
            PlayerPrefs.SetString("currentGame", currentGame);
        }
    }

    public int MUTESFX
    {
        get { return muteSFX; }
        set 
        {
            muteSFX = value;
            PlayerPrefs.SetInt("muteSFX", muteSFX);
        }
    }

    public int MUTEMUSIK
    {
        get { return muteMusik; }
        set
        {
            muteMusik = value;
            PlayerPrefs.SetInt("muteMusik", muteMusik);
        }
    }

    public int LAMAMAIN
    {
        get { return lamaMain; }
    }

    public int JUMLAHBABAK
    {
        get { return jumlahBabak; }
    }

    public void getVersionIsFull()
    {
        // Always resets fullVersion to false, whatever its earlier value.
        fullVersion = false;//anggap playStore Trial
    }
}
