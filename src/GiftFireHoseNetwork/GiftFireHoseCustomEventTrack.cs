/*
 * Queues custom events, stamps each with identity fields and timing, saves the whole queue to
 * PlayerPrefs as JSON after every change, and POSTs it in batches. Config must run before
 * TrackCustomEvent: it supplies the configModel that every event copies from and reloads any queue
 * saved by an earlier session. TrackCustomEvent appends and saves, then submits once the queue
 * reaches the trigger count from the base class. Submission sends whole batches and keeps any
 * remainder queued. A failed request puts its events back at the end of the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace GiftFireHoseNetwork
{
    public class GiftFireHoseCustomEventTrack : GiftFireTrackBase<GiftFireHoseCustomEventTrack>
    {
        /// <summary>
        /// PlayerPrefs key under which the pending queue is stored as a JSON list.
        /// </summary>
        private const string custom_event_local_key = "custom_event_local_key_v2";

        private GiftFireHoseConfigModel configModel;

        private List<GiftFireHoseCustomModel> fireHoseCustomRecord = new List<GiftFireHoseCustomModel>();
        private static RequestSuccess<GiftFireHoseCustomEventRecordOutput> rd;

        public void Config(GiftFireHoseConfigModel configModel)
        {
            this.configModel = configModel;
            // Sets the static flag that GiftFireHoseLogger.log checks, so the config also controls
            // logging.
            GiftFireHoseAPIBaseHelper.in_debug_mode = configModel.in_debug_mode;
            // Replaces the in-memory queue with the saved one, so events tracked before Config are
            // dropped from memory.
            fireHoseCustomRecord = GetCustomEventFromLocalRecords();
        }

        public void TrackCustomEvent(string event_name, string action, string Values, string groups = "")
        {
            GiftFireHoseCustomModel newEvent = new GiftFireHoseCustomModel();
            newEvent.event_name = event_name;
            newEvent.action = action;
            newEvent.values = Values;
            newEvent.groups = groups;
            // Reads configModel, so a call made before Config has no config to copy from.
            BuildRecordByModel(ref newEvent, configModel);

            fireHoseCustomRecord.Add(newEvent);
            // Saves before any submission, so the new event is stored even if no request is made.
            UpdateCustomEventLocalRecords();
            TryToSubmitIncomeEventsIfCountEnough();
        }

        private void TryToSubmitIncomeEventsIfCountEnough()
        {
            if (fireHoseCustomRecord.Count >= income_event_request_trigger_count)
            {
                SubmitAllIncomeEvents();
            }
        }

        protected override void SubmitAllIncomeEvents()
        {
            if (fireHoseCustomRecord.Count > 0)
            {
                // If the count equals the batch size exactly, the else branch sends everything in
                // one request.
                if (fireHoseCustomRecord.Count > income_event_request_batch_count)
                {
                    // Integer division counts only full batches. For example, 25 queued events
                    // with a batch size of 10 give trunk 2: events 0–9 and 10–19 are sent, 20 are
                    // removed, and 5 stay queued.
                    var trunk = fireHoseCustomRecord.Count / income_event_request_batch_count;
                    for (var i = 0; i < trunk; i++)
                    {
                        // GetRange returns a new list, so the RemoveRange call later does not
                        // change the batches already handed to requests.
                        var incomes = fireHoseCustomRecord.GetRange(i * income_event_request_batch_count, income_event_request_batch_count);
                        BatchSubmitIncomeEvents(incomes);
                    }

                    fireHoseCustomRecord.RemoveRange(0, trunk * income_event_request_batch_count);
                }
                else
                {
                    // Sends a copy because the queue is cleared on the next line, and the failure
                    // handler re-adds exactly this copy.
                    BatchSubmitIncomeEvents(new List<GiftFireHoseCustomModel>(fireHoseCustomRecord));
                    fireHoseCustomRecord.Clear();
                }
                UpdateCustomEventLocalRecords();
            }
        }

        /// <summary>
        /// Returns the saved "init_time" value if one exists; otherwise returns the current UTC
        /// time but does not store it.
        /// </summary>
        private string GetInitTimeStringEvent()
        {
            var local_event_key = "init_time";
            if (PlayerPrefs.HasKey(local_event_key))
            {
                return PlayerPrefs.GetString(local_event_key);
            }
            // UtcNow is already UTC, so ToUniversalTime leaves the value unchanged.
            var nowTimeString = DateTime.UtcNow.ToUniversalTime().ToString(date_time_format_string);
            return nowTimeString;
        }

        /// <summary>
        /// Copies every identity field from the config except event_name, which the caller sets,
        /// then stamps the init time, elapsed time and current time.
        /// </summary>
        private void BuildRecordByModel(ref GiftFireHoseCustomModel pRecord, GiftFireHoseConfigModel pModel)
        {
            pRecord.app_name = pModel.app_name;
            pRecord.app_version = pModel.app_version;
            pRecord.country_code = pModel.country_code;
            pRecord.user_id = pModel.user_id;
            pRecord.bundle_id = pModel.bundle_id;
            pRecord.idfa = pModel.idfa;
            pRecord.idfv = pModel.idfv;
            pRecord.android_id = pModel.android_id;
            pRecord.gaid = pModel.gaid;

            pRecord.init_time = GetInitTimeStringEvent();
            var now = DateTime.UtcNow.ToUniversalTime();
            // Milliseconds since the init time.
            pRecord.stay_time = (long)(now - GetInitTime()).TotalMilliseconds;
            pRecord.time = now.ToString(date_time_format_string);
        }

        /// <summary>
        /// Returns an empty list when nothing has been saved yet.
        /// </summary>
        private List<GiftFireHoseCustomModel> GetCustomEventFromLocalRecords()
        {
            if (PlayerPrefs.HasKey(custom_event_local_key))
            {
                var products_record = PlayerPrefs.GetString(custom_event_local_key);
                return JsonHelper.jsonToList<GiftFireHoseCustomModel>(products_record);
            }
            return new List<GiftFireHoseCustomModel>();
        }

        /// <summary>
        /// Rewrites the full queue each time and calls Save at once, so the stored copy stays in
        /// step with memory.
        /// </summary>
        private void UpdateCustomEventLocalRecords()
        {
            var events_record_str = JsonHelper.listToJson(fireHoseCustomRecord);
            PlayerPrefs.SetString(custom_event_local_key, events_record_str);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Sends one batch as a single JSON list. Success does nothing, because the events were
        /// already taken off the queue. Failure logs the error, appends the batch to the end of the
        /// queue and saves it, so those events are sent again on a later submission.
        /// </summary>
        private void BatchSubmitIncomeEvents(List<GiftFireHoseCustomModel> EventRecords)
        {
            GiftFireHoseRequest<GiftFireHoseCustomEventRecordOperation,
                                GiftFireHoseCustomEventRecordInput,
                                GiftFireHoseCustomEventRecordOutput> request = new GiftFireHoseRequest<GiftFireHoseCustomEventRecordOperation, GiftFireHoseCustomEventRecordInput, GiftFireHoseCustomEventRecordOutput>();
            request.API.input.Record = JsonHelper.listToJson(EventRecords);
            request.Request((GiftFireHoseCustomEventRecordOutput output) =>
            {
                return;
            }, delegate (NetworkError error)
            {
                GiftFireHoseLogger.log(error.ToString());
                fireHoseCustomRecord.AddRange(EventRecords);
                UpdateCustomEventLocalRecords();
            }
            );
        }
    }
}
