/*
 * Holds shared string constants used as storage keys and event names, plus a Transform extension
 * that searches the whole hierarchy below a transform for a child with a given name.
 */
using UnityEngine;
public static class StringManager
{
    /// 游戏数据
    public const string GameMainData = "GameMainData";
    /// 穿衣有没有解锁的信息
    public const string ClothLockedInfoID = "Cloth_LockInfoID";
    /// 绳子有没有解锁
    public const string RopeLockedInfoID = "Rope_LockInfoID";
    /// 绳子和衣服的选择信息
    public const string SkinSelectedID = "Skin_SelectedID";
    /// 音乐
    public const string Music = "Music";
    /// 排行榜第一的分数
    public const string RankOrderScore = "RankOrderScore";
    //日期
    public const string DateStore = "DateStore";
    /// <summary>
    /// The stored strings differ from the constant names (FirstPlayGame holds "FirstGame"), so
    /// anything matched elsewhere must use these values.
    /// </summary>
    public const string FirstPlayGame = "FirstGame";
    public const string IsCanPlayADS = "IsCanPlayADS";
    public const string IsEnterRank = "IsEnterRank";


    /// 点击某一个位置，结束
    public const string A_Arrive_Pos = "A_结束位置";
    ///某个道具，点击开始游戏
    public const string A_StartGame = "A_触发游戏";
    ///礼包
    public const string B_Vedio_OpenGift ="B_视频_礼包打开";
    public const string B_Vedio_ClickGift = "B_视频_礼包中点击";
    public const string B_Vedio_GiftSuccess = "B_视频_礼包播放成功";
    ///皮肤金币不足
    public const string C_Vedio_Skin = "C_视频_皮肤金币不足";
    public const string C_Vedio_SkinSuccess = "C_视频_皮肤金币_不足播放成功";
    ///头顶红心复活
    public const string D_Vedio_Revive = "D_视频_复活";
    public const string D_Vedio_ReviveSuccess = "D_视频_复活_播放成功";

    ///分享
    public const string E_Share = "E_分享";

    /// 商店购买按钮
    public const string F_Buy = "F_点击购买";
    /// 恢复购买
    public const string G_Buy = "G_点击恢复购买";

    /// 插屏播放点金币 和音乐点击
    public const string H_PlayInserAds = "H_播放插屏";
    /// 插屏关闭按钮
    public const string H_PlayInserClose = "H_插屏关闭";

    /// <summary>
    /// Searches depth-first: a child's whole subtree is searched before its next sibling, the
    /// transform itself is never compared, and the first match found is returned. With children B
    /// (holding C) and D, a search for "C" finds it inside B before D is visited.
    /// </summary>
    public static Transform FindChildByName(this Transform trans ,string name)
    {
        Transform tem = null;
        foreach (Transform t in trans)
        {
            if (t.name == name)
            {
                return t;
            }
            tem = FindChildByName(t, name);
            if (tem != null)
            {
                return tem;
            }
        }
        // Any match has already been returned inside the loop, so tem is null by this point.
        if (tem == null)
        {
            return null;
        }
        else
        {
            return tem;
        }
    }

    /// Transform的tag记录符
    public static string Tag_BaseTransName = "sign";/// 用来检测向左还是向右，记录父物体的名称
    public static string Tag_PathSignName = "PathSign";///   //用来移动用的，记录路

}
