/*
 * Holds per-build app settings as a Unity asset made from the Config/AppConfig menu; AppConfig
 * loads one copy from Resources and serves these fields.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Config/AppConfig")]
public class AppConfigModel : ScriptableObject
{
    [Header("客户端名名称")]
    public string ClientName;
    [Header("平台名称")]
    public string PlatForm;
    [Header("Umeng平台ID")]
    public string Umengid;
    [Header("")]
    public string Name;
    [Header("包名")]
    public string packageName;
    [Header("AppId")]
    public string AppId;
    /// <summary>
    /// AppsFlyer has no Header label, unlike the fields around it.
    /// </summary>
    public string AppsFlyer;
    [Header("FaceBookId")]
    public string FaceBookId;
}
