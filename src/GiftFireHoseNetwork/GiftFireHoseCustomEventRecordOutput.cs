using System;

namespace GiftFireHoseNetwork
{
    /// <summary>
    /// Response shape for custom event records: status, message and result data.
    /// </summary>
    [Serializable]
    public class GiftFireHoseCustomEventRecordOutput
    {
        public int status;
        public string msg;
        public GiftFireHoseCustomRecordResponseModel data;
    }
}
