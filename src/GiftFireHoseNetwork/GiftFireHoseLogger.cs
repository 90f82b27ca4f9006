/*
 * Writes messages to the Unity console only while GiftFireHoseAPIBaseHelper.in_debug_mode is true;
 * otherwise it drops them.
 */
using GiftFireHoseNetwork.Utils;
using UnityEngine;

namespace GiftFireHoseNetwork
{
    public class GiftFireHoseLogger : GiftFireHoseSingleton<GiftFireHoseLogger>
    {
        public static void log(string message)
        {
            if (GiftFireHoseAPIBaseHelper.in_debug_mode)
            {
                Debug.Log(message);
            }
        }
    }
}
