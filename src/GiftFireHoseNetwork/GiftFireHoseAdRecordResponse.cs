/*
 * Data in the ad record response: a failed put count and one RecordId entry per submitted record.
 */
using System;
using System.Collections.Generic;

namespace GiftFireHoseNetwork
{
    [Serializable]
    public class GiftFireHoseAdRecordResponseRecordModel
    {
        public string RecordId;
    }

    [Serializable]
    public class GiftFireHoseAdRecordResponseModel
    {
        public int FailedPutCount;
        public List<GiftFireHoseAdRecordResponseRecordModel> RequestResponses;
    }
}
