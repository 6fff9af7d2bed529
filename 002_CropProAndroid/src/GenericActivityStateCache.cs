/*
 * Process-wide static store of saved activity state keyed by activity ID, plus a CacheSetup flag.
 * GenericVideoActivity and WebScreenActivity read the flag in OnCreate to tell whether the statics
 * still hold data. If it is false, they restart from the splash screen.
 */
using System;
using System.Collections.Generic;
using BelroVan;
using Xamarin.Forms;

namespace CropPro_Android
{
    public static class GenericActivityStateCache
    {
        public static Dictionary<string, SavedGenericActivityState> dictionary = new Dictionary<string, SavedGenericActivityState>();
        private static bool _CacheSetup = false;        // Has this cache been setup at least once?

        public static bool CacheSetup
        {
            get { return _CacheSetup; }
            set { _CacheSetup = value; }
        }

        public static void PutActivityState(string ActivityID, SavedGenericActivityState state)
        {
            // Removing first lets a duplicate ID replace the old entry, because Dictionary.Add
            // throws on an existing key.
            if (dictionary.ContainsKey(ActivityID))
            {
                dictionary.Remove(ActivityID);
            }
            dictionary.Add(ActivityID, state);
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static SavedGenericActivityState GetActivityState(string ActivityID)
        {
            if (dictionary.ContainsKey(ActivityID))
            {
                return dictionary[ActivityID];
            }
            return null;
        }

        public static void ClearActivityState(string ActivityID)
        {
            if (dictionary.ContainsKey(ActivityID))
            {
                dictionary.Remove(ActivityID);
            }
        }

        public static int CountActivities()
        {
            return dictionary.Count;
        }
    }

    public class SavedGenericActivityState
    {
        public ViewModel_Base viewModel { get; set; }
        public Object viewModelObject { get; set; }
    }
}
