// Stand-in for the host platform's Puzzle.Predefine.Utilities and the IHierarchyData marker.
using System;
using System.Collections.Generic;

namespace Puzzle.Predefine.Utilities
{
    public static class Utility
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}

namespace Puzzle.Predefine
{
    /// <summary>
    /// Marks a row of a tree; nothing calls through it.
    /// </summary>
    public interface IHierarchyData<T>
    {
    }
}
