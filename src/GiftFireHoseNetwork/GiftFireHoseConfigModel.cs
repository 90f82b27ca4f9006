/*
 * Settings that GiftFireHoseCustomEventTrack.Config takes once and then copies into every event it
 * builds.
 */
namespace GiftFireHoseNetwork
{
    public class GiftFireHoseConfigModel
    {
        /// <summary>
        /// Starts as empty instead of null, unlike the other fields.
        /// </summary>
        public string country_code = string.Empty;
        public string app_name;
        public string app_version;
        public string user_id;
        public string bundle_id;
        public string idfv;
        public string idfa;
        public string android_id;
        public string gaid;
        /// <summary>
        /// Config copies this into the static debug flag that turns on GiftFireHoseLogger output.
        /// </summary>
        public bool in_debug_mode;
    }
}
