// Stand-in for the host platform: small functional helpers on enumerations.
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Utilities
{
    public static class Fun
    {
        public static int Count(IEnumerable items)
        {
            int n = 0;
            foreach (object item in items)
                n++;
            return n;
        }

        public static bool IsEmpty(this IEnumerable items)
        {
            foreach (object item in items)
                return false;
            return true;
        }
   
        /// <summary>Each item mapped, lazily.</summary>
        public static IEnumerable<TOut> Map<TIn, TOut>(Func<TIn, TOut> map, IEnumerable<TIn> items)
        {
            foreach (TIn item in items)
                yield return map(item);
        }

        /// <summary>The first item; throws where there is none.</summary>
        public static T First<T>(IEnumerable<T> items)
        {
            foreach (T item in items)
                return item;
            throw new InvalidOperationException("The sequence is empty.");
        }

        /// <summary>The item at the index (counted from 0); throws where there are fewer items.</summary>
        public static T Nth<T>(int index, IEnumerable<T> items)
        {
            int i = 0;
            foreach (T item in items)
            {
                if (i++ == index)
                    return item;
            }
            throw new ArgumentOutOfRangeException("index");
        }

        /// <summary>Whether an item fulfils the predicate.</summary>
        public static bool Exists<T>(IEnumerable<T> items, Predicate<T> predicate)
        {
            foreach (T item in items)
            {
                if (predicate(item))
                    return true;
            }
            return false;
        }

        /// <summary>The first item that fulfils the predicate; the type's default where none does.</summary>
        public static T Find<T>(Predicate<T> predicate, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                if (predicate(item))
                    return item;
            }
            return default(T);
        }
    }
}
