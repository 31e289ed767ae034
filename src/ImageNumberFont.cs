/*
 * Maps single characters to sprites, keyed by the first character of each sprite's name. Start
 * builds the lookup when refreshSpriteArray is set. Character lookups return null for unmapped
 * characters, and string lookups return one entry per character.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 图片字型
/// </summary>
public class ImageNumberFont : MonoBehaviour
{
    //字符串源
    public List<Sprite> sourceSpriteArray;
    //源文字查找表,使用源文字描述来查找,文字描述第0位作为索引,源文字描述必须附合"a String"格式
    private Dictionary<char, Sprite> sourceSpriteDictionary = new Dictionary<char, Sprite>();
    //手动指定更新资源指定
    public bool refreshSpriteArray = true;

    /// <summary>
    /// If refreshSpriteArray is false, the dictionary stays empty until UpdateSourceSpriteArray is
    /// run from the context menu, so every lookup returns null.
    /// </summary>
    void Start()
    {
        //更新资源
        if (refreshSpriteArray == true)
        {
            UpdateSourceSpriteArray();
        }
    }

    /// <summary>
    /// 更新sourceSpriteArray
    /// </summary>
    [ContextMenu("UpdateSourceSpriteArray")]
    void UpdateSourceSpriteArray()
    {
        sourceSpriteDictionary.Clear();

        for(int i = 0;i < sourceSpriteArray.Count;i++)
        {
            //避免名称重填被添加到字典中
            if (sourceSpriteDictionary.ContainsKey(sourceSpriteArray[i].name[0]) == false)
            {
                sourceSpriteDictionary.Add(sourceSpriteArray[i].name[0], sourceSpriteArray[i]);
            }
        }
    }

    /// <summary>
    /// 按名称排序sourceSpriteArray
    /// </summary>
    [ContextMenu("SortNumberSprite")]
    public void SortNumberSprite()
    {
        sourceSpriteArray.Sort((Sprite a, Sprite b) =>
        {
            // String.Compare on the full names is culture-sensitive. Sorting does not rebuild the
            // dictionary, so rerun UpdateSourceSpriteArray for the new order to affect which
            // duplicate wins.
            return String.Compare(a.name, b.name);
        });
    }

    /// <summary>
    /// 获取字形
    /// </summary>
    /// <param name="targetChar"></param>
    /// <returns></returns>
    public Sprite GetSourceSprite(char targetChar)
    {
        if (sourceSpriteDictionary.ContainsKey(targetChar) == true)
        {
            return sourceSpriteDictionary[targetChar];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 获取一个字符串形状
    /// </summary>
    /// <param name="targetStr"></param>
    /// <returns></returns>
    public Sprite[] GetSourceSprite(string targetStr)
    {
        List<Sprite> resultSprites = new List<Sprite>();
        for (int i = 0; i < targetStr.Length; i++)
        {
            // Unmapped characters still add a null, so the array length equals the string length;
            // for example, "1x2" gives [sprite 1, null, sprite 2].
            resultSprites.Add(GetSourceSprite(targetStr[i]));
        }

        return resultSprites.ToArray();
    }
}
