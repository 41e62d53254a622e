/// <summary>
/// Stores the result of d.Clone() rather than d itself, and every getter and setter reads or writes
/// that stored object. The plane type is kept as an int and cast to and from ePlaneType.
/// </summary>
public class PlaneModel
{
    private PlaneData data;

    public PlaneModel(PlaneData d)
    {
        // Keeping the clone means the setters below never act on the PlaneData instance the caller
        // passed in.
        this.data = d.Clone();
    }
    public int GetId()
    {
        return data.Id;
    }

    public void SetId(int id)
    {
        data.Id = id;
    }

    public int GetCost()
    {
        return data.Cost;
    }

    public void SetCost(int cost)
    {
        data.Cost = cost;
    }

    public float GetAtkRange()
    {
        return data.AtkRange;
    }

    public void SetAtkRange(float v)
    {
        data.AtkRange = v;
    }

    public ePlaneType GetPlaneType()
    {
        return (ePlaneType)data.PlaneType;
    }

    public void SetPlaneType(ePlaneType planetype)
    {
        data.PlaneType = (int)planetype;
    }

    public string GetPrefabName()
    {
        return data.PrefabName;
    }

    public void SetPrefabName(string prefabname)
    {
        data.PrefabName = prefabname;
    }

    public float GetSpeed()
    {
        return data.Speed;
    }

    public void SetSpeed(float speed)
    {
        data.Speed = speed;
    }

}
