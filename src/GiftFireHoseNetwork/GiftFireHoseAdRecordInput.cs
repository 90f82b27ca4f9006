/*
 * Request input for ad records, whose GetString returns the Record text unchanged.
 */
namespace GiftFireHoseNetwork
{
    /// <summary>
    /// Record is expected to already hold the serialized body.
    /// </summary>
    public class GiftFireHoseAdRecordInput : GiftFireHoseAPIInput
    {
        public string Record;
        public override string GetString()
        {
            return Record;
        }
    }
}
