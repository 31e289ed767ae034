/*
 * Loads the cover scene at start and keeps this object across scene loads.
 */
using UnityEngine;

public class SceneLoad : MonoBehaviour {

	void Start () 
    {
        DontDestroyOnLoad(gameObject);
        Application.LoadLevel(SceneNameKey.cover);
	}
}
