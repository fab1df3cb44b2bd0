using UnityEngine;

/// <summary>
/// Button clicks and the in-game music, on the game controller's object. Effects such as the daily
/// bonus coins play through audioOthers. Clicks follow the sound setting, music the music setting.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource audioMusic;
    public AudioSource audioOthers;
    public AudioClip buttonClick;
    public AudioClip inGameMusic;

    public void ButtonClick()
    {
        if (Constants.isSoundOn())
            audioOthers.PlayOneShot(buttonClick);
    }

    public void PlayerInGameSound()
    {
        if (!Constants.isMusicOn())
            return;
        audioMusic.clip = inGameMusic;
        audioMusic.loop = true;
        audioMusic.Play();
    }

    public void StopMusic()
    {
        audioMusic.Stop();
    }
}
