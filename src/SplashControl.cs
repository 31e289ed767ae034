using UnityEngine;

public class SplashControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The cover scene activates by itself once loading finishes.
        Application.LoadLevelAsync(SceneNameKey.cover);
	}
}
