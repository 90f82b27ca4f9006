/// <summary>
/// Why a placement can or cannot show now: ready, its network failed to load or is loading (this
/// placement or another), or its cap is used up inside or after the queue window.
/// </summary>
public enum AdResultReason
{
    eReady,
    eloadFailed,
    eIsloading,
    eIsloading_Other,
    eNocap_inTime,
    eNocap_incap
}
