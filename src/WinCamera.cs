/*
 * Keeps this camera off until Main's game controller reports a win, then enables it and points it
 * at the boat every frame.
 */
using UnityEngine;

public class WinCamera : MonoBehaviour {
    private Transform ship;
	// Use this for initialization
	void Start () {
        ship = DW_BoatController.GetSingle().gameObject.transform;
        gameObject.GetComponent<Camera>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (Main.GetSingle().gamerunctrl.iswin)
        {
            gameObject.GetComponent<Camera>().enabled = true;
            if (gameObject.GetComponent<Camera>().enabled)
            {
                transform.LookAt(ship);
            }
        }
	}
}
