/*
 * Reads and writes PlayerPrefs values under text keys; the enum overloads use the member's name as
 * the key.
 */
using UnityEngine;

namespace ZStart.Core
{
    /// <summary>
    /// The application's saved preferences, kept in PlayerPrefs.
    /// </summary>
    public static class ZAppContext
    {
        public enum AppPrefEnum
        {
            /// <summary>
            /// Stored under the text "Account", so renaming a member loses the values saved under
            /// the old name.
            /// </summary>
            Account,
            Sound,
        }

        public static string ReadString(string key)
        {
            // A missing key reads as an empty string.
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public static string ReadString(AppPrefEnum key)
        {
            return ReadString(key.ToString());
        }

        public static void WriteString(AppPrefEnum key, string value)
        {
            // Overwrites any value already saved under that name.
            PlayerPrefs.SetString(key.ToString(), value);
        }

        /// <summary>
        /// A volume never saved is full (1).
        /// </summary>
        public static float ReadFloat(AppPrefEnum key)
        {
            return PlayerPrefs.GetFloat(key.ToString(), 1f);
        }

        public static void WriteFloat(AppPrefEnum key, float value)
        {
            PlayerPrefs.SetFloat(key.ToString(), value);
        }
    }
}
