using UnityEngine;

namespace Jalsarix.Mediation
{
    /// <summary>
    /// The mediation's log: Log writes through Debug.Log while IsLog is set.
    /// </summary>
    public static class Debugger
    {
        public static bool IsLog;

        public static void Log(string message)
        {
            if (IsLog)
            {
                Debug.Log(message);
            }
        }
    }
}
