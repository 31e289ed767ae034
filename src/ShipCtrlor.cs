/*
 * Tracks whether the tk2dButton is held, by subscribing in Start to its down and up events and
 * setting isPress.
 */
using UnityEngine;

public class ShipCtrlor : MonoBehaviour {

    public tk2dButton ctrltor;
    public bool isPress;
	// Use this for initialization
    void Start () {
        ctrltor.ButtonUpEvent += OnUp;
        ctrltor.ButtonDownEvent += OnDown;
	}
    void OnDown(tk2dButton evt)
    {
        isPress = true;
    }
    void OnUp(tk2dButton evt)
    {
        isPress = false;
    }
}
