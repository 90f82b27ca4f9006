// Stand-in for NGUI's UITweener: a component holding the tween's delay, its progress and whether it
// is playing; it does not animate.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float delay;

    /// <summary>
    /// Stand-in only: how far the tween has run, 0 at its start and 1 at its end.
    /// </summary>
    public float progress;

    /// <summary>
    /// Stand-in only: set by PlayForward.
    /// </summary>
    public bool playing;

    public void ResetToBeginning()
    {
        progress = 0;
    }

    public void PlayForward()
    {
        playing = true;
    }
}
