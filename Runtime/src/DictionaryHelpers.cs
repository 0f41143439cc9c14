/*
 * Adds an extension that runs a callback on a dictionary value only when its key is present.
 */
using System.Collections.Generic;

namespace Rennorel
{
    public static class DictionaryHelpers
    {
        public delegate void SafeUse<T>(T value);

        /// <summary>
        /// Returns true only when the key exists and the action has run. A missing key returns
        /// false and does not call the action.
        /// </summary>
        public static bool UseByKeySafe<T1, T2>(this Dictionary<T1, T2> dict, T1 key, SafeUse<T2> action)
        {
            if (dict.ContainsKey(key))
            {
                action(dict[key]);
                return true;
            }
            return false;
        }
    }
}
