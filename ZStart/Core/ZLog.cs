using UnityEngine;

namespace ZStart.Core
{
    /// <summary>
    /// The game's log: ordinary lines only while isLog is on, warnings and errors always.
    /// </summary>
    public static class ZLog
    {
        public static bool isLog = true;

        public static void Log(object message)
        {
            if (isLog) Debug.Log(message);
        }

        public static void Warning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void Error(object message)
        {
            Debug.LogError(message);
        }
    }
}
