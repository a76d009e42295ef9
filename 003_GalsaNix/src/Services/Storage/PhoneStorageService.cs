/*
 * Fronts a database manager and a settings manager, serializing calls to each under its own static
 * lock. All instances share the same two locks, and database calls never wait on settings calls or
 * the reverse. Each database operation first creates the table for T through the manager, then
 * runs the operation in a second locked section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GalsaNix.Services.Logs;

namespace GalsaNix.Services.Storage
{
    internal class PhoneStorageService : IPhoneStorageService
    {
        private static readonly object DatabaseLock = new object();
        private static readonly object SettingsLock = new object();
        private const string Tag = "PhoneStorageService";
        private readonly IDatabaseManager DatabaseManager;
        private readonly ILogService LogService;
        private readonly ISettingsManager SettingsManager;

        public PhoneStorageService(ILogService logService, IDatabaseManager databaseManager, ISettingsManager settingsManager)
        {
            LogService = logService;
            DatabaseManager = databaseManager;
            SettingsManager = settingsManager;
        }

        public void Add<T>(T data) where T : IStorageModel, new()
        {
            // The lock is released between table creation and the insert, so another thread's
            // database call can run in between.
            lock (DatabaseLock) { DatabaseManager.CreateTable<T>(); }
            LogService.Log(Tag, "Adding {0} {1} to database", typeof(T), data);
            lock (DatabaseLock) { DatabaseManager.Insert(data); }
        }

        public List<T> GetList<T>(int limit = -1) where T : class, IStorageModel, new()
        {
            lock (DatabaseLock) { DatabaseManager.CreateTable<T>(); }
            LogService.Log(Tag, "Getting List<{0}> from database", typeof(T));
            lock (DatabaseLock)
            {
                // -1 returns every row, and any other value returns at most that many; 0 or
                // another negative value gives an empty list. ToList runs inside the lock, so the
                // rows are read before it is released.
                return limit == -1 ? DatabaseManager.GetAll<T>().ToList() : DatabaseManager.GetAll<T>().Take(limit).ToList();
            }
        }

        public void Delete<T>(T data) where T : IStorageModel, new()
        {
            lock (DatabaseLock) { DatabaseManager.CreateTable<T>(); }
            LogService.Log(Tag, "Deleting 1 item of {0} from database", typeof(T));
            lock (DatabaseLock) { DatabaseManager.Delete(data); }
        }

        public void DeleteAll<T>() where T : IStorageModel, new()
        {
            lock (DatabaseLock) { DatabaseManager.CreateTable<T>(); }
            LogService.Log(Tag, "Deleting all item(s) of {0} from database", typeof(T));
            lock (DatabaseLock) { DatabaseManager.DeleteAll<T>(); }
        }

        public void Delete<T>(List<int> list) where T : IStorageModel, new()
        {
            lock (DatabaseLock) { DatabaseManager.CreateTable<T>(); }
            // A null list throws here, after table creation but before any deletion; an empty list
            // deletes nothing.
            LogService.Log(Tag, "Deleting {0} item(s) of {1} from database", list.Count, typeof(T));
            // All keys are deleted within one lock hold, with one manager call per key.
            lock (DatabaseLock) { foreach (var item in list) DatabaseManager.Delete<T>(item); }
        }

        /// <summary>
        /// Settings reads and writes take SettingsLock only, independent of database traffic.
        /// </summary>
        public T ReadSetting<T>(string key)
        {
            lock (SettingsLock)
            {
                return SettingsManager.ReadSetting<T>(key);
            }
        }

        public void SaveSetting<T>(string key, T value)
        {
            lock (SettingsLock)
            {
                SettingsManager.SaveSetting(key, value);
            }
        }

        public void RemoveSetting(string key)
        {
            lock (SettingsLock)
            {
                SettingsManager.RemoveSetting(key);
            }
        }

        public T Find<T>(Expression<Func<T, bool>> predicate) where T : class, IStorageModel, new()
        {
            lock (DatabaseLock) { DatabaseManager.CreateTable<T>(); }
            // Writes no log entry, unlike the other database operations.
            lock (DatabaseLock) { return DatabaseManager.Find(predicate); }
        }
    }
}
