/*
 * Stores four timing values as strings in Unity PlayerPrefs under fixed keys. Each property getter
 * goes through GetValue, which picks a PlayerPrefs reader based on the runtime type of the default
 * value. Each setter goes through Save, which picks a writer based on the runtime type of the
 * value and calls PlayerPrefs.Save after every write. A key that has never been set reads back as
 * the empty-string default.
 */
using System;
using UnityEngine;

namespace Jalsarix.Mediation
{
    public class MediationPlayerPrefs
    {
        private float saveTime = 0;
        private const float SAVE_TIME_INTERVAL = 1f;

        public string VideoCapTime
        {
            get
            {
                // An unset key returns string.Empty, not null, so callers must treat empty as "no
                // value stored".
                return GetValue("video_cap_time", string.Empty);
            }
            set
            {
                SaveValue("video_cap_time", value);
            }
        }

        public string VideoResetTime
        {
            get
            {
                // This key has a capital R. PlayerPrefs keys are case-sensitive, so it must stay
                // spelled exactly this way to read back values that are already stored.
                return GetValue("video_Reset_time", string.Empty);
            }
            set
            {
                SaveValue("video_Reset_time", value);
            }
        }
        public string InterCapTime
        {
            get
            {
                return GetValue("inter_cap_time", string.Empty);
            }
            set
            {
                SaveValue("inter_cap_time", value);
            }
        }
        public string InterResetTime
        {
            get
            {
                return GetValue("inter_reset_time", string.Empty);
            }
            set
            {
                SaveValue("inter_reset_time", value);
            }
        }
        private void SaveValue<T>(string key, T value)
        {
            Save(key, value);
        }

        /// <summary>
        /// The value is dispatched by its runtime type. Int and bool are stored as int, so true
        /// becomes 1. Float is stored as float. String, double and long are stored as strings,
        /// because PlayerPrefs has no double or long setter. A null string matches no branch, so
        /// setting a property to null writes nothing and leaves the old value in place.
        /// </summary>
        private void Save<T>(string key, T value)
        {
            object obj = value;
            if (obj is int || obj is bool)
            {
                Save(key, Convert.ToInt32(obj));
                return;
            }
            if (obj is bool)
            {
                Save(key, Convert.ToInt32(obj));
            }
            if (obj is float)
            {
                Save(key, Convert.ToSingle(obj));
                return;
            }
            if (obj is string)
            {
                Save(key, Convert.ToString(obj));
                return;
            }
            if (obj is double)
            {
                Save(key, Convert.ToString(obj));
                return;
            }
            if (obj is long)
            {
                Save(key, Convert.ToString(obj));
                return;
            }
        }
        /// <summary>
        /// The runtime type of the default value chooses the reader. A bool is read back as an int
        /// compared to 1, so any stored int other than 1 reads as false. A null default matches no
        /// branch and is returned unchanged.
        /// </summary>
        private T GetValue<T>(string key, T defaultValue)
        {
            object obj = defaultValue;
            if (obj is int)
            {
                return (T)GetIntValue(key, Convert.ToInt32(obj));
            }
            if (obj is bool)
            {
                return (T)GetBooleanValue(key, Convert.ToInt32(obj));
            }
            if (obj is float)
            {
                return (T)GetFloatValue(key, Convert.ToSingle(obj));
            }
            if (obj is string)
            {
                return (T)GetStringValue(key, Convert.ToString(obj));
            }
            if (obj is double)
            {
                return (T)GetStringValue(key, Convert.ToString(obj));
            }
            if (obj is long)
            {
                return (T)GetStringValue(key, Convert.ToString(obj));
            }
            return defaultValue;
        }

        private void Save(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            // Each single write is flushed to disk right away, rather than batched.
            SaveToDisk();
        }

        private void Save(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            SaveToDisk();
        }

        private void Save(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            SaveToDisk();
        }

        private void SaveToDisk(bool force = false)
        {
            PlayerPrefs.Save();
        }

        private System.Object GetIntValue(string key, int nDefaultValue)
        {
            return PlayerPrefs.GetInt(key, nDefaultValue);
        }

        private System.Object GetFloatValue(string key, float fDefaultValue)
        {
            return PlayerPrefs.GetFloat(key, fDefaultValue);
        }

        private System.Object GetStringValue(string key, string strDefaultValue)
        {
            return PlayerPrefs.GetString(key, strDefaultValue);
        }

        private System.Object GetBooleanValue(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue) == 1;
        }
    }

}
