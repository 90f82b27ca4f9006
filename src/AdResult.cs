/// <summary>
/// The outcome of one show, as reported to the caller of ShowVideo.
/// </summary>
public enum AdResult
{
    AD_SUCCESS,
    AD_CANCEL,
    AD_FAILED
}
