/*
 * Hides its object at start by scaling it to zero. Show and Hide switch the scale between one and
 * zero.
 */
using UnityEngine;

public class BlackBg : MonoBehaviour {
    // Use this for initialization
    void Start () {
	    transform.localScale=new Vector3(0,0,0);
	}

    public void Show() {
        transform.localScale=new Vector3(1,1,1);
    }

    public void Hide() {
        transform.localScale=new Vector3(0,0,0);
    }
}
