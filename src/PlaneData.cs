public class PlaneData
{
    public int Id { get; set; }
    public string Icon { get; set; }
    public int AtkLv { get; set; }
    public int SpdLv { get; set; }
    public string Name { get; set; }
    public int Cost { get; set; }
    public float AtkRange { get; set; }
    /// <summary>
    /// An ePlaneType value.
    /// </summary>
    public int PlaneType { get; set; }
    public string PrefabName { get; set; }
    public float Speed { get; set; }

    /// <summary>
    /// MemberwiseClone copies each property value. Strings are immutable, so changing the clone
    /// never changes the original.
    /// </summary>
    public PlaneData Clone()
    {
        return (PlaneData)MemberwiseClone();
    }
}
