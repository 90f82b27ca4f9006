namespace GiftFireHoseNetwork
{
    public class GiftFireHoseCustomEventRecordOperation : GiftFireHoseAPIOperation
    {
        public GiftFireHoseCustomEventRecordOperation()
        {
            // Sets up the custom event request to POST to the custom event route held by
            // GiftFireHoseAPIBaseHelper.
            route = GiftFireHoseAPIBaseHelper.gift_fire_hose_custom_event_route;
            method = GiftFireHoseConst.POST;
        }
    }
}
