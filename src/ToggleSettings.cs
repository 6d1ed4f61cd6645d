/*
 * Shows stored player preferences on a set of toggle buttons and flips those preferences when the
 * buttons are pressed. SetToggleMenu reads the global keys MUSIC, SOUND, COMM and TUTORIAL, plus
 * per-player keys that end in the CurrentPlayer number, and sets each UIStateToggleBtn to 1 or 0.
 * The Toggle methods write the opposite value back. For audio they also push the new level to
 * every object with the matching tag in the scene. They never update the buttons themselves, so
 * the buttons only match the preferences after another SetToggleMenu call or through the buttons'
 * own state.
 */
using UnityEngine;

[System.Serializable]
public class ToggleSettings : MonoBehaviour
{
    /// <summary>
    /// The music, sound, commentary and tutorial checkboxes are used in SetToggleMenu without a
    /// presence check, so they must be assigned; the other checkboxes are tested before use.
    /// </summary>
    public UIStateToggleBtn CheckBox_Commentary;
    public UIStateToggleBtn CheckBox_FollowMode;
    public UIStateToggleBtn CheckBox_Music;
    public UIStateToggleBtn CheckBox_Sound;
    public UIStateToggleBtn CheckBox_Tutorial;
    public UIStateToggleBtn CheckBox_Fullscreen;
    public UIStateToggleBtn CheckBox_Replay;
    public UIStateToggleBtn CheckBox_Steering;
    public GameObject SettingsGroup;
    public LevelController LevelControl;
    public GameObject UpgradeBtn;

    public virtual void Awake()
    {
    }

    public virtual void SetToggleMenu()
    {
        // A Unity object reference tests false when it is unassigned or destroyed, so the call is
        // skipped if there is no controller.
        if (LevelControl)
        {
            LevelControl.HLBtn3();
        }

        // Any stored value other than 1, including a missing key (which GetInt reads as 0), shows
        // as off.
        if (PlayerPrefs.GetInt("MUSIC") == 1)
        {
            CheckBox_Music.SetToggleState(1);
        }
        else
        {
            CheckBox_Music.SetToggleState(0);
        }
        if (PlayerPrefs.GetInt("SOUND") == 1)
        {
            CheckBox_Sound.SetToggleState(1);
        }
        else
        {
            CheckBox_Sound.SetToggleState(0);
        }
        if (PlayerPrefs.GetInt("COMM") == 1)
        {
            CheckBox_Commentary.SetToggleState(1);
        }
        else
        {
            CheckBox_Commentary.SetToggleState(0);
        }
        if (PlayerPrefs.GetInt("TUTORIAL") == 1)
        {
            CheckBox_Tutorial.SetToggleState(1);
        }
        else
        {
            CheckBox_Tutorial.SetToggleState(0);
        }
        // This checkbox reflects the live Screen state rather than a stored preference.
        if (CheckBox_Fullscreen)
        {
            if (Screen.fullScreen)
            {
                CheckBox_Fullscreen.SetToggleState(1);
            }
            else
            {
                CheckBox_Fullscreen.SetToggleState(0);
            }
        }
        // Per-player keys append the player number; for example, player 3 reads "REPLAY_3". A
        // CurrentPlayer of 0, which is also the value when the key is unset, skips all per-player
        // checkboxes and leaves them as they were.
        var _CurrentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
        if (_CurrentPlayer != 0)
        {
            if ((CheckBox_Replay))
            {
                if (PlayerPrefs.GetInt("REPLAY_" + _CurrentPlayer) == 1)
                {
                    CheckBox_Replay.SetToggleState(1);
                }
                else
                {
                    CheckBox_Replay.SetToggleState(0);
                }
            }
            if (CheckBox_FollowMode)
            {
                if (PlayerPrefs.GetInt("FOLLOW_" + _CurrentPlayer) == 1)
                {
                    CheckBox_FollowMode.SetToggleState(1);
                }
                else
                {
                    CheckBox_FollowMode.SetToggleState(0);
                }
            }
            if ((CheckBox_Steering))
            {
                // Either free game tag forces steering off and destroys its collider so it cannot
                // be clicked, then shows the upgrade button in its place.
                if (PlayerPrefs.GetString("gameTag") == "_Free" || PlayerPrefs.GetString("gameTag") == "_HD_Free")
                {
                    CheckBox_Steering.SetToggleState(0);
                    if (CheckBox_Steering.collider)
                    {
                        Destroy(CheckBox_Steering.collider);
                    }
                    if (UpgradeBtn)
                    {
                        UpgradeBtn.SetActiveRecursively(true);
                    }
                }

                else
                {
                    // For other tags the upgrade button is destroyed outright, so a later call in
                    // the same scene cannot show it again.
                    if (UpgradeBtn)
                    {
                        Destroy(UpgradeBtn);
                    }

                    if (PlayerPrefs.GetInt("STEER_" + _CurrentPlayer) == 1)
                    {
                        CheckBox_Steering.SetToggleState(1);
                    }
                    else
                    {
                        CheckBox_Steering.SetToggleState(0);
                    }
                }
            }

        }

        // The ad banner is removed every time the menu is populated.
        AdBinding.destroyAdBanner();
        Debug.Log("Destroy Ad Banner...");
    }

