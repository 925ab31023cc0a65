// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.Data.WPF): the enumerable
// extensions.
using System;
using System.Collections.Generic;

namespace Syncfusion.Data.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each item in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}
