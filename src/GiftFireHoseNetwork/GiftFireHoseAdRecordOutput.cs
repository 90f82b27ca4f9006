using System;

namespace GiftFireHoseNetwork
{
    /// <summary>
    /// Response shape for ad records: status, message and per-record result data.
    /// </summary>
    [Serializable]
    public class GiftFireHoseAdRecordOutput
    {
        public int status;
        public string msg;
        public GiftFireHoseAdRecordResponseModel data;
    }
}
