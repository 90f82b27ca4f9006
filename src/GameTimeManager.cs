/*
 * Keeps a shared UTC millisecond clock on GameManager by adding elapsed Time.time to the last
 * synced instant, and resyncs with the server on resume when a user ID is set.
 */
using UnityEngine;
using Jalsarix;
using Jalsarix.Network;
using Jalsarix.Mediation;

public class GameTimeManager : MonoBehaviour 
{

	private float lastUpdateTime = 0;
	private double lastSyncTime = 0;
	private double leadTime = 0;

	private void Awake ()
	{
		DontDestroyOnLoad (this.gameObject);
		lastSyncTime = TimeUtils.GetCurrentUTCMilliSeconds ();
		lastUpdateTime = Time.time;
	}

	private void OnApplicationPause (bool isPause)
	{
		if (!isPause) {
			// Subtracts the last server offset so the clock stays on server time until the new
			// sync reply arrives.
			lastSyncTime = TimeUtils.GetCurrentUTCMilliSeconds () - leadTime;
			lastUpdateTime = Time.time;
			if (!string.IsNullOrEmpty (Singleton<CommonDataManager>.Instance.UserID)) {
				Client.SyncTime (SyncTimeSuccess, SyncTimeFail);
			}
		}
	}

	private void Update ()
	{
		// A sync at 1,000,000 ms followed by 2.5 s of Time.time gives 1,002,500.
		MonoSingleton<GameManager>.Instance.CurrentUTCMilliSeconds = (long)(lastSyncTime + (Time.time - lastUpdateTime) * 1000f);
	}

	private void SyncTimeSuccess (SyncTimeOutput output)
	{
		lastSyncTime = output.CurrentUtcTime;
		lastUpdateTime = Time.time;
		leadTime = TimeUtils.GetCurrentUTCMilliSeconds () - lastSyncTime;
	}

	private void SyncTimeFail (NetworkError error)
	{
	}
}
