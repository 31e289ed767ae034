using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
#if UseUI
using UnityEngine.UI;
#else
using UnityEngine.SceneManagement;
#endif

public class WinMenu : MonoBehaviour
{
    public RectTransform root;
    public AudioSource[] starEffect;
    public float starIntervalDelay = 0.4f;

    void Start()
    {
        root.localScale = new Vector3(0, 0, 0);
    }


    public void Show()
    {
        UITween.ShowTween("HouseAdWin");
        ZallalinSDKManager.GetInstance().SetCurrentLastLevel(Main.GetSingle().nowlevel);
        UITween.ShowTween("WinMenuBg");

        GameRunCtrl runCtrl = Main.GetSingle().gamerunctrl;
        int lastStarGrade = PlayerPrefs.GetInt("Level" + Main.GetSingle().nowlevel, -1);
        int starCount = 0;
        float delay = 0;

        if (runCtrl.gameTime >= runCtrl.one)
        {
            delay += starIntervalDelay;
            DOVirtual.DelayedCall(delay, ShowStar1);
            starCount = 1;
        }
        if (runCtrl.gameTime >= runCtrl.two)
        {
            delay += starIntervalDelay;
            DOVirtual.DelayedCall(delay, ShowStar2);
            starCount = 2;
        }
        if (runCtrl.gameTime >= runCtrl.three)
        {
            delay += starIntervalDelay;
            DOVirtual.DelayedCall(delay, ShowStar3);
            starCount = 3;
        }
        if (lastStarGrade < starCount)
        {
            PlayerPrefs.SetInt("Level" + Main.GetSingle().nowlevel, starCount);
        }
        Debug.Log("Grade : " + starCount + " Left Time " + runCtrl.gameTime);
        if (PlayerPrefs.GetInt("Level" + (Main.GetSingle().nowlevel + 1), -1) == -1)
        {
            PlayerPrefs.SetInt("Level" + (Main.GetSingle().nowlevel + 1), 0);
        }
        DOVirtual.DelayedCall(delay, ShowOver);
    }

    void ShowOver()
    {

        UITween.ShowTween("WinMenu");
        DOVirtual.DelayedCall(0.5f, () =>
        {
            RatemeLevelHandler.GetInstance().CompleteLevel(Main.GetSingle().nowlevel.ToString(), () =>
            {
                UITween.ShowTween("RateOver");
            });
        });

    }
    void ShowStar1()
    {
        PlayStarEffect(0, 1);
        UITween.ShowTween("Star1");
    }
    void ShowStar2()
    {
        PlayStarEffect(1, 1.2f);
        UITween.ShowTween("Star2");
    }
    void ShowStar3()
    {
        PlayStarEffect(2, 1.4f);
        UITween.ShowTween("Star3");
    }
    /// <summary>
    /// 播放星星音效
    /// </summary>
    /// <param name="index"></param>
    /// <param name="pitch"></param>
    public void PlayStarEffect(int index, float pitch = 1)
    {
        if (!Main.GetSingle().isSoundOn)
        {
            return;
        }
        index = Mathf.Clamp(index, 0, starEffect.Length - 1);
        if (index == -1)
            return;
        if (starEffect[index].isPlaying)
        {
            starEffect[index].Stop();
        }
        starEffect[index].pitch = pitch;
        starEffect[index].Play();
    }

    public void Hide()
    {
        TimeManager.scale = 1;
    }

}
