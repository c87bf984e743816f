/*
 * Shared enums for the game: road and turn directions, gun sizes, tutorial steps, car part types
 * and obstacle kinds, plus the tween play direction, enable/disable conditions and UI triggers in
 * the AnimationOrTween namespace.
 */
using UnityEngine;
public enum RoadDirection
{
    Forward,
    Left,
    Right,
    LeftAndRight,
    None,
}
public enum GunTypes
{
    Small,
    Mid,
    Big,
}
public enum NewerGuides
{
    Guide_Boost,
    Guide_Nitrogen,
    Guide_HP,
    Guide_TurnLeft,
    Guide_TurnRight,
    Guide_Wave,
}
public enum PropType
{
    /// <summary>
    /// ShopManager.LoadProp casts part index 0–4 to this enum, so member order must match the
    /// PropKey and GamePropConfig indices.
    /// </summary>
    油箱,
    车轮,
    推进器,
    引擎,
    枪
}
public enum PlayerTurnState
{
    /// <summary>
    /// Both turn enums start at 1, not 0.
    /// </summary>
    None = 1,
    Left = 2,
    Right = 3,
}
public enum BarrierTypes
{
    Init = 0,
    Box = 1,
    /// <summary>
    /// Unnumbered members continue from Box, so Bus is 2 and Oil is 5.
    /// </summary>
    Bus,
    Car,
    Crater,
    Oil,
}
public enum AllowTurnDirection
{
    None = 1,
    Left = 2,
    Right = 3,
    Both = 4,
}
 namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
