/// <summary>
/// Game-wide enums and int constants: kinds of callback result from video, share, pay and
/// interstitial flows, tracked game-data fields, sound effect ids, tool animations, and state and
/// panel-tween codes.
/// </summary>
public enum CallBackType
{
    VedioUnlockSkin = 0,
    VedioSkinDiamondNotEnough = 1,
    VedioMainGetDiamond = 2,
    VedioRevive = 3,
    VedioOverPanel = 4,
    ShareUnlockSkin = 5,
    ShareOverPanel = 6,
    PayItem = 7,
    PayFailed = 8,
    VedioReward = 9,
    VedioNoLoaded = 10,
    VedioClosed = 11,
    InserCallBack_Restart = 12,
    InserCallBack_Home = 13,
    InserFailure = 14,
    None = 15,
}

public enum CoinGetType
{
    common = 0,
}

/// <summary>
/// Passed to data-change handlers; SkinPanel refreshes its coin label only for Diamond.
/// </summary>
public enum GameDataType
{
    Diamond = 0,
    Music = 1,
    Sound = 2,
    Shake = 3,
    BestScore = 4,
    GameAllTime = 5,
    GameAllDistance = 6,
    None = 7,
}

public enum SoundEffects
{
    ClickBtn = 0,
    Get_Coin = 1,
    Gold2 = 2,
    Jump = 3,
    Magma = 4,
    Wind_Up = 5,
    Wind_Down = 6,
    GetTool = 7,
    HeartRevive = 8,
    Death = 9,
}

public enum ToolAniType
{
    HeartAni = 0,
    ShakeAni = 1,
}

public enum UpdateScoreType
{
    common = 0,
}

/// <summary>
/// Game states as ints; 1 is the playing state.
/// </summary>
public class GameState
{
    public const int Enter = 1;
}

/// <summary>
/// UIManager.ShowHidePanel tween modes; 1 is the position tween.
/// </summary>
public class InPanelHideWay
{
    /// <summary>
    /// UIManager.ShowHidePanel takes this mode as a plain int, where 2 selects its scale tween and
    /// other values skip tweening.
    /// </summary>
    public const int hideBottom = 1;
}
