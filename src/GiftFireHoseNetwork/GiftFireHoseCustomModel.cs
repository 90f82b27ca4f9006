/*
 * Custom event record that adds timing, action, values and groups to the BaseModel identity
 * fields.
 */
using System;

namespace GiftFireHoseNetwork
{
    [Serializable]
    public class GiftFireHoseCustomModel : BaseModel
    {
        public string init_time;
        /// <summary>
        /// Milliseconds from the init time to the time the event was built.
        /// </summary>
        public long stay_time;
        public string time;
        public string action;
        public string values;
        public string groups;
    }
}
