using UnityEngine;

/// <summary>
/// The game's time scale. Zero freezes the level countdown and every scaled motion while a menu is
/// open; unscaled timers (the Loading overlay, UI tweens) keep running.
/// </summary>
public static class TimeManager
{
    public static float scale
    {
        get
        {
            return Time.timeScale;
        }
        set
        {
            Time.timeScale = value;
        }
    }
}
