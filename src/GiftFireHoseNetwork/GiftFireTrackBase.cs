/*
 * Base for the tracking singletons that live on a Unity GameObject. On Awake it registers the
 * service domains and routes with GiftFireHoseAPIBaseHelper and starts a coroutine that calls
 * SubmitAllIncomeEvents every interval; it also submits whenever the app regains focus. It also
 * keeps the install time in PlayerPrefs under init_time as a UTC string in a fixed format.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GiftFireHoseNetwork
{
    public abstract class GiftFireTrackBase<T>:MonoSingleton<T> where T : GiftFireTrackBase<T>
    {
        protected abstract void SubmitAllIncomeEvents();

        /// <summary>
        /// The trigger is a record count, the batch size is records per request, and the interval
        /// is in seconds for the periodic flush.
        /// </summary>
        protected int income_event_request_trigger_count = 1, income_event_request_batch_count = 4, income_event_request_interval = 60;

        protected GiftFireTrackBase()
        {

        }

        private void Awake()
        {
            GiftFireHoseAPIBaseInfo info = new GiftFireHoseAPIBaseInfo();
            info.gift_fire_hose_domain_development = "http://dev.etl.example";
            info.gift_fire_hose_domain_production = "https://etl.example";
            info.gift_fire_hose_ad_event_route = "/in-app-liquidate";
            info.gift_fire_hose_custom_event_route = "/in-app-behavior";
            GiftFireHoseAPIBaseHelper.Instance.ConfigAPIBaseInfo(info);

            StartCoroutine(TrackEventRequestTimeInterval());
        }

        void OnApplicationFocus(bool focusStatus)
        {
            if(focusStatus)
            {
                SubmitAllIncomeEvents();
            }
        }

        /// <summary>
        /// Loops for the lifetime of the component, because Unity stops coroutines when their
        /// GameObject is disabled or destroyed.
        /// </summary>
        IEnumerator TrackEventRequestTimeInterval()
        {
            while(true)
            {
                yield return new WaitForSeconds(income_event_request_interval);
                SubmitAllIncomeEvents();
            }
        }

        /// <summary>
        /// Only checks for the key; the key itself is written later by GetInitTimeString.
        /// </summary>
        protected bool IsFirstLaunch()
        {
            string key = "init_time";
            if(PlayerPrefs.HasKey(key))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The first call stores the current UTC time, and every later call returns that same
        /// stored string.
        /// </summary>
        protected String GetInitTimeString()
        {
            String key = "init_time";
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetString(key);
            }

            var init_time = System.DateTime.UtcNow.ToUniversalTime().ToString(date_time_format_string);
            PlayerPrefs.SetString(key, init_time);
            PlayerPrefs.Save();

            return init_time;
        }

        protected DateTime GetInitTime()
        {
            String timeString = GetInitTimeString();

            // Parses with the same format string the value was written with, so the round trip
            // matches exactly.
            DateTime timeObj = DateTime.ParseExact(timeString, date_time_format_string, null);
            return timeObj;
        }

        /// <summary>
        /// Millisecond precision, with a literal Z appended to mark UTC.
        /// </summary>
        protected static string date_time_format_string = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'";
    }
}
