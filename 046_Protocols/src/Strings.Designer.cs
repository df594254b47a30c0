namespace Protocols {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Protocols.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string DeviceCategory_Iec104 {
            get {
                return ResourceManager.GetString("DeviceCategory_Iec104", resourceCulture);
            }
        }

        internal static string DeviceCategory_Iec104Ethernet {
            get {
                return ResourceManager.GetString("DeviceCategory_Iec104Ethernet", resourceCulture);
            }
        }

        internal static string DeviceCategory_Iec104EthernetClient {
            get {
                return ResourceManager.GetString("DeviceCategory_Iec104EthernetClient", resourceCulture);
            }
        }

        internal static string DeviceCategory_Iec104EthernetServer {
            get {
                return ResourceManager.GetString("DeviceCategory_Iec104EthernetServer", resourceCulture);
            }
        }
    }
}
