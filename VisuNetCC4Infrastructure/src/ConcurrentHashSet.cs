using System.Collections.Concurrent;

namespace VisuNetCC4.Infrastructure
{
    /// <summary>
    /// A set that several threads may change at once.
    /// </summary>
    public class ConcurrentHashSet<T>
    {
        private readonly ConcurrentDictionary<T, byte> items = new ConcurrentDictionary<T, byte>();

        public bool Add(T item) => items.TryAdd(item, 0);

        public bool Remove(T item) => items.TryRemove(item, out _);

        public bool Contains(T item) => items.ContainsKey(item);

        public void Clear() => items.Clear();
    }
}
