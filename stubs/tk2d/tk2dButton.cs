// Stand-in for 2D Toolkit's tk2dButton: raises down/up events for a touch that begins on its collider.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;
    public Camera viewCamera;

    bool pressed;
    int fingerId;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (!pressed && touch.phase == TouchPhase.Began)
            {
                Collider col = GetComponent<Collider>();
                if (viewCamera != null && col != null && col.Raycast(viewCamera.ScreenPointToRay(touch.position), out RaycastHit hit, float.MaxValue))
                {
                    pressed = true;
                    fingerId = touch.fingerId;
                    ButtonDownEvent?.Invoke(this);
                }
            }
            else if (pressed && touch.fingerId == fingerId && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
            {
                pressed = false;
                ButtonUpEvent?.Invoke(this);
            }
        }
    }
}
