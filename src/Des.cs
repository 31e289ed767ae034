/*
 * Plays its effect if sound is on, then destroys its object after 1.8 seconds, or at once through
 * Dispose.
 */
using UnityEngine;

public class Des : MonoBehaviour {
    void Start () {
        if (Main.GetSingle().isSoundOn) {
            effect.Play();
        }
        Destroy(gameObject, 1.8f);
    }

    public void Dispose() {
        Destroy(gameObject);
    }


    public AudioSource effect;
}
