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
        Reference,
        /// <summary>The copy gets a copy of the whole value.</summary>
        Full,
        /// <summary>The copy gets the member's default value.</summary>
        Empty,
        /// <summary>The copy gets its own copy of the value (a plain value as it is).</summary>
        DuplicateSafely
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
    /// An object whose [DefaultSerialization] properties and fields are its stored content. Clone copies them, deep
    /// where the member says so (cloneable values are cloned), and leaves out those not to be copied.
    /// </summary>
    public abstract class GenericObject2 : ICloneable
    {
        private PropertyInfo[] StoredProperties => GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(p => p.IsDefined(typeof(DefaultSerializationAttribute), true)).ToArray();

        /// <summary>The stored fields, those of the base classes included.</summary>
        private FieldInfo[] StoredFields
        {
            get
            {
                var fields = new System.Collections.Generic.List<FieldInfo>();
                for (Type type = GetType(); type != null && type != typeof(GenericObject2); type = type.BaseType)
                    fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsDefined(typeof(DefaultSerializationAttribute), false)));
                return fields.ToArray();
            }
        }

        public virtual object Clone()
        {
            GenericObject2 clone = (GenericObject2)Activator.CreateInstance(GetType(), true);
            foreach (PropertyInfo property in StoredProperties)
            {
                object value;
                if (CopyValue(property, property.GetValue(this), out value))
                    property.SetValue(clone, value);
            }
            foreach (FieldInfo field in StoredFields)
            {
                object value;
                if (CopyValue(field, field.GetValue(this), out value))
                    field.SetValue(clone, value);
            }
            clone.AfterClone();
            return clone;
        }

        /// <summary>The member's value for the copy, as its duplication says; false where the copy keeps its own (new) value.</summary>
        private static bool CopyValue(MemberInfo member, object value, out object copy)
        {
            DefaultDuplicationAttribute duplication = (DefaultDuplicationAttribute)member.GetCustomAttribute(typeof(DefaultDuplicationAttribute), true);
            copy = value;
            if (duplication != null && (duplication.Method == DuplicationMethod.NoCopy || duplication.Method == DuplicationMethod.Empty))
                return false;
            if (duplication != null && (duplication.Method == DuplicationMethod.Deep || duplication.Method == DuplicationMethod.Clone || duplication.Method == DuplicationMethod.Complex || duplication.Method == DuplicationMethod.Full || duplication.Method == DuplicationMethod.DuplicateSafely))
                copy = DeepCopy(value);
            return true;
        }

        /// <summary>Called on the copy once Clone has filled it.</summary>
        public virtual void AfterClone()
        {
        }

        /// <summary>Called once the archive has filled the object.</summary>
        public virtual void AfterDeserialize()
        {
        }

        /// <summary>Called before the archive writes the object.</summary>
        public virtual void BeforeSerialize()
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
            var values = StoredProperties.ToDictionary(p => ((DefaultSerializationAttribute)p.GetCustomAttribute(typeof(DefaultSerializationAttribute), true)).Keyword, p => p.GetValue(this));
            foreach (FieldInfo field in StoredFields)
                values[((DefaultSerializationAttribute)field.GetCustomAttribute(typeof(DefaultSerializationAttribute), false)).Keyword] = field.GetValue(this);
            return values;
        }
    }
}
