/*
 * Holds persistent game state: the current level number and the music and sound flags, saved in
 * PlayerPrefs. GetSingle creates the object from the "Main" resource on first use.
 */
using UnityEngine;

public class Main : MonoBehaviour 
{
	public static Main main;
    public GameRunCtrl gamerunctrl;
    public bool isMusicOn = true;
    public bool isSoundOn = true;

    public int nowlevel = 16;
    public int totalLevel = 20;
    void Awake()
    {
        LoadSetting();
        // When a level scene is opened directly, the level number is read from the name after its
        // first five characters, the length of "Level", so "Level12" gives 12. If the rest does
        // not parse, nowlevel is left unchanged.
        if (Application.loadedLevelName.Contains(SceneNameKey.LevelHead) &&
            Application.loadedLevelName != SceneNameKey.levelselect)
        {
            int tryLevel = nowlevel;
            if(int.TryParse(Application.loadedLevelName.Substring(5),out tryLevel))
            {
                nowlevel = tryLevel;
            }
        }
    }
    public void SaveSetting()
    {
        // Flags are saved as bool.ToString text, which bool.Parse in LoadSetting reads back.
        PlayerPrefs.SetString("isMusicOn", isMusicOn.ToString());
        PlayerPrefs.SetString("isSoundOn", isSoundOn.ToString());
        BgMusicControl.GetInstance().PlayBgMusic(1, !isMusicOn);
    }
    public void LoadSetting()
    {
        isMusicOn = bool.Parse(PlayerPrefs.GetString("isMusicOn", "true"));
        isSoundOn = bool.Parse(PlayerPrefs.GetString("isSoundOn", "true"));
    }

    public static Main GetSingle()
    {
        // The first call instantiates and persists the object; later calls return the stored one.
        if (main == null)
        {
            GameObject prefab = (GameObject)Instantiate(Resources.Load("Main"));
            main = prefab.GetComponent<Main>();
            DontDestroyOnLoad(main);
            return main;
        }
        else
            return main;
    }
}
