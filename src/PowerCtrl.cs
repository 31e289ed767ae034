/*
 * Reads a throttle from a slider. PowerInputPercent is the slider value over its max, and while
 * the slider is not pressed, a value within minInputOffset of zero snaps to zero. OnDown and OnUp
 * set the pressed flag and the background colour.
 */
using UnityEngine;
using UnityEngine.UI;
public class PowerCtrl : MonoBehaviour 
{
    public bool inPressFlag = false;
    public Slider powerSlider;
    public Image bgSprite;
    public Color normalColor;
    public Color pressColor;
    [SerializeField]
    private float _Percent;
    public float minInputOffset = 0.05f;
    public float PowerInputPercent
    {
        get
        {
            _Percent = powerSlider.value / powerSlider.maxValue;
            return _Percent;
        }
    }
    void Start()
    {
        // Starts in the released state and colour.
        OnUp();
    }
    void Update()
    {
        // With a max of 1, a released slider at 0.04 snaps to 0, while one at 0.3 stays where it
        // is.
        if (!inPressFlag && Mathf.Abs(PowerInputPercent) <= minInputOffset)
        {
            powerSlider.value = 0f;
        }
    }
    public void OnDown()
    {
        inPressFlag = true;
        bgSprite.color = pressColor;
    }
    public void OnUp()
    {
        inPressFlag = false;
        bgSprite.color = normalColor;
    }
    public void OnValueChange()
    {
        _Percent = PowerInputPercent;
    }
}
