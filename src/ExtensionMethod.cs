/*
 * Static helpers for tolerant float comparison, desktop platform detection, wrapping angle
 * vectors, formatting seconds as clock text, shortening long slash paths and stepping a float
 * toward a target. Only FloatEquleZero is declared as an extension method. All members are
 * stateless and read no fields, so they can be called in any order.
 */
using UnityEngine;
using System;

// C# 对象扩展方法
public static class ExtensionMethod
{
    /// <summary>
    /// 判断两float浮点数值是否相等, 因为浮点数超一定范围不安全,因而此处进行比较
    /// </summary>
    /// <returns></returns>
    public static bool FloatEqule(float a, float b)
    {
        // The comparison is strict, so a gap of exactly FloatPrecision counts as unequal; for
        // example, 1.0 and 1.00005 are equal, but 1.0 and 1.001 are not.
        if (Mathf.Abs(a-b) < FloatPrecision)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// 判断浮点数值是否等于0
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public static bool FloatEquleZero(this float a)
    {
        return FloatEqule(a, 0);
    }

    /// <summary>
    /// 浮点数精度
    /// </summary>
    public static float FloatPrecision
    {
        get
        {
            return 0.0001f;
        }
    }

    /// <summary>
    /// pc平台执行语句
    /// </summary>
    public static bool PcPlatform
    {
        get
        {
            // Windows and OSX editor, player and web player builds return true, and every other
            // platform returns false.
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsWebPlayer ||
                Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXWebPlayer
                )
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Vector3转换为旋转角
    /// </summary>
    public static Vector3 RepeatVectorBy180(Vector3 targetVector)
    {

        // Each component is wrapped into the range from -180 up to but not including 180. For
        // example, 270 gives Repeat(450,360)=90, then 90-180=-90. An input of 180 gives -180.
        targetVector.x = Mathf.Repeat(targetVector.x + 180, 360) - 180;
        targetVector.y = Mathf.Repeat(targetVector.y + 180, 360) - 180;
        targetVector.z = Mathf.Repeat(targetVector.z + 180, 360) - 180;

        return targetVector;
    }

    /// <summary>
    /// Vector3转换为旋转角
    /// </summary>
    public static Vector3 RepeatVectorBy360(Vector3 targetVector)
    {
        // Each component is wrapped into the range from 0 up to but not including 360, so -90
        // becomes 270 and 360 becomes 0.
        targetVector.x = Mathf.Repeat(targetVector.x, 360);
        targetVector.y = Mathf.Repeat(targetVector.y, 360);
        targetVector.z = Mathf.Repeat(targetVector.z, 360);

        return targetVector;
    }

    /// <summary>
    /// 将秒转换为时间显示
    /// </summary>
    /// <param name="secondValue"></param>
    /// <returns></returns>
    public static string GetTimeTypeString(float secondValue, int numLength = 2, string splitStr = ":", int darkLeng = 0, bool longType = false)
    {
        string tempString = string.Empty;
        // Rounded to the shown decimals first, so a fraction that rounds up carries into the
        // whole seconds instead of showing as ".00".
        if (darkLeng > 0)
        {
            secondValue = (float)Math.Round(secondValue, darkLeng);
        }
        // Example: 3725.678 seconds with darkLeng 2 rounds to 3725.68 and floors to 3725. That
        // gives 1 hour, 2 minutes and 5 seconds.
        int tempInt = Mathf.FloorToInt(secondValue);

        int hourCount = tempInt / 3600;
        int minuCount = (tempInt % 3600) / 60;
        int secondCount = tempInt % 60;


        // A "D" format pads to at least numLength digits with leading zeros and never truncates
        // longer numbers.
        string numPrefix = "D" + numLength.ToString();

        if (longType == true)
        {
            tempString += hourCount.ToString(numPrefix) + splitStr + minuCount.ToString(numPrefix) + splitStr + secondCount.ToString(numPrefix);
        }
        else
        {
            // The short form folds hours into minutes, so the example gives "62:05", and the long
            // form gives "01:02:05".
            tempString += ((hourCount * 60) + minuCount).ToString(numPrefix) + splitStr + secondCount.ToString(numPrefix);
        }

        //补小数部份
        if (darkLeng > 0)
        {
            // The fraction 0.68 formats as "0.68", and Substring(1) drops the leading zero, so the
            // example ends as "62:05.68".
            tempString += (secondValue - tempInt).ToString("F" + darkLeng.ToString()).Substring(1);
        }

        return tempString;
    }

    public static string GetShortProjectPath(string path)
    {
        
        string[] pathItems = path.Split('/');
        string result = path;

        // A path is shortened only when it is over 50 characters and has more than 4 segments. The
        // result keeps the first segment and the two segments before the last one, and drops the
        // last. For example, a long "Assets/a/b/c/d/file.cs" becomes "Assets/.../c/d".
        if (path.Length > 50 && pathItems.Length > 4)
        {
            result = pathItems[0] + "/.../" + pathItems[pathItems.Length - 3] + "/" + pathItems[pathItems.Length - 2];
        }
        return result;
    }
    
    /// <summary>
    /// 移动到与目标
    /// </summary>
    /// <param name="currentValue"></param>
    /// <param name="targetValue"></param>
    /// <param name="maxDelta"></param>
    /// <returns></returns>
    public static float MoveTowards(float currentValue, float targetValue, float maxDelta)
    {
        // If the gap is larger than |maxDelta|, the value moves by maxDelta toward the target.
        // Otherwise it snaps onto the target. For example, 10 toward 3 by 2 gives 8, and 3.5
        // toward 3 by 2 gives 3.
        if (Mathf.Abs(currentValue - targetValue) > Mathf.Abs(maxDelta))
        {
            if (currentValue > targetValue)
            {
                currentValue -= maxDelta;
            }
            else
            {
                currentValue += maxDelta;
            }
        }
        else
        {
            currentValue = targetValue;
        }

        return currentValue;
    }
}
