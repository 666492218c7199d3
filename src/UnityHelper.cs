/*
 * Turns a slash-separated string of integers into a list; "3/5/8" gives [3, 5, 8].
 */
using UnityEngine;
using System.Collections.Generic;
public static class UnityHelper
{
    /// <summary>
    /// 返回list
    /// </summary>
    public static List<int> MakeList(string listStr)
    {
        List<int> arrList = new List<int>();
        // When listStr equals string.Empty, an empty list is returned without splitting.
        if (listStr == string.Empty)
        {
            return arrList;
        }
        string[] strList = listStr.Split('/');
        for (int i = 0; i < strList.Length; i++)
        {
            // int.Parse throws on any piece that is not an integer, including an empty piece left
            // by a trailing slash.
            arrList.Add(int.Parse(strList[i]));
        }
        return arrList;
    }

}
