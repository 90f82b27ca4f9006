/*
 * Income record that adds timing, currency, product and price, and ad platform and placement
 * fields to the BaseModel identity fields.
 */
using System;

namespace GiftFireHoseNetwork
{
    [Serializable]
    public class GiftFireHoseIncomeRecordModel : BaseModel
    {
        public string init_time;
        public long stay_time;
        public string time;
        public string currency_code;
        public string product_id;
        public string product_name;
        public double price;
        public string ad_platform;
        public string placement_key;
        public string placement_id;
    }
}
