namespace GiftFireHoseNetwork
{
    /// <summary>
    /// Binds the custom event route with POST for every request.
    /// </summary>
    public class GiftFireHosCustomEventRecordOperation : GiftFireHoseAPIOperation
    {
        public GiftFireHosCustomEventRecordOperation()
        {
            route = GiftFireHoseAPIBaseHelper.gift_fire_hose_custom_event_route;
            method = GiftFireHoseConst.POST;
        }
    }
}
