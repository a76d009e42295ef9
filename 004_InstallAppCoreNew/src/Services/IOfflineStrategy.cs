/*
 * Gets a value either from an async web fetch or from a synchronous database read.
 */
using System;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IOfflineStrategy
    {
        Task<T> Get<T>(Func<Task<T>> downloadFromWeb, Func<T> downloadFromDatabase);
    }
}
