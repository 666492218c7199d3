/*
 * Holds UI text as parallel Chinese and English arrays, where the same index holds the same phrase
 * in both. It also records in isEnglish which language the last call chose.
 */
using UnityEngine;

public class LanguageData
{
    public static bool isEnglish;
    public static string[] ChineseDataArray = new string[]
    {
        "皮肤","角色","已装备","钻石不足","排名","姓名","分数","复活","双倍","点击开始","获得新皮肤!","您已购买过该商品","视频未加载完成","已拥有"
    };

    public static string[] EnglishDataArray = new string[]
    {
        "Skin","Role","Equipped","Lack of GEM","Rank","Name","Score","Revive","Double","Tap to Play","Get New Skin","You've already purchased this","Video loading is incomplete","Owned"
    };

    public static string[] GetTextData(string type)
    {
        switch (type){
            case "zh":
                isEnglish = false;
                return ChineseDataArray;
            case "en":
                isEnglish = true;
                return EnglishDataArray;
        }
        // Any other code, including null, falls back to English and sets isEnglish to true.
        isEnglish = true;
        return EnglishDataArray;
    }



}
