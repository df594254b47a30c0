using System;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Keeps computed values for the length of a scope: inside <see cref="Start"/>'s scope,
    /// <see cref="GetValue{TKey, TValue}"/> computes a value once per key and function; outside any
    /// scope it computes it each time. Scopes nest; the values go when the outermost one ends.
    /// </summary>
    public static class TempCache
    {
        [ThreadStatic]
        private static Dictionary<(object Function, object Key), object> _values;

        [ThreadStatic]
        private static int _depth;

        public static IDisposable Start()
        {
            if (_depth++ == 0)
            {
                _values = new Dictionary<(object Function, object Key), object>();
            }

            return new Scope();
        }

        public static TValue GetValue<TKey, TValue>(TKey key, Func<TKey, TValue> create)
        {
            if (_values == null)
            {
                return create(key);
            }

            var cacheKey = ((object)create.Method, (object)key);
            if (!_values.TryGetValue(cacheKey, out object value))
            {
                value = create(key);
                _values[cacheKey] = value;
            }

            return (TValue)value;
        }

        private sealed class Scope : IDisposable
        {
            private bool _disposed;

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                if (--_depth == 0)
                {
                    _values = null;
                }
            }
        }
    }
}
