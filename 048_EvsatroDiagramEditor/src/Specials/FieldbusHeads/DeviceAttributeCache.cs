namespace Evsatro.DiagramEditor.Specials.FieldbusHeads
{
    using System.Collections.Generic;

    using CodeObject;

    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// The attributes of the devices' descriptions, read once per device identification and name.
    /// </summary>
    public class DeviceAttributeCache
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>Gets the value of a device's attribute; null when the stub is no device or the device has no such attribute.</summary>
        public string GetAttributeValue(IMetaObjectStub deviceStub, string attributeName)
        {
            var identification = deviceStub?.GetDeviceIdentification();
            if (identification == null)
            {
                return null;
            }

            string key = identification.Type + "/" + identification.Id + "/" + identification.Version + "/" + attributeName;
            lock (this.values)
            {
                if (!this.values.TryGetValue(key, out string value))
                {
                    value = deviceStub.To<IDeviceObject>(false)?.Attributes[attributeName];
                    this.values[key] = value;
                }

                return value;
            }
        }
    }
}
