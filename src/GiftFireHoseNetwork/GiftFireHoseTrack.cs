/*
 * Collects income-related tracking events (first launch, channel confirmation, ad and in-app
 * purchase), stamps each one with app and device fields from the config model, and sends them in
 * batches. Config must run first, because it loads the saved records and stores the model that
 * BuildRecordByModel reads. Every Track method follows the same path: build a record, append it to
 * the pending list, save the whole list to PlayerPrefs, then submit if the count has reached the
 * trigger threshold. Submission removes records from the list up front, and a failed request
 * appends them again and saves, so pending events survive failures and restarts.
 */
using UnityEngine;

using GiftFireHoseNetwork.Utils;

using System.Collections.Generic;

using System;

namespace GiftFireHoseNetwork
{
    public class GiftFireHoseTrack:GiftFireTrackBase<GiftFireHoseTrack>
    {
        /// <summary>
        /// PlayerPrefs key holding the pending records as a JSON array; changing it leaves records
        /// saved under the old key unread.
        /// </summary>
        private const string ad_event_local_key = "ad_event_local_key_v2";

        GiftFireHoseConfigModel configModel;

        /// <summary>
        /// Records built but not yet handed to a request; Config replaces this list with the saved
        /// copy.
        /// </summary>
        private List<GiftFireHoseIncomeRecordModel> incomeRecords = new List<GiftFireHoseIncomeRecordModel>();

        public GiftFireHoseTrack()
        {
            
        }

        public void Config(GiftFireHoseConfigModel configModel)
        {
            this.configModel = configModel;

            GiftFireHoseAPIBaseHelper.in_debug_mode = configModel.in_debug_mode;


            // Records appended before this call are discarded here, and any Track call before
            // Config fails anyway once BuildRecordByModel reads the null model.
            incomeRecords = GetIncomeEventFromLocalRecords();

            CheckConfigValidity();
        }

        void CheckConfigValidity()
        {
            // The prefix is the user_id up to its first "_", or the whole user_id when it has none.
            var index = (configModel.user_id ?? string.Empty).IndexOf("_");
            var prefix = index < 0 ? configModel.user_id : configModel.user_id.Substring(0, index);


            if(string.IsNullOrEmpty(configModel.android_id) && string.IsNullOrEmpty(configModel.gaid))
            {
                new NullReferenceException("android idfa & idfv can not both null");
            }
        }

        #region outside API record

        /// <summary>
        /// Fires only once per install: BuildRecordByModel calls GetInitTimeString, which writes
        /// the init_time key that IsFirstLaunch checks.
        /// </summary>
        public void TrackFirstLaunchEvent()
        {
            if(IsFirstLaunch())
            {
                var record = new GiftFireHoseIncomeRecordModel();
                record.event_name = "first_launch";
                BuildRecordByModel(ref record, this.configModel);
                // Overwrites the time fields from BuildRecordByModel so the first-launch record
                // reports its event time equal to the install time and a dwell of zero.
                record.init_time = GetInitTimeString();
                record.time = record.init_time;
                record.stay_time = 0;
                incomeRecords.Add(record);
                UpdateIncomeEventLocalRecords();
                TryToSubmitIncomeEventsIfCountEnough();
            }
        }

        public void TrackChannelConfirmEvent()
        {
            // HaveConfirmedChannel writes its key on the first call, so this event is recorded at
            // most once per install.
            if (!HaveConfirmedChannel())
            {
                var record = new GiftFireHoseIncomeRecordModel();
                record.event_name = "channel_confirm";
                BuildRecordByModel(ref record, this.configModel);
                incomeRecords.Add(record);
                UpdateIncomeEventLocalRecords();
                TryToSubmitIncomeEventsIfCountEnough();
            }
        }
        #endregion

        /// <summary>
        /// Enum arguments are stored by their member names through ToString.
        /// </summary>
        public void TrackAdEvent(GiftAdEventNameEnum event_name, GiftAdPlatformNameEnum ad_platform ,string placement_key, string placement_id)
        {

            var record = new GiftFireHoseIncomeRecordModel();
            record.event_name = event_name.ToString();
            record.ad_platform = ad_platform.ToString();
            record.placement_key = placement_key;
            record.placement_id = placement_id;

            BuildRecordByModel(ref record, this.configModel);

            incomeRecords.Add(record);
            UpdateIncomeEventLocalRecords();
            TryToSubmitIncomeEventsIfCountEnough();
        }

        /// <summary>
        /// Copies the identity fields from the model, then stamps the install time, the current UTC
        /// time in the shared format and the elapsed dwell time; for example, a first launch 90
        /// seconds ago gives stay_time 90000.
        /// </summary>
        private void BuildRecordByModel(ref GiftFireHoseIncomeRecordModel pRecord, GiftFireHoseConfigModel pModel)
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
            pRecord.init_time = GetInitTimeString();
            var utc_time = System.DateTime.UtcNow.ToUniversalTime();
            // Milliseconds since first launch.
            pRecord.stay_time = (long)(utc_time - GetInitTime()).TotalMilliseconds;
            pRecord.time = utc_time.ToString(date_time_format_string);
        }


