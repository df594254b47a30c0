/*
 * Wraps a key and a display string so that entries compare and sort by key alone, ignoring the
 * string. Equality and hashing go through the key's own Equals and GetHashCode, while ordering
 * goes through the comparer supplied at construction.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;

using CommunityToolkit.Diagnostics;

#endregion


namespace Evsatro.DiagramEditor.Wizard.Services.Common
{
    [DebuggerDisplay("{GetType().Name}: [{Key}] {Value}")]
    public class BaseEntry<TKey> : IBaseEntry<TKey>, IEquatable<IBaseEntry<TKey>>, IComparable<IBaseEntry<TKey>>
    {
        /// <summary>
        /// The comparer must not be null; it is used only for ordering, never for equality.
        /// </summary>
        public BaseEntry(TKey key, string value, IComparer<TKey> comparer)
        {
            Guard.IsNotNull(comparer, nameof(comparer));
            Key = key;
			Value = value;

            this.comparer = comparer;
        }


        public TKey Key { get; }
		public string Value { get; }


        /// <summary>
        /// Two null operands are equal; otherwise the left operand's key-based Equals decides.
        /// </summary>
        public static bool operator ==(BaseEntry<TKey> left, BaseEntry<TKey> right)
        {
            if (left is null)
            {
                return (right is null);
            }

            return left.Equals((IBaseEntry<TKey>)right);
        }
        public static bool operator !=(BaseEntry<TKey> left, BaseEntry<TKey> right)
        {
            return !(left == right);
        }
        /// <summary>
        /// A null entry sorts before any non-null one, so null &lt; entry is true and entry &lt;
        /// null goes to CompareTo.
        /// </summary>
        public static bool operator <(BaseEntry<TKey> left, BaseEntry<TKey> right)
        {
            if (left is null)
            {
                return (right is not null);
            }

            return left.CompareTo(right) < 0;
        }
        public static bool operator <=(BaseEntry<TKey> left, BaseEntry<TKey> right)
        {
            if (left is null)
            {
                return true;
            }

            return left.CompareTo(right) <= 0;
        }
        public static bool operator >(BaseEntry<TKey> left, BaseEntry<TKey> right)
        {
            if (left is null)
            {
                return false;
            }

            return left.CompareTo(right) > 0;
        }
        /// <summary>
        /// With a null left operand this is true only when the right is also null.
        /// </summary>
        public static bool operator >=(BaseEntry<TKey> left, BaseEntry<TKey> right)
        {
            if (left is null)
            {
                return (right is null);
			}

            return left.CompareTo(right) >= 0;
        }


        /// <summary>
        /// The comparer decides order while Key.Equals decides equality, so two keys it ranks as 0
        /// can still be unequal.
        /// </summary>
        public int CompareTo(IBaseEntry<TKey> other)
        {
            return comparer.Compare(Key, other.Key);
		}

        public bool Equals(IBaseEntry<TKey> other)
        {
            if (other == null)
            {
                return false;
            }

            return Key.Equals(other.Key);
        }

        /// <summary>
        /// Hashes the key only, matching key-based equality, so entries with the same key and
        /// different values collide.
        /// </summary>
        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj is not BaseEntry<TKey> other)
            {
                return false;
            }

            // The runtime type of obj must be exactly BaseEntry<TKey>, so any derived-type
            // instance passed in returns false here.
            if (typeof(BaseEntry<TKey>) != other.GetType())
            {
                return false;
            }

            return Equals((IBaseEntry<TKey>)other);
        }


        #region Private Fields

        private readonly IComparer<TKey> comparer;

        #endregion
    }
}
