using UnityEngine;

public class Out : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Only the renderer is turned off; the object and its other components stay active.
        gameObject.GetComponent<Renderer>().enabled = false;
	}
}
