/*
 * Sets up the ad record request to POST to the ad event route held by GiftFireHoseAPIBaseHelper.
 */
namespace GiftFireHoseNetwork
{
    public class GiftFireHoseAdRecordOperation : GiftFireHoseAPIOperation
    {
        public GiftFireHoseAdRecordOperation()
        {
            route = GiftFireHoseAPIBaseHelper.gift_fire_hose_ad_event_route;
            method = GiftFireHoseConst.POST;
        }
    }
}
