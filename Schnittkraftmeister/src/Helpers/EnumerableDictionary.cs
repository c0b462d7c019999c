using System.Collections.Generic;

namespace Schnittkraftmeister.Helpers
{
    /// <summary>
    /// The dictionary type the shared code hands between its parts; enumerates its key value pairs.
    /// </summary>
    public class EnumerableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public EnumerableDictionary(int capacity) : base(capacity) { }
    }
}
