/// <summary>
/// What dealt a hit.
/// </summary>
public enum eHitComType
{
    Bullet,
    Plane,
    Wheel,
    Blade,
    BlackHole,
    Explode,
    EnergyBall,
    Flash,
    Laser,
    LightWave
}
