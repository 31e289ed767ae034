/*
 * Sets the playback speed of a boat's body animator every frame. While any non-trigger collider is
 * inside this object's trigger, the animator runs at maxAnimatorSpeed with the "TriggerIn" bool
 * set. Otherwise the speed falls off linearly as the rigidbody's speed moves outside speedRange.
 * The trigger collider is switched on only after a 0.2 second delay. The enter and exit callbacks
 * fill triggerInList, and Update prunes it before reading it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatAnimatorControl : MonoBehaviour {
    public Animator bodyAnimator;
    public Animator bannerAnimator;
    public Rigidbody shipRigidBody;
    public Vector2 speedRange;
    public float maxAnimatorSpeed;
    public float percentRangeValue;
    public float targetSpeed;
    public float currentShipSpeed;

    public BoxCollider triggerCollider;

    public List<Collider> triggerInList = new List<Collider>();

    void Start()
    {
        // Calls EnableTriggerCollider by name once, 0.2 seconds after Start, so renaming that
        // method breaks this call.
        Invoke("EnableTriggerCollider", 0.2f);
    }

    public void EnableTriggerCollider()
    {
        triggerCollider.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
        // A collider destroyed or switched off inside the trigger sends no exit, so it is dropped
        // here.
        triggerInList.RemoveAll(c => c == null || !c.enabled || !c.gameObject.activeInHierarchy);
        //检查当前碰撞体
        if (triggerInList.Count != 0)
        {
            targetSpeed = maxAnimatorSpeed;
            bodyAnimator.SetBool("TriggerIn", true);
        }
        else
        {
            bodyAnimator.SetBool("TriggerIn", false);
            //如果速度超出允许的范围
            //按超出的差距在百分比范围参数中所占比例降低播放速度
            currentShipSpeed = shipRigidBody.velocity.magnitude;
            // Example: speedRange (2, 8), maxAnimatorSpeed 1, percentRangeValue 4. A speed of 1
            // gives 1 × (1 − 1/4) = 0.75. A speed of 14 gives 1 × (1 − 6/4) = −0.5, which the
            // clamp below turns into 0.
            if (currentShipSpeed < speedRange.x)
            {
                //最终速度等于最大Animator播放速度 乘以 （1-当前速度与速度范围之间差距/ 百分比范围参数）
                targetSpeed = maxAnimatorSpeed * (1 - (speedRange.x - currentShipSpeed) / percentRangeValue);
            }
            else if (currentShipSpeed > speedRange.y)
            {
                //最终速度等于最大Animator播放速度 乘以 （1-当前速度与速度范围之间差距/ 百分比范围参数）
                targetSpeed = maxAnimatorSpeed * (1 - (currentShipSpeed - speedRange.y) / percentRangeValue);
            }
            else
            {
                targetSpeed = maxAnimatorSpeed;
            }

        }
        
        // The clamp applies to both branches, so the animator speed never leaves 0..1 even if
        // maxAnimatorSpeed is larger.
        targetSpeed = Mathf.Clamp(targetSpeed, 0, 1);
        bodyAnimator.speed = targetSpeed;

	}

    /// <summary>
    /// Trigger colliders are ignored, and the Contains check keeps each collider in the list at
    /// most once.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //忽略trigger
        if (!other.isTrigger && !triggerInList.Contains(other))
        {
            triggerInList.Add(other);
        }
    }

    /// <summary>
    /// Only non-trigger colliders that were added on enter are removed here.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        //清除trigger
        if (!other.isTrigger && triggerInList.Contains(other))
        {
            triggerInList.Remove(other);
        }
    }
}
