using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The boat camera. It stays behind the target at the current SmoothFollowData's distance and height,
/// turning and rising towards them at the data's damping rates, and looks at the target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public SmoothFollowUpdateType updateType = SmoothFollowUpdateType.LateUpdate;
    public List<SmoothFollowData> cameraList = new List<SmoothFollowData>();
    public int currentCameraIndex;

    public void ChangeCameraByName(string cameraName)
    {
        int index = cameraList.FindIndex(data => data.name == cameraName);
        if (index >= 0)
        {
            currentCameraIndex = index;
        }
    }

    void Update()
    {
        if (updateType == SmoothFollowUpdateType.Update)
        {
            Follow(Time.deltaTime);
        }
    }

    void LateUpdate()
    {
        if (updateType == SmoothFollowUpdateType.LateUpdate)
        {
            Follow(Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
        if (updateType == SmoothFollowUpdateType.FixedUpdate)
        {
            Follow(Time.deltaTime);
        }
    }

    void Follow(float deltaTime)
    {
        SmoothFollowData data = cameraList[currentCameraIndex];
        float angle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y + data.angleOffset, data.rotationDamping * deltaTime);
        float height = Mathf.Lerp(transform.position.y, target.position.y + data.height, data.heightDamping * deltaTime);
        Quaternion turn = Quaternion.Euler(0, angle, 0);
        Vector3 position = target.position - turn * Vector3.forward * data.distance * data.distanceScale;
        position.y = height;
        position += turn * data.positionOffset;
        RaycastHit hit;
        // A wall on cullLayer between the boat and the camera pulls the camera in front of it.
        if (data.isDetectWall && Physics.Linecast(target.position, position, out hit, data.cullLayer))
        {
            position = hit.point;
        }
        transform.position = position;
        transform.LookAt(target);
        transform.rotation = transform.rotation * Quaternion.Euler(data.rotationOffset);
    }
}
