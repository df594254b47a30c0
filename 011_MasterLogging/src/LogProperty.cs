/*
 * A name and a non-null value attached to entries, with value equality: two properties with equal
 * names and equal values compare equal.
 */
using NetExtensions;
using System;

namespace MasterLogging
{
    public readonly struct LogProperty : IEquatable<LogProperty>
    {
        public LogProperty(string name, object value)
        {
            Contracts.RequireArgNotNull(name, nameof(name));
            Contracts.RequireArgNotNull(value, nameof(value));

            this.Name = name;
            this.Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        public static LogProperty ToLogProperty((string name, object value) value)
            => new LogProperty(value.name, value.value);

        /// <summary>
        /// Lets callers pass a tuple such as ("count", 3) where a LogProperty is expected; the
        /// value is boxed into object.
        /// </summary>
        public static implicit operator LogProperty((string name, object value) value) => ToLogProperty(value);

        public override string ToString() => $"{this.Name}={this.Value}";

        /// <summary>
        /// Null or any other type is unequal; a LogProperty is compared through ==, which calls
        /// Equals(LogProperty).
        /// </summary>
        public override bool Equals(object? obj) => (obj is null)
            ? false
            : (obj is LogProperty property) ? this == property : false;

        /// <summary>
        /// Values are compared with object.Equals, so an int 3 matches an int 3, but not a long 3.
        /// </summary>
        public bool Equals(LogProperty other)
            => this.Name == other.Name && object.Equals(this.Value, other.Value);

        /// <summary>
        /// Hashes the name and value together, consistent with Equals.
        /// </summary>
        public override int GetHashCode() => (this.Name, this.Value).GetHashCode();

        public static bool operator ==(LogProperty left, LogProperty right) => left.Equals(right);

        public static bool operator !=(LogProperty left, LogProperty right) => !(left == right);
    }
}
