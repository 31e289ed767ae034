/*
 * Drives one level button on the level-select grid. It takes its level number from its GameObject
 * name, draws that number from digit sprites, and reads the stored star grade from PlayerPrefs to
 * light the stars and decide whether the button is locked. Start runs SetLevelNumber and then
 * SetGrade, and in a debug build unlocks the button afterwards, overriding any lock SetGrade
 * applied. Other scripts read level and lockFlag when the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class LevelItem : MonoBehaviour {
    public Button button;
    public int level = -1;
    public int grade = -1;
    public bool lockFlag = false;
    public string levelNumFormatHead;
    public List<Sprite> numberSpritArray;
    public Image[] levelNumImage;
    public Image lockLevel;
    public Sprite lightStartSprite;
    public Sprite darkStarSprite;
    public RectTransform starsParent;
    public Image star1;
    public Image star2;
    public Image star3;
    private Vector3 starOffset;
    void Start() {
        // The name minus levelNumFormatHead is treated as a zero-based index, so with head "Level"
        // an object named "Level4" becomes level 5.
        level = int.Parse(gameObject.name.Replace(levelNumFormatHead, string.Empty)) + 1;
        SetLevelNumber(level, numberSpritArray);
        SetGrade(level);
        if (LevelTimeManager.GetInstance().debugVersion) {
            SetUnlock();
        }
        starOffset = (star3.rectTransform.localPosition - star1.rectTransform.localPosition) / 2;
    }
    public void SetLevelNumber(int levelnum, List<Sprite> spriteArray) {
        int temp = levelnum;
        // Writes digits right to left in base spriteArray.Count, so the list must be ordered with
        // zero first. With 10 sprites and 3 images, 12 gives sprites 0, 1, 2.
        for (int i = levelNumImage.Length - 1; i >= 0; i--) {
            levelNumImage[i].sprite = spriteArray[temp % spriteArray.Count];
            temp = temp / spriteArray.Count;
            levelNumImage[i].rectTransform.localScale = Vector3.one;
            levelNumImage[i].SetNativeSize();
        }
        // Hides leading zero digits by disabling each image's parent, and stops at the first
        // non-zero digit. Showing 12 in three images hides only the first.
        for (int i = 0; i < levelNumImage.Length; i++) {
            if (levelNumImage[i].sprite == spriteArray[0]) {
                levelNumImage[i].rectTransform.parent.gameObject.SetActive(false);
            }
            else {
                break;
            }
        }
    }
    /// <summary>
    /// Locking and unlocking scale elements to zero or one rather than deactivating them.
    /// </summary>
    public void SetLock() {
        for (int i = 0; i < levelNumImage.Length; i++) {
            levelNumImage[i].rectTransform.localScale = Vector3.zero;
        }
        lockLevel.rectTransform.localScale = Vector3.one;
        starsParent.localScale = Vector3.zero;
        lockFlag = true;
    }
    public void SetUnlock() {
        lockFlag = false;
        for (int i = 0; i < levelNumImage.Length; i++) {
            levelNumImage[i].rectTransform.localScale = Vector3.one;
        }
        lockLevel.rectTransform.localScale = Vector3.zero;
        starsParent.localScale = Vector3.one;
    }
    public void SetGrade(int targetLevel) {
        if (LevelTimeManager.GetInstance().debugVersion) {
            // Reads the grade stored under "Level" plus the level field, not targetLevel. A
            // missing key gives 0 in debug builds, which shows the level as played with no stars,
            // and -1 otherwise, meaning never played.
            grade = PlayerPrefs.GetInt("Level" + level.ToString(), 0);
        }
        else {
            grade = PlayerPrefs.GetInt("Level" + level.ToString(), -1);
        }
        // Resets to the unlocked look first, so only the -1 case below can leave the button
        // locked.
        SetUnlock();
        switch (grade) {
            case -1:
                star1.sprite = darkStarSprite;
                star2.sprite = darkStarSprite;
                star3.sprite = darkStarSprite;
                // An unplayed level stays open only if it is level 1 or the previous level stored
                // a grade above zero. A previous grade of 0 still locks it.
                if (targetLevel == 1 || PlayerPrefs.GetInt("Level" + (targetLevel - 1).ToString(), -1) > 0) {
                }
                else {
                    SetLock();
                }
                break;
            case 0:
                star1.sprite = darkStarSprite;
                star2.sprite = darkStarSprite;
                star3.sprite = darkStarSprite;
                break;
            case 1:
                star1.sprite = lightStartSprite;
                star2.sprite = darkStarSprite;
                star3.sprite = darkStarSprite;
                break;
            case 2:
                star1.sprite = lightStartSprite;
                star2.sprite = lightStartSprite;
                star3.sprite = darkStarSprite;
                break;
            case 3:
                star1.sprite = lightStartSprite;
                star2.sprite = lightStartSprite;
                star3.sprite = lightStartSprite;
                break;
        }
        // A star left with no sprite has its parent hidden.
        if (star1.sprite == null) {
            star1.rectTransform.parent.gameObject.SetActive(false);
        }
        if (star2.sprite == null) {
            star2.rectTransform.parent.gameObject.SetActive(false);
        }
        if (star3.sprite == null) {
            star3.rectTransform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs from the component's context menu in the editor. Sorting by name makes list position
    /// match the digit SetLevelNumber expects, as long as the sprite names sort in digit order.
    /// </summary>
    [ContextMenu("SortNumberSprite")]
    public void SortNumberSprite() {
        numberSpritArray.Sort((Sprite a, Sprite b) => { return string.Compare(a.name, b.name); });
    }
}
