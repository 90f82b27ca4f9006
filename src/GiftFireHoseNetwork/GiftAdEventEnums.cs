namespace GiftFireHoseNetwork
{
    /// <summary>
    /// The event_name of an income record: a purchase, or an ad shown.
    /// </summary>
    public enum GiftAdEventNameEnum
    {
        iap,
        rewarded_video_show,
        interstitial_show
    }

    /// <summary>
    /// The ad_platform of an ad record, named as each ad network's GetName().
    /// </summary>
    public enum GiftAdPlatformNameEnum
    {
        FACEBOOK,
        ADMOB,
        VUNGLE,
        APPLOVIN,
        UNITY_VIDEO,
        IRON_SOURCE_MEDIATION,
        FACEBOOK_INTERSTITAL,
        ADMOB_INTERSTITAL
    }
}
