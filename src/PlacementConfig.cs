/// <summary>
/// Plain data holder for one placement entry, mainly its id and remaining play budget, read and
/// updated by AdBase.
/// </summary>
public class PlacementConfig
{
    public PlacementConfig()
    {
    }

    public string Name
    {
        get;
        set;
    }

    public string PlacementId
    {
        get;
        set;
    }

    public int Count
    {
        get;
        set;
    }

    public int PlayCount
    {
        get;
        set;
    }

    public int Order
    {
        get;
        set;
    }
}
