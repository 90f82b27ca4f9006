/*
 * Works around JsonUtility's inability to serialize a bare list by wrapping it in an object with a
 * list field. listToJson strips that wrapper, so {"list":[1,2]} is cut after the first colon and
 * before the last brace, leaving [1,2]. jsonToList adds the wrapper back before parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GiftFireHoseNetwork
{
    public class JsonHelper
    {
        public JsonHelper()
        {

        }
        public static List<T> jsonToList<T>(string json)
        {
            string newJson = "{ \"list\": " + json + "}";
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
            return wrapper.list;
        }

        public static string listToJson<T>(List<T> list)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.list = list;
            string value = JsonUtility.ToJson(wrapper);

            int index = value.IndexOf(":");
            value = value.Substring(index+1);

            index = value.LastIndexOf('}');
            value = value.Substring(0, index);
            return value;
        }

        [Serializable]
        private class Wrapper<T>
        {
            public List<T> list;
        }
    }
}
