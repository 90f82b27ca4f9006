using UnityEngine;

/// <summary>
/// Adds "Config/DebugConfig" to the asset creation menu. Each asset made from it holds its own copy
/// of these switches, edited in the Inspector under the headers shown.
/// </summary>
[CreateAssetMenuAttribute(menuName = "Config/DebugConfig")]
public class DebugModel : ScriptableObject
{
    /// <summary>
    /// Debug模式总开关
    /// </summary>
    [Header("Debug模式总开关")]
    public bool IsDebug;

    /// <summary>
    /// 离线模式,每个打点后会关闭链接
    /// </summary>
    [Header("offline测试模式")]
    public bool OfflineDebug;
    /// <summary>
    /// 是否将日志打印在屏幕上
    /// </summary>
    [Header("是否将日志打印在屏幕上")]
    public bool NGUILogDebug;
    /// <summary>
    /// 是否开启金币测试模式
    /// </summary>
    [Header("金币测试模式")]
    public bool MoneyDebug;
    /// <summary>
    /// FreeBonus测试模式, 开启的话，10秒后获得FreeBonus
    /// </summary>
    [Header("FreeBonus测试模式")]
    public bool FreeBonusDebug;

    /// <summary>
    /// 启动测试广告
    /// </summary>
    [Header("测试广告")]
    public bool TestAdsDebug;

    /// <summary>
    /// 是否开启Tracking管理员，上传Tracking详情到服务器
    /// </summary>
    [Header("打点模式是否开启")]
    public bool LogEventDebug;

    /// <summary>
    /// 是否开启Review管理员，上传截屏到服务器
    /// </summary>
    [Header("是否打开为审核员模式")]
    public bool IsLadyUser;

    /// <summary>
    /// 调用测试服务器的Config接口，并将config保持到本地
    /// </summary>
    [Header("是否展示服务器配置")]
    public bool ShowServerConfig;

    /// <summary>
    /// 是否用开发环境的服务器
    /// </summary>
    [Header("是否为测试服务器")]
    public bool IsDevelopmentServer;
}
