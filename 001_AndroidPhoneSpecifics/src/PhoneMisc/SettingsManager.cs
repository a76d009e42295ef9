/*
 * Stores settings as strings in Android's default shared preferences and reads them back as int,
 * long or string. The preferences object follows the current context: the constructor subscribes
 * to context changes and also applies the present context at once. A null context leaves no
 * preferences object. Door properties are kept per user as one JSON string, under a key built from
 * the user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Preferences;
using GalsaNix.Services.Context;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Storage;
using Newtonsoft.Json;

namespace AndroidPhoneSpecifics.PhoneMisc
{
    internal class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// Format pattern for the per-user key; a user id of 42 gives "42_DOOR_INSTRUCTIONS_KEY".
        /// </summary>
        const string DOOR_INSTRUCTIONS_KEY = "{0}_DOOR_INSTRUCTIONS_KEY";

        private const string Tag = "SettingsManager";

        private readonly ILogService LogService;

        private readonly IAppContext _appContext;

        private ISharedPreferences SharedPreferences;

        public SettingsManager(
            ILogService logService, 
            IContextProvider contextProvider, 
            IAppContext appContext)
        {
            LogService = logService;
            _appContext = appContext;

            contextProvider.ContextChanged += ContextProvider_ContextChanged;
            // Calling the handler directly loads preferences from the context that already exists,
            // instead of waiting for the next change.
            ContextProvider_ContextChanged(contextProvider, new ContextChangedEventArgs(contextProvider.Context, contextProvider.Context));
        }

        public T ReadSetting<T>(string key)
        {

            var valueAsString = SharedPreferences.GetString(key, null);

            // A missing key and a stored empty string both return default(T), for example 0 for
            // int or null for string.
            if (string.IsNullOrEmpty(valueAsString))
            {
                LogService.Log(Tag, "No setting value found for {0}", key);
                return default(T);
            }

            LogService.Log(Tag, "Setting {0} value is {1}", key, valueAsString);


            if (typeof(T) == typeof(int))
            {
                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException for values outside the int range.
                return (T)(object)Convert.ToInt32(valueAsString);
            }

            if (typeof(T) == typeof(long))
            {
                return (T)(object)Convert.ToInt64(valueAsString);
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)valueAsString;
            }
            
            // Any other type, such as bool, throws here even though a value was found and logged.
            throw new NotSupportedException("Need to implement convertation from string");
        }
        public void SaveSetting<T>(string key, T value)
        {
            
            // Every value is written with ToString and committed synchronously, so ReadSetting can
            // parse it back only for the types it supports.
            SharedPreferences.Edit().PutString(key, value.ToString()).Commit();
        }
        public void RemoveSetting(string key)
        {
            SharedPreferences.Edit().Remove(key).Commit();
        }

        private void ContextProvider_ContextChanged(object sender, ContextChangedEventArgs e)
        {
            // Swapped on every context change; a null new context sets the field to null.
            SharedPreferences = e.NewContext != null ?  PreferenceManager.GetDefaultSharedPreferences(e.NewContext) : null;
        }

        public void SaveDoorPropertiesSettings(IEnumerable<UserDoorProperty> doorPropertiesResult)
        {
            // The whole collection is serialized to one JSON string and stored as a single string
            // setting.
            var serialized = JsonConvert.SerializeObject(doorPropertiesResult);
            SaveSetting(string.Format(DOOR_INSTRUCTIONS_KEY, _appContext.UserId), serialized);
        }

        public List<UserDoorProperty> LoadDoorPropertiesSettings()
        {
            var readSetting = ReadSetting<string>(string.Format(DOOR_INSTRUCTIONS_KEY, _appContext.UserId));
            // A missing or empty entry yields an empty list rather than null.
            if (readSetting == null)
                return new List<UserDoorProperty>();
            return JsonConvert.DeserializeObject<List<UserDoorProperty>>(readSetting);
        }

        public void DeleteDoorPropertiesSettings()
        {
            RemoveSetting(string.Format(DOOR_INSTRUCTIONS_KEY, _appContext.UserId));
        }
    }
}
