using System.Collections.Generic;

namespace Schnittkraftmeister.Helpers
{
    /// <summary>
    /// The list type the shared code hands between its parts; enumerable for LINQ.
    /// </summary>
    public class EnumerableList<T> : List<T>
    {
        public EnumerableList() { }

        public EnumerableList(int capacity) : base(capacity) { }

        public EnumerableList(IEnumerable<T> collection) : base(collection) { }
    }
}
