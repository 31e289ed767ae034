using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level's time left as "mm:ss", in a Text and, when a sprite font is given, in digit
/// images filled from the right.
/// </summary>
public class TimeInfo : MonoBehaviour
{
    public Text timeText;
    public ImageNumberFont numberFont;
    public Image[] numberImages;

    public void FreshTime(float seconds)
    {
        string timeString = ExtensionMethod.GetTimeTypeString(seconds);
        if (timeText != null)
        {
            timeText.text = timeString;
        }
        if (numberFont != null && numberImages != null)
        {
            Sprite[] sprites = numberFont.GetSourceSprite(timeString);
            // Right-aligned, so a longer string keeps its last characters in the last images.
            for (int i = 0; i < numberImages.Length; i++)
            {
                int index = sprites.Length - numberImages.Length + i;
                numberImages[i].sprite = index >= 0 ? sprites[index] : null;
            }
        }
    }
}
