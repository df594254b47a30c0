using System;
using System.Reflection;
using _3S.ElreVia.Core.Device;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Names the device a binding class belongs to by its identification id, given as text or as
    /// the value of a static field or property of another type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class DeviceBindAttribute : Attribute
    {
        private readonly Type _idSource;
        private readonly string _id;

        public DeviceBindAttribute(string deviceId)
            : this(deviceId, null)
        {
        }

        public DeviceBindAttribute(string deviceId, string moduleId)
        {
            _id = deviceId;
            ModuleId = moduleId;
        }

        /// <summary>
        /// The id is the value of the static member <paramref name="memberName"/> of <paramref name="idSource"/>.
        /// </summary>
        public DeviceBindAttribute(Type idSource, string memberName)
            : this(idSource, memberName, null)
        {
        }

        public DeviceBindAttribute(Type idSource, string memberName, string moduleId)
        {
            _idSource = idSource;
            _id = memberName;
            ModuleId = moduleId;
        }

        /// <summary>
        /// Gets the device identification id the binding applies to.
        /// </summary>
        public string DeviceId
        {
            get
            {
                if (_idSource == null)
                {
                    return _id;
                }

                const BindingFlags Flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
                FieldInfo member = _idSource.GetField(_id, Flags);
                object value = member != null ? member.GetValue(null) : _idSource.GetProperty(_id, Flags)?.GetValue(null, null);
                return value?.ToString();
            }
        }

        public string ModuleId { get; }

        public bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            // A module id binds the modules of that id; an empty one, the device itself.
            return deviceIdentification != null && string.Equals(deviceIdentification.Id, DeviceId, StringComparison.OrdinalIgnoreCase)
                && (ModuleId == null || ModuleId == ((deviceIdentification as IModuleIdentification)?.ModuleId ?? string.Empty));
        }
    }
}
