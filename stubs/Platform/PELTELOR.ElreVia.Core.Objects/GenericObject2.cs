// Stand-in for the host platform: the base of objects the host archive stores, and the attributes that say
// which properties are stored and how they are duplicated. They stand in Core.Objects, where every caller looks
// (the archive objects' files import Core.Storage next to it, which holds nothing they call).
using System;
using System.Linq;
using System.Reflection;

namespace PELTELOR.ElreVia.Core.Objects
{
    public enum DuplicationMethod
    {
        Shallow,
        Deep,
        Clone,
        NoCopy,
        Copy,
        Complex,
        Reference
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class StorageVersionAttribute : Attribute
    {
        public StorageVersionAttribute(string stVersion)
        {
            Version = new Version(stVersion);
        }

        public Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DefaultSerializationAttribute : Attribute
    {
        public DefaultSerializationAttribute(string stKeyword)
        {
            Keyword = stKeyword;
        }

        public string Keyword { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DefaultDuplicationAttribute : Attribute
    {
        public DefaultDuplicationAttribute(DuplicationMethod method)
        {
            Method = method;
        }

        public DuplicationMethod Method { get; }
    }

    /// <summary>The value a stored member has when the archive holds none.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class StorageDefaultValueAttribute : Attribute
    {
        public StorageDefaultValueAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>
    /// An object whose [DefaultSerialization] properties are its stored content. Clone copies them, deep where the
    /// property says so (cloneable values are cloned).
    /// </summary>
    public abstract class GenericObject2 : ICloneable
    {
        private PropertyInfo[] StoredProperties => GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(p => p.IsDefined(typeof(DefaultSerializationAttribute), true)).ToArray();

        public virtual object Clone()
        {
            GenericObject2 clone = (GenericObject2)Activator.CreateInstance(GetType(), true);
            foreach (PropertyInfo property in StoredProperties)
            {
                object value = property.GetValue(this);
                DefaultDuplicationAttribute duplication = (DefaultDuplicationAttribute)property.GetCustomAttribute(typeof(DefaultDuplicationAttribute), true);
                if (duplication != null && duplication.Method == DuplicationMethod.NoCopy)
                    continue;
                if (duplication != null && (duplication.Method == DuplicationMethod.Deep || duplication.Method == DuplicationMethod.Clone || duplication.Method == DuplicationMethod.Complex))
                    value = DeepCopy(value);
                property.SetValue(clone, value);
            }
            clone.AfterClone();
            return clone;
        }

        /// <summary>Called on the copy once Clone has filled it.</summary>
        public virtual void AfterClone()
        {
        }

        /// <summary>Called once the archive has filled the object.</summary>
        public virtual void AfterDeserialize()
        {
        }

        private static object DeepCopy(object value)
        {
            object[] array = value as object[];
            if (array != null)
                return array.Select(DeepCopy).ToArray();
            ICloneable cloneable = value as ICloneable;
            return cloneable != null ? cloneable.Clone() : value;
        }

        /// <summary>The stored content by keyword.</summary>
        public System.Collections.Generic.IDictionary<string, object> GetStoredValues()
        {
            return StoredProperties.ToDictionary(p => ((DefaultSerializationAttribute)p.GetCustomAttribute(typeof(DefaultSerializationAttribute), true)).Keyword, p => p.GetValue(this));
        }
    }
}
