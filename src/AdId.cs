/// <summary>
/// Identifies an ad network adapter; INVAILD_ID, the default, means none.
/// </summary>
public enum AdId
{
    INVAILD_ID,
    FACEBOOK_ADS,
    FACEBOOK_INTERSTITAL,
    ADMOB_ADS,
    ADMOB_INTERSTITAL,
    VUNGLE,
    APPLOVING,
    UNITY_VIDEO,
    IRON_SOURCE_ADS
}
