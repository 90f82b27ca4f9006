/*
 * Request input for custom events, whose GetString returns the Record text unchanged.
 */
namespace GiftFireHoseNetwork
{
    public class GiftFireHoseCustomEventRecordInput : GiftFireHoseAPIInput
    {
        public string Record;
        public override string GetString()
        {
            return Record;
        }
    }
}
