/*
 * Scales the emission rate of a set of wind particle systems with the speed of a target Rigidbody
 * and switches trail renderers with it. It moves those systems to a stored local position matching
 * the boat's camera index. Positions are recorded from the editor context menu, taken from the
 * first particle system's current local position at currentTargetPositonIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindControl : MonoBehaviour
{
    public Rigidbody targetRigidBody;
    public float currentSpeed;
    public float currentRequirdRate;

    public Vector2 speedRange;
    public float speedSlope;
    public Vector2 rateRangeLimit;

    public ParticleSystem[] windParticleSystem;

    public int currentTargetPositonIndex;
    public List<Vector3> targetPositions = new List<Vector3>();

    public List<TrailRenderer> trailRenders = new List<TrailRenderer>();

    public DW_BoatController ship;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        currentSpeed = targetRigidBody.velocity.magnitude;
        if (currentSpeed < speedRange.x)
        {
            currentRequirdRate = 0;
            ToggleTrailRenderEnable(false);
        }else
        {
            // Linear map clamped to the rate range. Example: speedRange (5, 15), rateRangeLimit
            // (10, 50), speed 10 gives 10 + 0.5 * 40 = 30, and any speed above 15 gives 50. Below
            // speedRange.x the rate is 0, not rateRangeLimit.x.
            currentRequirdRate = rateRangeLimit.x  + Mathf.Clamp01((currentSpeed - speedRange.x) / (speedRange.y - speedRange.x)) * (rateRangeLimit.y - rateRangeLimit.x);
            ToggleTrailRenderEnable(true);
        }
        SetParticleSystemRate(currentRequirdRate);

        // Repositions only when the camera index changes, not every frame.
        if (currentTargetPositonIndex != ship.currentCameraIndex)
        {
            SetParticleSystemPositionIndex(ship.currentCameraIndex);
        }
    }

    public void SetParticleSystemRate(float targetRate)
    {
        for (int i = 0; i < windParticleSystem.Length; i++)
        {
            windParticleSystem[i].emissionRate = targetRate;
        }
    }
    [ContextMenu("FreshParticleSystemPositionValues")]
    public void FreshParticleSystemPositionValues()
    {
        if (currentTargetPositonIndex >= 0 && windParticleSystem.Length > 0)
        {
            // An index past the end is appended, so recording index 5 with two stored entries puts
            // it in slot 2.
            if (currentTargetPositonIndex >= targetPositions.Count)
            {
                targetPositions.Add(windParticleSystem[0].gameObject.transform.localPosition);
            }
            else
            {
                targetPositions[currentTargetPositonIndex] = windParticleSystem[0].gameObject.transform.localPosition;
            }
        }
    }

    public void SetParticleSystemPositionIndex(int targetIndex)
    {
        // The unwrapped index is kept for the change check in Update, while lookup wraps, e.g. 4
        // with three positions uses slot 1.
        currentTargetPositonIndex = targetIndex;
        targetIndex = targetIndex % targetPositions.Count;
        for (int i = 0; i < windParticleSystem.Length; i++)
        {
            windParticleSystem[i].gameObject.transform.localPosition = targetPositions[targetIndex];
        }
    }

    public void ToggleTrailRenderEnable(bool flag)
    {
        for (int i = 0; i < trailRenders.Count; i++)
        {
            trailRenders[i].enabled  = flag;
        }
    }
}