        #region iap event track
        public void TrackIAPEvent(double price, string currency_code, string product_name, string product_id)
        {
            var event_name = GiftAdEventNameEnum.iap.ToString();
            TrackIAPRelatedEvent(event_name, price, currency_code, product_name, product_id);
        }

        public void TrackIAPSubscriptionEvent(double price, string currency_code, string product_name, string product_id)
        {
            // Uses a literal name, unlike TrackIAPEvent, which takes its name from the enum
            // member.
            var event_name = "IAP/subscription";
            TrackIAPRelatedEvent(event_name, price, currency_code, product_name, product_id);
        }
        #endregion

        private void TrackIAPRelatedEvent(string event_name, double price, string currency_code, string product_name, string product_id)
        {
            var record = new GiftFireHoseIncomeRecordModel();
            record.event_name = event_name;
            record.price = price;
            record.currency_code = currency_code;
            record.product_name = product_name;
            record.product_id = product_id;

            BuildRecordByModel(ref record, this.configModel);
            incomeRecords.Add(record);
            UpdateIncomeEventLocalRecords();
            TryToSubmitIncomeEventsIfCountEnough();
        }

        #region local record operation

        /// <summary>
        /// Acts as both the check and the mark: the first call stores the key and returns false,
        /// and every later call returns true.
        /// </summary>
        private bool HaveConfirmedChannel()
        {
            var key = "confirm_channel";
            if(PlayerPrefs.HasKey(key))
            {
                return true;
            }

            PlayerPrefs.SetString(key, "confirmed");
            PlayerPrefs.Save();

            return false;
        }

        /// <summary>
        /// Serializes and saves the entire pending list each time, so the cost grows with the
        /// number of unsent records.
        /// </summary>
        private void UpdateIncomeEventLocalRecords()
        {
            var incomeEvents = JsonHelper.listToJson(incomeRecords);
            PlayerPrefs.SetString(ad_event_local_key, incomeEvents);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Without a saved key this returns an empty list, so a first run starts with nothing
        /// pending.
        /// </summary>
        private List<GiftFireHoseIncomeRecordModel> GetIncomeEventFromLocalRecords()
        {
            if (PlayerPrefs.HasKey(ad_event_local_key))
            {
                var incomeEvents = PlayerPrefs.GetString(ad_event_local_key);
                return JsonHelper.jsonToList<GiftFireHoseIncomeRecordModel>(incomeEvents);
            }
            return new List<GiftFireHoseIncomeRecordModel>();
        }
        #endregion

        #region event request
        private void TryToSubmitIncomeEventsIfCountEnough()
        {
            // With the base trigger count of 1, every appended record leads straight to a submit
            // attempt.
            if(incomeRecords.Count >= income_event_request_trigger_count)
            {
                SubmitAllIncomeEvents();
            }
        }

        /// <summary>
        /// When there are more records than one batch holds, only full batches are sent and the
        /// remainder stays pending. For example, 10 records with a batch size of 4 give count 2, so
        /// records 0-3 and 4-7 are sent, 8 are removed and 2 remain. At the batch size or below,
        /// everything goes in one request.
        /// </summary>
        protected override void SubmitAllIncomeEvents()
        {
            if(incomeRecords.Count > 0)
            {
                if(incomeRecords.Count > income_event_request_batch_count)
                {
                    var count = incomeRecords.Count / income_event_request_batch_count;

                    for (int i = 0; i < count; i++)
                    {
                        var subIncomeEvents = incomeRecords.GetRange(i * income_event_request_batch_count, income_event_request_batch_count);
                        BatchSubmitIncomeEvents(subIncomeEvents);
                    }
                    incomeRecords.RemoveRange(0, count * income_event_request_batch_count);
                }
                else
                {
                    // Passes a copy, because the Clear on the next line would otherwise empty the
                    // list the request holds.
                    BatchSubmitIncomeEvents(new List<GiftFireHoseIncomeRecordModel>(incomeRecords));
                    incomeRecords.Clear();
                }

                // Saving after the removal keeps records that were already handed off from being
                // sent again after a restart.
                UpdateIncomeEventLocalRecords();
            }
        }

        /// <summary>
        /// Sends one batch as a JSON array in the input's Record field. On failure, the error
        /// callback logs the error, appends the batch to the end of the pending list and saves, so
        /// it goes out again on a later submit. Success needs no action because the records were
        /// removed before sending.
        /// </summary>
        private void BatchSubmitIncomeEvents(List<GiftFireHoseIncomeRecordModel> adEventRecords)
        {
            GiftFireHoseRequest<GiftFireHoseAdRecordOperation, GiftFireHoseAdRecordInput, GiftFireHoseAdRecordOutput> request = new GiftFireHoseRequest<GiftFireHoseAdRecordOperation, GiftFireHoseAdRecordInput, GiftFireHoseAdRecordOutput>();
            request.API.input.Record = JsonHelper.listToJson(adEventRecords);
            request.Request(RequestAdEventSuccess, (NetworkError error) =>
            {
                GiftFireHoseLogger.log(error.ToString());
                incomeRecords.AddRange(adEventRecords);
                UpdateIncomeEventLocalRecords();
            });
        }

        void RequestAdEventSuccess(GiftFireHoseAdRecordOutput output)
        {
        }
        #endregion
    }
}
