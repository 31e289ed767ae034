/*
 * Implements a touch steering wheel. A touch that begins on this object's collider is captured by
 * its finger ID. Each frame, the angle that finger sweeps around the wheel's screen centre is
 * added to angle, clamped to ±maxAngle and applied as z rotation. After release, the wheel returns
 * to zero at backSpeed degrees per second, and SteerAnglePercent maps the angle to -1..1.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanCtrl : MonoBehaviour
{

    public float angle;
    public float maxAngle = 180;
    public float realMaxAngle = 90;
    private float nowAngle;
    public float backSpeed = 50f;
    private Vector2 panCenter;
    private Vector2 cPoint;
    private Vector2 sPoint;
    public Camera UIcamera;
    private bool isTouch = false;
    private int fId;
    private int touchIndex = -1;
    private Touch nowTouch;
    public Image sprite;
    public RectTransform panRectTransform;
    void Start()
    {
        // The centre is measured once, in screen pixels, so it can be compared directly with touch
        // positions.
        Vector3 fPos = UIcamera.WorldToScreenPoint(panRectTransform.position);
        panCenter.Set(fPos.x, fPos.y);
        Debug.Log(panCenter);
        sprite.color = new Color(1, 1, 1, 0.6f);
    }
    public float SteerAnglePercent
    {
        get
        {
            // Full output is reached at realMaxAngle, not maxAngle: with 90 and 180, an angle of
            // 45 gives 0.5 and anything beyond 90 gives 1.
            return Mathf.Clamp(angle / realMaxAngle, -1f, 1f);
        }
    }
    void Update()
    {
        if (!isTouch)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {

                Touch t = Input.GetTouch(i);
                Ray fingerRay = UIcamera.ScreenPointToRay(t.position);
                RaycastHit hit;

                // Only a touch in its Began phase that hits the collider starts a drag, and only
                // the first such touch in the frame.
                if (GetComponent<Collider>().Raycast(fingerRay, out hit, 1e8f) && t.phase == TouchPhase.Began)
                {
                    isTouch = true;
                    sprite.color = new Color(1, 1, 1, 1f);
                    fId = t.fingerId;
                    nowTouch = t;
                    touchIndex = i;
                    cPoint.Set(nowTouch.position.x, nowTouch.position.y);
                    cPoint = cPoint - panCenter;
                    // sPoint holds the previous vector from the centre, so each frame adds only
                    // the change since the last frame.
                    sPoint = cPoint;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                // The drag ends when the tracked finger's touch reaches Ended or Canceled.
                if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && t.fingerId == fId)
                {
                    isTouch = false;
                    sprite.color = new Color(1, 1, 1, 0.6f);
                    break;
                }
            }
        }
        if (isTouch)
        {
            foreach(Touch t in Input.touches)
            {
                if (t.fingerId == fId)
                {
                    cPoint = t.position;
                }
            }
            cPoint = cPoint - panCenter;
            int direction = 0;
            // The sign comes from the cross product of the two vectors, positive when the finger
            // turns anticlockwise. The size comes from the unsigned angle between them.
            if (sPoint.x * cPoint.y - sPoint.y * cPoint.x > 0)
            {
                direction = 1;

            }
            else
            {
                direction = -1;
            }
            // Vector2.Angle returns 0 to 180, so a jump of more than half a turn in one frame is
            // read as turning the other way.
            nowAngle = direction * Vector2.Angle(cPoint, sPoint);
            angle += nowAngle;
            nowAngle = 0;
            sPoint = cPoint;
            if (angle > maxAngle)
                angle = maxAngle;
            if (angle < -maxAngle)
                angle = -maxAngle;
            panRectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
        else
        {
            // With no finger dragging, the wheel eases back to centre using scaled time.
            angle = Mathf.MoveTowards(angle, 0, backSpeed * Time.deltaTime);
            panRectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
    }
}
