/*
 * Button handlers on the cover screen that load the level-select or how-to-play scene.
 */
using UnityEngine;

public class GameCover : MonoBehaviour
{  
    void Start()
    {
    }

    public void OnStart()
    {
        Loading.LoadScene(SceneNameKey.levelselect,LoadingType.Normal);
    }

    public void OnHelp()
    {
        Loading.LoadScene(SceneNameKey.howtoplay,LoadingType.Normal);
    }
}
