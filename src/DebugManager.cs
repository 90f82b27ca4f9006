using UnityEngine;

/// <summary>
/// The debug switches, read from the asset "Config/DebugConfig" on first use.
/// </summary>
public class DebugManager : Jalsarix.Singleton<DebugManager>
{
    private DebugModel debugModel;

    private DebugModel Model
    {
        get
        {
            if (debugModel == null)
            {
                debugModel = Resources.Load<DebugModel>("Config/DebugConfig");
            }
            return debugModel;
        }
    }

    public bool TestAdsDebug
    {
        get
        {
            return Model.TestAdsDebug;
        }
    }
}
