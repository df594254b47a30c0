using System.Runtime.Serialization.Formatters.Binary;

namespace Evsatro.Utilities
{
    using System;
    using System.IO;

    /// <summary>
    /// Clones objects serializing them to the memory.
    /// </summary>
    public static class ObjectCloner
    {
        /// <summary>
        /// Clones a value to a new instance.
        /// </summary>
        /// <typeparam name="T">Type of the value to clone.</typeparam>
        /// <param name="value">Value to clone.</param>
        /// <returns>Clone of the value.</returns>
        public static T Clone<T>(T value)
        {
            // Boxing sends value types through the same serialization path. A null value throws
            // NullReferenceException at GetType.
            return (T)Clone((object)value);
        }

        /// <summary>
        /// Clones a value to a new instance.
        /// </summary>
        /// <param name="value">Value to clone.</param>
        /// <returns>Clone of the value.</returns>
        public static object Clone(object value)
        {
            // Only the runtime type's Serializable flag is checked here. Non-serializable members
            // deeper in the graph fail later, inside Serialize.
            var type = value.GetType();
            if (!type.IsSerializable)
            {
                throw new NotImplementedException("The origin object must be Serializable to can use this method.");
            }

            using (var stream = new MemoryStream())
            {
                // BinaryFormatter copies the whole object graph, so shared references within the
                // graph stay shared in the clone.
                var f = new BinaryFormatter();
                f.Serialize(stream, value);                    // Serialize to memory stream.
                stream.Seek(0, SeekOrigin.Begin);              // Don't forget to set seek in origin memory stream.
                return f.Deserialize(stream);                  // Deserialize from memory stream.
            }
        }
    }
}
