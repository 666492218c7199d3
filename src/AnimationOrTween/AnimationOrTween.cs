/*
 * Enums for tween playback direction, whether to disable a target after playing, how to treat a
 * disabled target, and which input event starts playback.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are -1 and 1, and DisableCondition uses the same signs for its
        /// reverse and forward cases.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    [DoNotObfuscateNGUI]
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    [DoNotObfuscateNGUI]
    public enum Trigger
    {
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
    }
}
