using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;

namespace GalsaNix.Services.Storage
{
     class DatabaseManager : IDatabaseManager
     {
	    private const int LATEST_DATABASE_VERSION = 1;
	    private readonly SQLiteConnection DatabaseConnection;

		public static readonly string[] QUERIES_0_TO_1 = {
                                            "ALTER TABLE AccessLogModel RENAME TO tmp;",
											@"CREATE TABLE ""AccessLogModel"" (""id"" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, ""BluetoothAddress"" varchar , ""Message"" varchar , ""Type"" integer , ""Date"" integer , ""UserId"" integer);",
                                            "INSERT INTO AccessLogModel(BluetoothAddress, Message, TYPE, \"Date\", UserId) SELECT BluetoothAddress, Message, TYPE, \"Date\", UserId FROM tmp;",
                                            "DROP TABLE tmp;", "PRAGMA user_version = 1" };
    
	    public DatabaseManager(SQLiteConnection sqLiteConnection)
	    {
		    DatabaseConnection = sqLiteConnection;
            // Counting tables is what tells a new file apart from an existing one.
            if (DatabaseConnection.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type='table'") > 0)
		    {
				UpgradeDatabaseIfNecessary();
			}
			else
			{
			    // New databases start at the latest version, so tables created later by
			    // CreateTable are never migrated.
			    SetDatabaseToVersion(LATEST_DATABASE_VERSION);
			}
	    }

	    public void CreateTable<T>() where T : IStorageModel, new()
	    {
		    DatabaseConnection.CreateTable<T>();
	    }

	    public IEnumerable<T> GetAll<T>() where T: class, IStorageModel, new()
	    {
		    return DatabaseConnection.Table<T>();
	    }

	    public void Insert<T>(T data) where T : IStorageModel, new()
	    {
		    DatabaseConnection.Insert(data);
	    }

	    public void Delete<T>(T data) where T : IStorageModel, new()
	    {
		    DatabaseConnection.Delete(data);
	    }

		public void Delete<T>(int id) where T : IStorageModel, new()
		{
			DatabaseConnection.Delete<T>(id);
		}

		public void DeleteAll<T>() where T : IStorageModel, new()
	    {
			DatabaseConnection.DeleteAll<T>();
	    }

	    public T Find<T>(Expression<Func<T, bool>> predicate) where T : class, IStorageModel, new()
	    {
		    return DatabaseConnection.Find<T>(predicate);
	    }

	    private int GetDatabaseVersion()
	    {
		    try
		    {
				return DatabaseConnection.ExecuteScalar<int>("PRAGMA user_version");
		    }
		    catch (Exception)
		    {
			    // A failed read counts as version 0, which triggers the full migration.
			    return 0;
		    }
	    }

	    private void SetDatabaseToVersion(int version)
	    {
		    DatabaseConnection.Execute("PRAGMA user_version = " + version);
	    }

	    /// <summary>
	    /// Reads the version again after each step. This relies on every query set ending by
	    /// raising user_version.
	    /// </summary>
	    private void UpgradeDatabaseIfNecessary()
	    {
		    while (true)
		    {
			    int dbVersion = GetDatabaseVersion();
			    if (dbVersion >= LATEST_DATABASE_VERSION) break;

				string[] queries = new string[0];
			    if (dbVersion == 0)
			    {
				    queries = QUERIES_0_TO_1;
			    }

			    UpgradeDb(queries);
		    }
	    }

	    /// <summary>
	    /// Runs the statements in order, and each one depends on the one before.
	    /// </summary>
	    private void UpgradeDb(string[] queries)
	    {
		    foreach (string query in queries)
		    {
				DatabaseConnection.Execute(query);
		    }
	    }
    }
}
