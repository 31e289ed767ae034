/*
 * Marks the parking target. Each frame, unless the game is lost, it checks that the ship's heading
 * is close to the zone's and that the ship's position, in the zone's local space, lies inside a
 * box of offsets. While both hold, nowtime counts down from keeptime, and reaching zero marks the
 * game as won; leaving either condition resets the timer. Other scripts find the zone through
 * GetInstance.
 */
using UnityEngine;

public class ParkZone : MonoBehaviour
{
    public Transform arrowTransform;
    public Transform ship;
    public float keeptime = 3.0f;
    public float nowtime ;
    public float distance;
    public Vector3 inverseDistance;
    public Vector2 maxXOffset = new Vector2(-0.3f,0.3f);
    public Vector2 maxYOffset = new Vector2(-0.3f, 0.3f);
    public Vector2 maxZOffset = new Vector2(-0.3f, 0.3f);
    public float maxAngleOffset = 20f;
    public float mangle;
    public bool allowInverseDiretion = false;
    private static ParkZone parkZoneInstance = null;
    public static ParkZone GetInstance()
    {
        return parkZoneInstance;
    }
    void Awake()
    {
        // The most recently woken instance is the one GetInstance returns, and it is null before
        // any Awake.
        parkZoneInstance = this;
    }
	// use this for initialization
	void Start () 
    {
        nowtime = keeptime;
        ship = DW_BoatController.GetSingle().gameObject.transform;
        // Forced to true whatever the inspector says, so reverse parking always counts and the
        // arrow is hidden.
        allowInverseDiretion = true;
        if (allowInverseDiretion)
        {
            arrowTransform.localScale = Vector3.zero;
        }
	}
	
	// update is called once per frame
	void Update () 
    {
        if (Main.GetSingle().gamerunctrl.isLose)
        {
            return;
        }
        distance = Vector3.Distance(ship.position, transform.position);
        // Only yaw is compared. The absolute difference ranges from 0 to 360, and CheckInAngle
        // wraps it.
        mangle = Mathf.Abs(transform.eulerAngles.y - ship.eulerAngles.y);
        if (CheckInAngle(mangle))
        {
            
            inverseDistance = transform.InverseTransformPoint(ship.position);
            if (CheckInPosition(inverseDistance) == true)
            {
                nowtime -= Time.deltaTime;
                if (nowtime <= 0f)
                {
                    Main.GetSingle().gamerunctrl.iswin = true;
                }
            }
            else
            {
                nowtime = keeptime;
            }
        }
        else
        {
            nowtime = keeptime;
        }
	}
    /// <summary>
    /// check point is in the angle or not
    /// </summary>
    /// <param name="offsetAngle"></param>
    /// <returns></returns>
    public bool CheckInAngle(float offsetAngle)
    {
        // Passes within maxAngleOffset of facing the same way or, when inverse is allowed, of
        // facing the opposite way. With 20, a difference of 350 passes (above 340), 170 passes as
        // reverse, and 90 fails.
        offsetAngle = Mathf.Repeat(offsetAngle, 360);
        if ((offsetAngle <= maxAngleOffset|| offsetAngle > 360 - maxAngleOffset)||
            (allowInverseDiretion==true && offsetAngle>=180 - maxAngleOffset 
            && offsetAngle <= 180 + maxAngleOffset))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// check ship in the range of parking place center
    /// </summary>
    /// <param name="offsetVector"></param>
    /// <returns></returns>
    public bool CheckInPosition(Vector3 offsetVector)
    {
        // Tests the inverseDistance field, which Update sets to the same value it passes in. Each
        // axis must lie between its min (x) and max (y) offset.
        bool result = true;
        if (inverseDistance.x < maxXOffset.x || inverseDistance.x > maxXOffset.y)
        {
            result = false;
        }
        else if (inverseDistance.y < maxYOffset.x || inverseDistance.y > maxYOffset.y)
        {
            result = false;
        }
        else if (inverseDistance.z < maxZOffset.x || inverseDistance.z > maxZOffset.y)
        {
            result = false;
        }
        return result;
    }
}
