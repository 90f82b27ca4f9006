/*
 * Data in the custom event response: a failed put count and a list of RecordId entries.
 */
using System.Collections.Generic;
using System;

namespace GiftFireHoseNetwork
{
    [Serializable]
    public class GiftFireHoseCustomRecordResponseRecordModel
    {
        public string RecordId;
    }

    [Serializable]
    public class GiftFireHoseCustomRecordResponseModel
    {
        public int FailedPutCount;
        public List<GiftFireHoseAdRecordResponseRecordModel> RequestResponses;
    }
}
