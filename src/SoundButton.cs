/*
 * Toggles music or sound, chosen by isMusic. A click flips the state and the on icon, writes the
 * flag to Main, and saves settings, which also passes the music flag to the background music.
 */
using UnityEngine;
using UnityEngine.UI;
public class SoundButton : MonoBehaviour {

    public Image openSprite;
    public bool isOn = true;
    public bool isMusic = true;
    public void SetState(bool ison)
    {
        isOn = ison;
        openSprite.enabled = isOn;
    }
    public void OnClick()
    {
        SetState(!isOn);
        if (isMusic)
        {
            if (isOn == false)
            {
                Main.GetSingle().isMusicOn = false;
            }
            else
            {
                Main.GetSingle().isMusicOn = true;
            }
        }
        else
        {
            if (isOn == false)
            {
                Main.GetSingle().isSoundOn = false;
            }
            else
            {
                Main.GetSingle().isSoundOn = true;
            }
        }
        Main.GetSingle().SaveSetting();
    }
}
