/*
 * Runs a timed boat level. Each frame it counts the level's time down and flags a loss at zero;
 * once iswin becomes true it waits winKeepTime, shows the win menu and freezes the boat. Steering
 * and throttle come from on-screen button handlers, or on PC from the arrow and WASD keys, and
 * each handler writes ctrldir or motodir on the shared DW_BoatController and recolours its button
 * images. Awake registers the instance both statically and on Main, and Start reads the time limit
 * and win-time thresholds for Main's current level from LevelTimeManager. Interstitial ads at
 * level start, win and loss are wrapped so that an exception is only logged.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class GameRunCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GetSingle returns null before any instance has woken.
    /// </summary>
    private static GameRunCtrl instance;
    public DW_BoatController ship;
    public PanCtrl steerAngleControl;
    public PowerCtrl enginePowerControl;
    public Image[] leftImage;
    public Image[] rightImage;
    public Image[] forwardImage;
    public Image[] backwardImage;
    public Color buttonDownColor;
    public Color buttonUpColor;
    public pausemenu pause;
    public pausemenu lose;
    public WinMenu winMenu;
    public bool ispause = false;
    public bool iswin=false;
    public bool isLose = false;
    public bool isLosing = false;
    public bool isFristCamera = false;
    public bool isWinning = false;
    public TimeInfo timeInfo;
    public AudioSource gameOverSound;

    public bool showInstitialAdsInLevelStart;
    public bool showInstitialAdsInGameWin;
    public bool showInstitialAdsInGameOver;

    /// <summary>
    /// Seconds to wait after isLose is set before the lose menu appears. It is counted down in
    /// Update and isLosing stops the sequence from repeating.
    /// </summary>
    public float losekeepTime=2;
    /// <summary>
    /// Seconds between iswin becoming true and the win menu appearing.
    /// </summary>
    public float winKeepTime=3;

    /// <summary>
    /// Start replaces these inspector defaults with LevelTimeManager values for Main's current
    /// level.
    /// </summary>
    public float gameTime = 20;
    public float one = 5f;
    public float two = 10f;
    public float three = 15f;
    
    public static GameRunCtrl GetSingle()
    {
        return instance;
    }

    void Awake()
    {
        // Awake runs before any Start in the scene, so Main.gamerunctrl and GetSingle are already
        // set when other scripts start.
        instance = this;
        Main.GetSingle().gamerunctrl = this;
    }

    void Start()
    {
        GoogleAnalyticsV4.instance.LogEvent("Level", Main.GetSingle().nowlevel.ToString(),"--",0);

        gameTime = LevelTimeManager.GetInstance().GetGameTime(Main.GetSingle().nowlevel);

        one = LevelTimeManager.GetInstance().GetGameWinCopperTime(Main.GetSingle().nowlevel);
        two = LevelTimeManager.GetInstance().GetGameWinGilverTime(Main.GetSingle().nowlevel);
        three = LevelTimeManager.GetInstance().GetGameWinGoldTime(Main.GetSingle().nowlevel);

        // An exception from the ad SDK is caught and logged, so the rest of Start still runs.
        try
        {
            Debug.Log("插入广告");
            SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);

        }
        catch
        {
            Debug.Log("插入广告 Error");
        }

        UITween.HideTween("HouseAd");

        // Replaces any inspector-assigned ship with the boat's singleton.
        ship = DW_BoatController.GetSingle();
        // The engine power control is hidden; throttle comes from the forward and backward
        // handlers instead.
        enginePowerControl.gameObject.SetActive(false);
        // Calling each Up handler resets every button colour to buttonUpColor and clears ctrldir
        // and motodir if they held a pressed value.
        OnLeftUp();
        OnRightUp();
        OnForwardUp();
        OnBackwardUp();
    }

    public void ChangeView()
    {
        DW_BoatController.GetSingle().NextShipCamera();
    }

    void Update()
    {
        // The clock stops only when iswin is set. Example: with 0.05 s left and a deltaTime of
        // 0.1, gameTime would reach -0.05, so it is clamped to 0 and isLose is set again every
        // later frame.
        if (!iswin)
        {
            gameTime -= Time.deltaTime;

            if (gameTime <= 0)
            {
                gameTime = 0;
                isLose = true;
                Debug.Log ("Time Over");
            }

            timeInfo.FreshTime(gameTime);
        }

        // isWinning latches, so the menu, the ad and the freeze happen only once. With winKeepTime
        // 3, the menu shows three seconds after iswin turns true.
        if (iswin && !isWinning)
        {
            winKeepTime -= Time.deltaTime;
            if (winKeepTime <= 0)
            {
                ispause = true;
                isWinning = true;

                winMenu.Show();

                try
                {
                    Debug.Log("插入广告");
                    SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
                }
                catch
                {
                    Debug.Log("插入广告 Error");
                }

                // A kinematic rigidbody stops physics from moving the boat any further.
                ship.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        // Same latch pattern as the win branch, using isLosing and losekeepTime.
        if (isLose && !isLosing)
        {
            losekeepTime -= Time.deltaTime;
            if(losekeepTime<=0)
            {
                ispause = true;
                isLosing = true;

                try
                {
                    Debug.Log("插入广告");
                    SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
                }
                catch
                {
                    Debug.Log("插入广告 Error");
                }

                lose.Show();
                // Mute follows Main's sound setting at the moment of losing.
                gameOverSound.mute = !Main.GetSingle().isSoundOn;
                gameOverSound.Play();
                ship.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        // While playing, PC builds read the keyboard; other platforms rely on the on-screen button
        // handlers.
        if (!isLose && !iswin)
        {
            if (ExtensionMethod.PcPlatform)
            {
                CheckShipPcInput ();
            }
            else
            {
                
            }
        }
        else
        {
            // After a win or loss, every frame forces zero steering and throttle and holds the
            // brake, overriding any held button.
            ship.motodir = 0;
            ship.ctrldir = 0;
            ship.onBrakeState = true;
        }
    }

    /// <summary>
    /// Arrow keys and WASD call the same Down/Up handlers as the on-screen buttons, so both drive
    /// the same ship state and button colours.
    /// </summary>
    public void CheckShipPcInput()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            OnLeftDown();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
        {
            OnLeftUp();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            OnRightDown();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
        {
            OnRightUp();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            OnForwardDown();
        }
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
        {
            OnForwardUp();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            OnBackwardDown();
        }
        if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
        {
            OnBackwardUp();
        }
    }

    public void OnLeftDown()
    {
        ship.ctrldir = -1;
        SetButtonImageColor(leftImage, buttonDownColor);
    }

    /// <summary>
    /// ctrldir is cleared only if it still holds this direction. Example: press left (-1), press
    /// right (1), release left, and ctrldir stays 1.
    /// </summary>
    public void OnLeftUp()
    {
        if (ExtensionMethod.FloatEqule(ship.ctrldir, -1))
        {
            ship.ctrldir = 0;
        }

        SetButtonImageColor(leftImage, buttonUpColor);
    }

    public void OnRightDown()
    {
        ship.ctrldir = 1;
        SetButtonImageColor(rightImage, buttonDownColor);
    }

    public void OnRightUp()
    {
        if (ExtensionMethod.FloatEqule(ship.ctrldir, 1))
        {
            ship.ctrldir = 0;
        }

        SetButtonImageColor(rightImage, buttonUpColor);
    }

    public void OnForwardDown()
    {
        ship.motodir = 1;
        SetButtonImageColor(forwardImage, buttonDownColor);
    }

    /// <summary>
    /// Same guard as the steering handlers: releasing forward leaves a reverse that is already in
    /// effect.
    /// </summary>
    public void OnForwardUp()
    {
        if (ExtensionMethod.FloatEqule(ship.motodir, 1))
        {
            ship.motodir = 0;
        }
        SetButtonImageColor(forwardImage, buttonUpColor);
    }

    public void OnBackwardDown()
    {
        ship.motodir = -1;
        SetButtonImageColor(backwardImage, buttonDownColor);
    }

    public void OnBackwardUp()
    {
        if (ExtensionMethod.FloatEqule(ship.motodir, -1))
        {
            ship.motodir = 0;
        }
        SetButtonImageColor(backwardImage, buttonUpColor);
    }

    /// <summary>
    /// Recolours every image in the array; an empty array does nothing.
    /// </summary>
    public void SetButtonImageColor(Image[] targetArray, Color targetColor)
    {
        for (int i = 0; i < targetArray.Length; i++)
        {
            targetArray[i].color = targetColor;
        }
    }

    /// <summary>
    /// The brake is set apart from motodir, and Update forces it on after the round ends.
    /// </summary>
    public void OnBrakeDown()
    {
        ship.onBrakeState = true;
    }

    public void OnBrakeUp()
    {
        ship.onBrakeState = false;
    }

    public void LevelSelect()
    {
        Loading.LoadScene(SceneNameKey.levelselect, LoadingType.Normal, null, 0.5f, true);
    }

    public void GoMain()
    {
        Loading.LoadScene(SceneNameKey.cover, LoadingType.Normal, null, 0.5f, true);
    }

    /// <summary>
    /// The button is disabled first so further clicks on it are ignored while the scene reloads. At
    /// the last level, for example nowlevel 10 of totalLevel 10, it goes to level select instead.
    /// </summary>
    public void NextLevel(Button nextLevelButton)
    {
        nextLevelButton.enabled = false;
        if (Main.GetSingle().nowlevel == Main.GetSingle().totalLevel)
        {
            LevelSelect();
            return;
        }
        Main.GetSingle().nowlevel++;
        ResetLevel();
    }

    /// <summary>
    /// Pausing is refused after a win; a loss does not block it.
    /// </summary>
    public void ShowPause()
    {
        if (iswin)
        {
            return;
        }
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        ispause = true;
        pause.Show();
    }

    public void HidePause()
    {
        ispause = false;
        pause.Hide();
    }

    public void ResetLevel()
    {
        // Reloads through Loading; NextLevel relies on this after raising nowlevel.
        Loading.LoadLevel();
    }

    /// <summary>
    /// Editor context-menu helper: reports a random id as a completed level to RatemeLevelHandler,
    /// then shows a tip from its callback.
    /// </summary>
    [ContextMenu("AddLevelId")]
    public void AddLevelId()
    {
        RatemeLevelHandler.GetInstance().CompleteLevel(UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString(), 
        ()=>
        {
            MessageBox.ShowTip("Show Button", "OK", null);
        });
    }
}
