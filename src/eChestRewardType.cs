/// <summary>
/// Chest reward kinds, numbered from Coin at 0 to NoAdWithoutTime at 3.
/// </summary>
public enum eChestRewardType
{
    Coin,
    LevelUp,
    NoAdWithTime,
    NoAdWithoutTime
}
