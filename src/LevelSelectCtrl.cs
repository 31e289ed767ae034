/*
 * Handles the level-select screen. Back returns to the cover scene, and pressing an unlocked
 * LevelItem stores its level in Main and starts the level load; a locked item does nothing.
 */
using UnityEngine;

public class LevelSelectCtrl : MonoBehaviour {
    public GameObject removeGames;
    void Start() {
    }

    public void GoBack() {
        Loading.LoadScene(SceneNameKey.cover, LoadingType.Normal);
    }

    public void OnLevel(LevelItem evt) {
        if (evt.lockFlag == false) {
            Main.GetSingle().nowlevel = evt.level;
            Loading.LoadLevel();
        }
    }

    public void HideRemoveAdsButton() {
        removeGames.SetActive(false);
    }
}
