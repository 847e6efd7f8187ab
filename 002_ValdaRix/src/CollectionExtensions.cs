using System.Collections.Generic;
using System.Linq;

public static class CollectionExtensions
{
    /// <summary>
    /// Adds each value that the list, as filled so far, does not hold by the comparer.
    /// </summary>
    public static void AddRangeDistinct<T>(this List<T> list, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        foreach (var value in values)
        {
            if (!list.Contains(value, comparer))
            {
                list.Add(value);
            }
        }
    }
}
