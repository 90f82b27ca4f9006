namespace GiftFireHoseNetwork
{
    /// <summary>
    /// Where the tracking sends: a domain for debug mode and one for production, and the route of
    /// each kind of event.
    /// </summary>
    public class GiftFireHoseAPIBaseInfo
    {
        public bool in_debug_mode;
        public string gift_fire_hose_domain_development;
        public string gift_fire_hose_domain_production;
        public string gift_fire_hose_ad_event_route;
        public string gift_fire_hose_custom_event_route;
    }
}
