/*
 * Holds the app, user and device identity fields and an event name that GiftFireHoseCustomModel
 * and GiftFireHoseIncomeRecordModel inherit.
 */
namespace GiftFireHoseNetwork
{
    public class BaseModel
    {
        public string event_name;
        public string app_name;
        public string app_version;
        public string country_code;
        public string user_id;
        public string bundle_id;
        public string idfv;
        public string idfa;
        public string android_id;
        public string gaid;
    }
}
