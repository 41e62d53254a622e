/// <summary>
/// PlaneData.PlaneType values.
/// </summary>
public enum ePlaneType
{
    /// <summary>
    /// Each value is set explicitly, so reordering the members keeps the stored numbers.
    /// </summary>
    Normal = 0,
    Thunder = 1,
    Wheel = 2,
    Bomb = 3,
    BlackHole = 4,
    Blade = 5,
    Retinue = 6,
    EnergyBall = 7,
    White = 8,
    Invincible = 9
}
