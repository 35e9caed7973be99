// Stands in for Syncfusion.Data.Extensions.FunctionalExtensions.MoveTo: moves one item of a list to another index.
using System.Collections.Generic;

namespace Syncfusion.Data.Extensions
{
    public static class FunctionalExtensions
    {
        public static void MoveTo<T>(this IList<T> list, int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex) return;
            var item = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, item);
        }
    }
}
