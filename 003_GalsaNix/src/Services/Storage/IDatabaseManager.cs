using System;
using System.Collections.Generic;
using System.Linq.Expressions;


namespace GalsaNix.Services.Storage
{
    /// <summary>
    /// Database manager for managing internal sqlite database on the phone
    /// </summary>
    public interface IDatabaseManager
    {
        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        void CreateTable<T>() where T : IStorageModel, new();

        /// <summary>
        /// Finds the specified data.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="predicate">The prediction for searching.</param>
        /// <returns>The found entity</returns>
        T Find<T>(Expression<Func<T, bool>> predicate) where T : class, IStorageModel, new();

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <returns>The list of the entities</returns>
        IEnumerable<T> GetAll<T>() where T : class, IStorageModel, new();

        /// <summary>
        /// Inserts the storage model.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        void Insert<T>(T data) where T : IStorageModel, new();

        /// <summary>
        /// Deletes the specified data.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        void Delete<T>(T data) where T : IStorageModel, new();

        /// <summary>
        /// Deletes the specified data.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        /// <param name="id">The identifier.</param>
        void Delete<T>(int id) where T : IStorageModel, new();

        /// <summary>
        /// Deletes all.
        /// </summary>
        /// <typeparam name="T">Type of the entity</typeparam>
        void DeleteAll<T>() where T : IStorageModel, new();
    }
}
