/// <summary>
/// Saved vibration, sound and music switches; InitDefault turns all three on.
/// </summary>
public class SettingInfo : BaseSaveInfo
{
    public bool vibrate;
    public bool sound;
    public bool bgm;

    public override void InitDefault()
    {
        vibrate = true;
        sound = true;
        bgm = true;
    }
}
