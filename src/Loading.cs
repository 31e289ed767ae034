/*
 * Loads scenes, with an optional overlay. LoadScene either switches scene at once or spawns the
 * Loading prefab, keeps it across scene loads and lets Update run it as a chain of countdowns:
 * loadingDelay, then loadingDelayAfterShowAds when an ad was requested, then loadingDelayAfter.
 * After that it tracks progress, taken from the async operation or, for synchronous loads, from a
 * timer over normalLoadingTime. At completion the callback runs once and the overlay destroys
 * itself after loadingDestroyInterval. LoadLevel uses this to load the shared Scene and then add
 * the current level's scene on top.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class SceneNameKey {
    public const string cover = "gamecover";
    public const string levelselect = "levelselect";
    public const string howtoplay = "howtoplay";
    public const string Scene = "Scene";
    public const string LevelHead = "Level";
}
public class Loading : MonoBehaviour {
    public static Loading currentLoading;
    public RectTransform loadingRoot;
    public RectTransform[] maskers;
    /// <summary>
    /// Each entry is the x range, from x to y, that the masker at the same index slides through, so
    /// both arrays must be the same length.
    /// </summary>
    public Vector2[] maskerLocalPositionLimit;
    public float rotationStepUnit = 45f;
    public float fillSlotXLocalPositionMoveSpeed = 1f;
    public RectTransform[] fillSlot;
    public Vector2 fillSlotXLocalPositionRepeat;
    public float normalLoadingTime = 1f;
    public Text percentText;
    public LoadingType loadingType = LoadingType.Async;
    public float loadingDestroyInterval = 0.1f;
    public float loadingDelay = 0.5f;
    public bool showInistialAdIntheEndofDelay = true;

    public float loadingProcessPercent = 0f;
    public string loadingTargetScene = string.Empty;
    public AsyncOperation loadingAsyncOperation;
    public bool loadingComplete = false;
    public System.Action completeCallBack;
    public float loadingDelayAfter = 0.25f;
    public float loadingDelayAfterShowAds = 0.75f;
    /// <summary>
    /// Loads Scene asynchronously with a half-second delay and the ad pause. When it completes, the
    /// callback adds the level scene, for example "Level3" when nowlevel is 3.
    /// </summary>
    public static void LoadLevel() {
        LoadScene(SceneNameKey.Scene, LoadingType.Async, LoadLevelAdditive, 0.5f,true);
    }
    static void LoadLevelAdditive() {
        Application.LoadLevelAdditive(SceneNameKey.LevelHead + Main.GetSingle().nowlevel.ToString());
    }
    /// <summary>
    /// 载入游戏界面
    /// </summary>
    public static void LoadScene(string loadingTargetSceneValue, LoadingType loadingTypeValue, System.Action callback = null, float showLoadingDelay = 0, bool showInterstialAd = false) {
        TimeManager.scale = 1f;
        // Only a Normal load without an ad skips the overlay; every other combination goes through
        // the prefab.
        if (loadingTypeValue == LoadingType.Normal && showInterstialAd == false) {
            Application.LoadLevel(loadingTargetSceneValue);
        }
        else {
            currentLoading = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefab/Loading"))).GetComponent<Loading>();
            currentLoading.completeCallBack = callback;
            currentLoading.showInistialAdIntheEndofDelay = showInterstialAd;
            currentLoading.loadingDelay = showLoadingDelay;
            currentLoading.loadingTargetScene = loadingTargetSceneValue;
            currentLoading.loadingType = loadingTypeValue;
            currentLoading.loadingProcessPercent = 0f;
            currentLoading.loadingComplete = false;
            // Keeps the overlay alive through the scene change it triggers.
            DontDestroyOnLoad(currentLoading.gameObject);
            // With a positive delay, the load starts later from Update instead.
            if (currentLoading.loadingDelay <= 0) {
                currentLoading.Load(loadingTargetSceneValue, loadingTypeValue);
            }
        }
    }
    public void Load(string loadingTargetSceneValue, LoadingType loadingTypeValue = LoadingType.Async) {
        // While a delay is still counting down, Update will call LoadTargetScene itself, so
        // nothing happens here.
        if (loadingDelay > 0) {
            return;
        }
        else {
            LoadTargetScene();
        }
    }
    private void LoadTargetScene() {
        Debug.Log("LoadTargetScene" + Time.unscaledTime);
        // When an ad was requested, nothing loads here; Update waits out loadingDelayAfterShowAds
        // and then loads. Otherwise that wait is cleared and the load starts at once.
        if (showInistialAdIntheEndofDelay == true) {
        }
        else {
            loadingDelayAfterShowAds = 0;
            LoadTargetSceneAfterShowAd();
        }
    }
    private void LoadTargetSceneAfterShowAd() {
        Debug.Log("LoadTargetSceneAfterShowAd" + Time.unscaledTime);
        if (loadingType == LoadingType.Normal) {
            Application.LoadLevel(loadingTargetScene);
        } else if (loadingType == LoadingType.Async) {
            loadingAsyncOperation = Application.LoadLevelAsync(loadingTargetScene);
        } else if (loadingType == LoadingType.Additive) {
            Application.LoadLevelAdditive(loadingTargetScene);
        } else if (loadingType == LoadingType.AdditiveAsync) {
            loadingAsyncOperation = Application.LoadLevelAdditiveAsync(loadingTargetScene);
        }
    }
    void Start() {
    }

    void Update() {
        if (loadingComplete == true) {
            loadingDestroyInterval -= Time.unscaledDeltaTime;
            if (loadingDestroyInterval < 0) {
                Destroy(gameObject);
            }
        }
        else {
            // The countdowns run one at a time in this order and use scaled time, while the final
            // destroy countdown uses unscaled time.
            if (loadingDelay > 0 || loadingDelayAfter > 0 || loadingDelayAfterShowAds > 0) {
                if (loadingDelay > 0) {
                    loadingDelay -= Time.deltaTime;
                    if (loadingDelay <= 0) {
                        LoadTargetScene();
                    }
                }
                else if (loadingDelayAfterShowAds > 0) {
                    loadingDelayAfterShowAds -= Time.deltaTime;
                    if (loadingDelayAfterShowAds <= 0) {
                        LoadTargetSceneAfterShowAd();
                    }
                }
                else if (loadingDelayAfter > 0) {
                    loadingDelayAfter -= Time.deltaTime;
                }
            }
            else {
                // An async type whose operation has not started yet falls through to the timer
                // branch.
                if ((loadingType == LoadingType.Async || loadingType == LoadingType.AdditiveAsync) && loadingAsyncOperation != null) {
                    loadingProcessPercent = loadingAsyncOperation.progress;
                    if (loadingAsyncOperation.isDone == true) {
                        LoadingOperationComplete();
                    }
                }
                else {
                    // Simulates progress: with normalLoadingTime 1 it rises by deltaTime each
                    // frame and completes after about one second.
                    loadingProcessPercent += (1f / normalLoadingTime) * Time.deltaTime;
                    if (loadingProcessPercent >= 1) {
                        LoadingOperationComplete();
                    }
                }
            }
            FreshPosition(loadingProcessPercent);
            FreshSlot();
        }
    }
    void LoadingOperationComplete() {
        loadingProcessPercent = 1f;
        // Ensures the callback runs at most once.
        if (loadingComplete == true) { return; }
        loadingComplete = true;
        if (completeCallBack != null) {
            completeCallBack.Invoke();
        }
    }
    Vector3 tempLocalPosition;
    /// <summary>
    /// Splits progress across the maskers in order, filling each range before starting the next.
    /// With ranges (0,100) and (0,50) at 0.8, the total is 150 and the move is 120, so the first
    /// masker sits at 100 and the second at its x plus 20. Maskers after the partly filled one are
    /// left where they are.
    /// </summary>
    void FreshPosition(float percentValue) {
        float fullLength = 0f;
        float moveLength = 0f;
        for (int i = 0; i < maskerLocalPositionLimit.Length; i++) {
            fullLength += maskerLocalPositionLimit[i].y - maskerLocalPositionLimit[i].x;
        }
        moveLength = fullLength * percentValue;
        for (int i = 0; i < maskerLocalPositionLimit.Length; i++) {
            if (moveLength > maskerLocalPositionLimit[i].y - maskerLocalPositionLimit[i].x) {
                tempLocalPosition = maskers[i].localPosition;
                tempLocalPosition.x = maskerLocalPositionLimit[i].y;
                maskers[i].localPosition = tempLocalPosition;
                moveLength -= (maskerLocalPositionLimit[i].y - maskerLocalPositionLimit[i].x);
            }
            else {
                tempLocalPosition = maskers[i].localPosition;
                tempLocalPosition.x = maskerLocalPositionLimit[i].x + moveLength;
                maskers[i].localPosition = tempLocalPosition;
                break;
            }
        }
        if (percentText != null) {
            // Shows the floor of the percentage, so 0.999 reads 99%.
            percentText.text = Mathf.FloorToInt(percentValue * 100f).ToString() + "%";
        }
    }
    Vector3 tempFillSlotLocalRotation;
    Vector3 targetFillSlotLocalRotation;
    /// <summary>
    /// Turns the slot images about z at fillSlotXLocalPositionMoveSpeed degrees per unscaled
    /// second, wrapped to 0–360. The shown angle is the previous frame's angle snapped down to
    /// whole rotationStepUnit steps, so with 45-degree steps an angle of 100 shows as 90.
    /// </summary>
    void FreshSlot() {
        targetFillSlotLocalRotation = tempFillSlotLocalRotation;
        tempFillSlotLocalRotation.z += fillSlotXLocalPositionMoveSpeed * Time.unscaledDeltaTime;
        tempFillSlotLocalRotation.z = Mathf.Repeat(tempFillSlotLocalRotation.z, 360f);

        targetFillSlotLocalRotation.z = ((int)(targetFillSlotLocalRotation.z / rotationStepUnit)) * rotationStepUnit;
        for (int i = 0; i < fillSlot.Length; i++) {
            if (fillSlot[i] != null) {
                fillSlot[i].localRotation = Quaternion.Euler(targetFillSlotLocalRotation);
            }
        }
    }
}