    // Functions to turn each setting on or off
    public virtual void ToggleMusic()
    {
        // Any value other than 1 becomes 1, so a missing key turns on at the first press.
        if (PlayerPrefs.GetInt("MUSIC") == 1)
        {
            PlayerPrefs.SetInt("MUSIC", 0);
        }
        else
        {
            PlayerPrefs.SetInt("MUSIC", 1);
        }

        // Music that is on plays at 0.4, not full volume. Each object tagged Music is expected to
        // carry an AudioSource.
        GameObject[] musicObjects = GameObject.FindGameObjectsWithTag("Music");
        foreach (GameObject Item in musicObjects)
        {
            if (PlayerPrefs.GetInt("MUSIC") != 0)
            {
                Item.audio.volume = 0.4f;
            }
            else
            {
                Item.audio.volume = 0;
            }
        }
    }

    public virtual void ToggleTut()
    {
        if (PlayerPrefs.GetInt("TUTORIAL") == 1)
        {
            PlayerPrefs.SetInt("TUTORIAL", 0);
        }
        else
        {
            PlayerPrefs.SetInt("TUTORIAL", 1);
        }
    }

    public virtual void ToggleFullscreen()
    {
        // No preference is written, so SetToggleMenu later reads the mode back from
        // Screen.fullScreen.
        Screen.fullScreen = (!Screen.fullScreen);
    }

    public virtual void ToggleSound()
    {
        if (PlayerPrefs.GetInt("SOUND") == 1)
        {
            PlayerPrefs.SetInt("SOUND", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SOUND", 1);
        }

        GameObject[] soundObjects = GameObject.FindGameObjectsWithTag("Sound");
        foreach (GameObject Item in soundObjects)
        {
            // The stored 0 or 1 is used directly as the volume, so off mutes and on plays at full
            // volume 1.0.
            Item.audio.volume = PlayerPrefs.GetInt("SOUND");
        }
    }

    public virtual void ToggleCommentary()
    {
        if (PlayerPrefs.GetInt("COMM") == 1)
        {
            PlayerPrefs.SetInt("COMM", 0);
        }
        else
        {
            PlayerPrefs.SetInt("COMM", 1);
        }

        GameObject[] commentatorObjects = GameObject.FindGameObjectsWithTag("Commentators");
        foreach (GameObject Item in commentatorObjects)
        {
            // As with sound, the 0 or 1 preference becomes the volume.
            Item.audio.volume = PlayerPrefs.GetInt("COMM");
        }
    }

    public virtual void ToggleFollowMode()
    {
        Debug.Log("ToggleFollowMode");
        // Unlike SetToggleMenu, there is no nonzero check here, so with player 0 this writes
        // "FOLLOW_0", a key the menu never reads.
        var _CurrentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
        if (PlayerPrefs.GetInt("FOLLOW_" + _CurrentPlayer) == 1)
        {
            PlayerPrefs.SetInt("FOLLOW_" + _CurrentPlayer, 0);
        }
        else
        {
            PlayerPrefs.SetInt("FOLLOW_" + _CurrentPlayer, 1);
        }
    }

    public virtual void ToggleReplay()
    {
        Debug.Log("ToggleReplay");
        var _CurrentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
        if (PlayerPrefs.GetInt("REPLAY_" + _CurrentPlayer) == 1)
        {
            PlayerPrefs.SetInt("REPLAY_" + _CurrentPlayer, 0);
        }
        else
        {
            PlayerPrefs.SetInt("REPLAY_" + _CurrentPlayer, 1);
        }
    }

    public virtual void ToggleSteering()
    {
        Debug.Log("ToggleSteering");
        var _CurrentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
        if (PlayerPrefs.GetInt("STEER_" + _CurrentPlayer) == 1)
        {
            PlayerPrefs.SetInt("STEER_" + _CurrentPlayer, 0);
        }
        else
        {
            PlayerPrefs.SetInt("STEER_" + _CurrentPlayer, 1);
        }
        // Reads the key back after the write, so the log shows the stored value.
        Debug.Log("ToggleSteer " + PlayerPrefs.GetInt("STEER_" + _CurrentPlayer));
    }

    // Functions to do mundane stuff
    public virtual void Upsell()
    {
        string _URL = "http://www.studio.example";

        // GetString returns an empty string for a missing key, so the default link is kept unless
        // a purchase link has been stored.
        string _BuyURL = PlayerPrefs.GetString("buy_URL_PC");
        if (_BuyURL != string.Empty)
        {
            _URL = _BuyURL;
        }

        Application.OpenURL(_URL);
        Debug.Log("Opening URL: " + _URL);
    }
}
