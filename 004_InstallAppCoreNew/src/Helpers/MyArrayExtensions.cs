/*
 * Splits an array into consecutive lazy chunks of a given size; the last chunk holds the
 * remainder.
 */
using System.Collections.Generic;
using System.Linq;

namespace InstallApp.CoreNew.Helpers
{
    public static class MyArrayExtensions
    {
        public static IEnumerable<IEnumerable<T>> Split<T>(this T[] array, int size)
        {
            // Float division rounds the count up: length 5 with size 2 gives 2.5, so i runs 0, 1,
            // 2 and yields chunks of 2, 2 and 1.
            for (var i = 0; i < (float) array.Length / size; i++)
            {
                yield return array.Skip(i * size).Take(size);
            }
        }
    }
}
