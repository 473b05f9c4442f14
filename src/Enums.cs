/// <summary>
/// Declares two plain enums, BannerType and GameAccount, numbered from zero.
/// </summary>
public enum BannerType
{
    BANNER,
    MEDIUM_RECTANGLE,
    IAB_BANNER,
    LEADERBOARD,
    SMART_BANNER
}

public enum GameAccount
{
    SYNELIO,
    NORBEVIO,
    SYNELIO3D,
    CYTAREN
}
