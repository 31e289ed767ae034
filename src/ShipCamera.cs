/*
 * Runs two ship cameras: a third-person camera that looks at the target, and a first-person camera
 * that follows an anchor and looks at the same target. GameRunCtrl's isFristCamera chooses which
 * one updates, SetCamera chooses which one renders, and other scripts reach the instance through
 * GetSingle.
 */
using UnityEngine;

public class ShipCamera : MonoBehaviour {
    public Transform looktarget;
    public Transform firstCameraTransform;
    private Vector3 firstCameraPosition;
    public Camera firstCamera;
    private static ShipCamera instance;
    public static ShipCamera GetSingle()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start () {
        // Both cameras are detached from their parents, so neither is carried along by the object
        // it was placed under.
        transform.parent = null;
        firstCamera.gameObject.transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
        if (GameRunCtrl.GetSingle().isFristCamera == false)
        {
            transform.LookAt(looktarget);
        }
        else
        {
            // The first-person camera follows the anchor horizontally but keeps its own height.
            firstCameraPosition = firstCameraTransform.position;
            firstCameraPosition.y = firstCamera.gameObject.transform.position.y;
            firstCamera.gameObject.transform.position = firstCameraPosition;
            firstCamera.gameObject.transform.LookAt(looktarget);
        }
	}
    public void FreshPosition(Vector3 newPosition)
    {
        // Moves only horizontally and keeps the current height.
        newPosition.y = transform.position.y;
        transform.position = newPosition;
    }
    public void SetCamera(bool isFristCamera)
    {
        // Exactly one of the two cameras renders.
        firstCamera.enabled = isFristCamera;
        GetComponent<Camera>().enabled = !isFristCamera;
    }
}
