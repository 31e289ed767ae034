/*
 * Editor search tools driven from the context menu. SearchImage gathers scene UI Images that use
 * the target sprite, a sprite with the target name, or no sprite. SearchSprite gathers every
 * tk2dSprite without filtering. Results land in public lists shown in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 图片查找,用于更换图片精灵
/// </summary>
public class ImageSpriteSearch : MonoBehaviour
{
    //若校验为空,校验名称
    public string searchName;
    //起始结果,先到先得
    public Sprite searchTargetSprite;
    //图片查找列表
    public List<Image> resultImages = new List<Image>();
    public List<tk2dSprite> result2dSprite = new List<tk2dSprite>();

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 搜索
    /// </summary>
    [ContextMenu("SearchImage")]
    public void SearchImage()
    {
        // An assigned sprite overrides searchName. The name test then also catches different
        // sprites that share that name.
        if (searchTargetSprite != null)
        {
            searchName = searchTargetSprite.name;
        }

        resultImages.Clear();
        List<Image> allImages = GetImageList();

        for (int i = 0; i < allImages.Count; i++)
        {
            //如果精灵相同,或者为空,或者有名称时名称相同时记录
            if (allImages[i].sprite == searchTargetSprite || allImages[i].sprite == null || allImages[i].sprite.name == searchName)
            {
                resultImages.Add(allImages[i]);
            }
        }
    }

    /// <summary>
    /// 获取所有图片
    /// </summary>
    /// <returns></returns>
    public List<Image> GetImageList()
    {
        List<Image> resultList = new List<Image>();
        // FindObjectsOfType returns only active objects, so images on inactive GameObjects are not
        // searched.
        resultList.AddRange(UnityEngine.Object.FindObjectsOfType<Image>());

        return resultList;
    }

    /// <summary>
    /// 搜索
    /// </summary>
    [ContextMenu("SearchSprite")]
    public void SearchSprite()
    {
        result2dSprite.Clear();
        List<tk2dSprite> last2dSprite = Get2dSpriteList();

        Debug.Log("Count : " + last2dSprite.Count);
        // Every found sprite is copied as is; there is no matching step, unlike SearchImage.
        for (int i = 0; i < last2dSprite.Count; i++)
        {
            result2dSprite.Add(last2dSprite[i]);
        }
    }

    /// <summary>
    /// 获取所有图片
    /// </summary>
    /// <returns></returns>
    public List<tk2dSprite> Get2dSpriteList()
    {
        List<tk2dSprite> resultList = new List<tk2dSprite>();
        resultList.AddRange(UnityEngine.Object.FindObjectsOfType<tk2dSprite>());

        return resultList;
    }

    /// <summary>
    /// 设置DxD状态
    /// </summary>
    [ContextMenu("SetDontDestroyOnLoad")]
    public void SetDontDestroyOnLoad()
    {
        // Keeps this object alive across scene loads; this only takes effect in play mode.
        Object.DontDestroyOnLoad(this.gameObject);
    }
}
