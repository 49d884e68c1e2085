/*
 * Keeps the sound on/off choice in PlayerPrefs under "Sound status" and mirrors it in the global
 * listener volume and in two overlay images that are shown while sound is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

    public Image mainMenuSoundBan, gameOverMenuSoundBan;
    string status;
    // Use this for initialization
    void Start()
    {
        status = PlayerPrefs.GetString("Sound status", "on");
        CheckAudioStatus();
    }


    public void CheckAudioStatus()
    {
        // Any stored value other than "on" or "off" leaves the volume and images unchanged.
        if (status == "on")
        {
            mainMenuSoundBan.enabled = false;
            gameOverMenuSoundBan.enabled = false;
            AudioListener.volume = 1;
        }
        else if (status == "off")
        {
            mainMenuSoundBan.enabled = true;
            gameOverMenuSoundBan.enabled = true;
            AudioListener.volume = 0;
        }
    }

    public void ToggleAudio()
    {
        // Rereads the saved value, so each call flips what is stored; the status field itself is
        // not updated by the toggle.
        status = PlayerPrefs.GetString("Sound status", "on");
        if (status == "on")
        {
            AudioListener.volume = 0;
            mainMenuSoundBan.enabled = true;
            gameOverMenuSoundBan.enabled = true;
            PlayerPrefs.SetString("Sound status", "off");
        }
        else if (status == "off")
        {
            AudioListener.volume = 1;
            mainMenuSoundBan.enabled = false;
            gameOverMenuSoundBan.enabled = false;
            PlayerPrefs.SetString("Sound status", "on");
        }
    }
}
