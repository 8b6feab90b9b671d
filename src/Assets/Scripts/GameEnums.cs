/// <summary>
/// Enums for the main UI screens and dialogs, ship upgrade stats, recharge currency kinds, on/off
/// setting toggles and video choices; each member takes its default ordinal from zero.
/// </summary>
public enum MainUIStatus
{
    VideoReward,
    pvp_unlock,
    quit,
    ship_info,
    level_choose,
    AloneEnd,
    rank_bonus,
    level,
    MainPage,
    Shop_1,
    Shop_2,
    Settings,
    DailyBonus,
    Upgrade,
    Statement,
    LimitedOffer,
    BuySlot,
    Start,
    Playing,
    Recharge_1,
    Recharge_2,
    Info,
    Rank,
    OthersInfo,
    rank_dialog_1,
    rank_dialog_2,
    Register
}

public enum PogressType
{
    Guns,
    Torpedo,
    HP,
    Accuracy,
    Reload,
    FireRange,
    Speed,
    Steering
}

public enum RechargeType
{
    BUCK,
    money_2
}

public enum ToggleType
{
    Music,
    Notification
}

public enum VideoType
{
    qian,
    you
}
