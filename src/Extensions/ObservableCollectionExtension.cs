/*
 * Adds each item of a sequence to an ObservableCollection one at a time, raising one collection
 * change per item. The sequence is copied to a list first, so passing the collection itself does
 * not fail in the middle of enumeration.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObraTec.Extensions
{
    public static class ObservableCollectionExtension
    {
        public static void AddRange<T>(this ObservableCollection<T> Collection, IEnumerable<T> ItemsToAdd)
        {
            ItemsToAdd.ToList().ForEach(Collection.Add);
        }
    }
}
