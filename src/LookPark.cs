using UnityEngine;

public class LookPark : MonoBehaviour {
    public Transform pointer;
    public Transform look;
	// Use this for initialization
	void Start () {
        look = ParkZone.GetInstance().transform;
	}
	
	// Update is called once per frame
	void Update () {
        pointer.LookAt(look);
        // Keeps only the pointer's y and z rotation and drops its x tilt.
        transform.rotation = Quaternion.Euler(0,pointer.rotation.eulerAngles.y,pointer.rotation.eulerAngles.z);
	}
}
