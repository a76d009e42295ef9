using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GalsaNix.Services.DoorProperties;


namespace GalsaNix.Services.Storage
{
    /// <summary>
    /// Provides the service to work with a storage on the phone
    /// </summary>
    public interface IPhoneStorageService
    {
        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <typeparam name="T">The type of the IStorageModel</typeparam>
        /// <param name="limit">The max limit of records you need to retrieve, -1 if it has no limits</param>
        /// <returns>List of </returns>
        List<T> GetList<T>(int limit = -1) where T : class, IStorageModel, new();

        /// <summary>
        /// Finds the specified data.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="predicate">The prediction for searching.</param>
        /// <returns>The found entity</returns>
        T Find<T>(Expression<Func<T, bool>> predicate) where T : class, IStorageModel, new();

        /// <summary>
        /// Adds the specified data.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="data">The data.</param>
        void Add<T>(T data) where T : IStorageModel, new();

        /// <summary>
        /// Deletes the specified data.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="data">The data.</param>
        void Delete<T>(T data) where T : IStorageModel, new();

        /// <summary>
        /// Deletes the specified list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The list.</param>
        void Delete<T>(List<int> list) where T : IStorageModel, new();

        /// <summary>
        /// Deletes all.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        void DeleteAll<T>() where T : IStorageModel, new();

        /// <summary>
        /// Reads the setting.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        T ReadSetting<T>(string key);

        /// <summary>
        /// Saves the setting.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void SaveSetting<T>(string key, T value);

        /// <summary>
        /// Removes the setting.
        /// </summary>
        /// <param name="key">The key.</param>
        void RemoveSetting(string key);
    }

    /// <summary>
    /// Manager for storing settings in permanent storage
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Loads the setting.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="key">The key of saved setting.</param>
        /// <returns>Value of the setting</returns>
        T ReadSetting<T>(string key);

        /// <summary>
        /// Saves the setting.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void SaveSetting<T>(string key, T value);

        /// <summary>
        /// Removes the setting.
        /// </summary>
        /// <param name="key">The key.</param>
        void RemoveSetting(string key);

        /// <summary>
        /// Saves the door properties settings.
        /// </summary>
        /// <param name="doorPropertiesResult">The door properties result.</param>
        void SaveDoorPropertiesSettings(IEnumerable<UserDoorProperty> doorPropertiesResult);

        /// <summary>
        /// Loads the door properties settings.
        /// </summary>
        /// <returns></returns>
        List<UserDoorProperty> LoadDoorPropertiesSettings();

        /// <summary>
        /// Deletes the door properties settings.
        /// </summary>
        void DeleteDoorPropertiesSettings();
    }
}
