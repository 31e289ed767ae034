/*
 * Runs the settings panel. At start it syncs the sound and music buttons with Main's saved flags,
 * and it shows or hides itself through UITween, tracking visibility in isInShow.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
    public SoundButton sound;
    public SoundButton music;
    public bool isInShow = false;
    
    void Start()
    {
        // Buttons are only switched off here, so their on state must be their default.
        if (Main.GetSingle().isMusicOn == false)
        {
            music.SetState(false);
        }
        if (Main.GetSingle().isSoundOn == false)
        {
            sound.SetState(false);
        }
    }
    public void Toggle()
    {
        if (isInShow == false)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
    public void Hide()
    {
        UITween.HideTween("Setting");
        isInShow = false;
    }
    public void Show()
    {
        UITween.ShowTween("Setting");
        isInShow = true;
    }
}
