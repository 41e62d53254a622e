/// <summary>
/// The event names sent through EvtDispatcher.
/// </summary>
public static class Events
{
    /// <summary>
    /// Each value spells its own constant's name. EvtDispatcher matches names exactly, case
    /// included, and Trigger drops an event with no listeners without error, so a misspelled raw
    /// string fails silently.
    /// </summary>
    public const string OnAddEnemyGroup = "OnAddEnemyGroup";
    public const string OnAddSkillSec = "OnAddSkillSec";
    public const string OnBombDead = "OnBombDead";
    public const string OnBossBeHit = "OnBossBeHit";
    public const string OnBulletAtkLvChange = "OnBulletAtkLvChange";
    public const string OnBulletPerSecLvChange = "OnBulletPerSecLvChange";
    /// <summary>
    /// The constants are kept in alphabetical order, so a new event belongs in its place by name.
    /// </summary>
    public const string OnChapterEnd = "OnChapterEnd";
    /// <summary>
    /// Because these are compile-time constants, the string is copied into each caller. Renaming a
    /// value therefore needs every sender and listener rebuilt, or the two sides stop matching.
    /// </summary>
    public const string OnCoinChange = "OnCoinChange";
    public const string OnCreateBlast = "OnCreateBlast";
    public const string OnCreateBullet = "OnCreateBullet";
    public const string OnCreateChest = "OnCreateChest";
    public const string OnCreateEnemy = "OnCreateEnemy";
    public const string OnCreateRetinueBullet = "OnCreateRetinueBullet";
    public const string OnCurrentChapterIdChange = "OnCurrentChapterIdChange";
    public const string OnCurrentPlaneChange = "OnCurrentPlaneChange";
    public const string OnEnemyDead = "OnEnemyDead";
    public const string OnFreeUpgradeTimeChange = "OnFreeUpgradeTimeChange";
    public const string OnGetChest = "OnGetChest";
    public const string OnGetCoin = "OnGetCoin";
    public const string OnHighestScoreChange = "OnHighestScoreChange";
    public const string OnNoADChange = "OnNoADChange";
    public const string OnPlaneColorChange = "OnPlaneColorChange";
    public const string OnPlaneDead = "OnPlaneDead";
    public const string OnPlaneNearDead = "OnPlaneNearDead";
    public const string OnRemoveEnemyGroup = "OnRemoveEnemyGroup";
    public const string OnRewardLvChange = "OnRewardLvChange";
    public const string OnRewardStopBallDead = "OnRewardStopBallDead";
    public const string OnRewardVideoWatchedNumChange = "OnRewardVideoWatchedNumChange";
    public const string OnSkillLevelUp = "OnSkillLevelUp";
    public const string OnStopMoveDirection = "OnStopMoveDirection";
    public const string OnTouch = "OnTouch";
    public const string OnTouchEnd = "OnTouchEnd";
    public const string OnTouchStart = "OnTouchStart";
    public const string OnUnLockedItemsChange = "OnUnLockedItemsChange";
    public const string OnUnLockedPlanesChange = "OnUnLockedPlanesChange";
    public const string OnVIPChange = "OnVIPChange";
}
