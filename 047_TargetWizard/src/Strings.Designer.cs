namespace TargetWizard {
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
                    resourceMan = new global::System.Resources.ResourceManager("TargetWizard.Strings", typeof(Strings).Assembly);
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

        internal static string EthernetInterfaceText {
            get {
                return ResourceManager.GetString("EthernetInterfaceText", resourceCulture);
            }
        }

        internal static string SerialInterfaceText {
            get {
                return ResourceManager.GetString("SerialInterfaceText", resourceCulture);
            }
        }

        internal static string CanInterfaceText {
            get {
                return ResourceManager.GetString("CanInterfaceText", resourceCulture);
            }
        }

        internal static string MemoryCardInterfaceText {
            get {
                return ResourceManager.GetString("MemoryCardInterfaceText", resourceCulture);
            }
        }

        internal static string UsbPortText {
            get {
                return ResourceManager.GetString("UsbPortText", resourceCulture);
            }
        }

        internal static string SDI12InterfaceText {
            get {
                return ResourceManager.GetString("SDI12InterfaceText", resourceCulture);
            }
        }

        internal static string DigitalInputText {
            get {
                return ResourceManager.GetString("DigitalInputText", resourceCulture);
            }
        }

        internal static string DigitalOutputText {
            get {
                return ResourceManager.GetString("DigitalOutputText", resourceCulture);
            }
        }

        internal static string AnalogInputViText {
            get {
                return ResourceManager.GetString("AnalogInputViText", resourceCulture);
            }
        }

        internal static string AnalogInputIText {
            get {
                return ResourceManager.GetString("AnalogInputIText", resourceCulture);
            }
        }

        internal static string AnalogInputRtdTex {
            get {
                return ResourceManager.GetString("AnalogInputRtdTex", resourceCulture);
            }
        }

        internal static string AnalogOutputViText {
            get {
                return ResourceManager.GetString("AnalogOutputViText", resourceCulture);
            }
        }

        internal static string RetainPersistantText {
            get {
                return ResourceManager.GetString("RetainPersistantText", resourceCulture);
            }
        }

        internal static string Fieldbus_None {
            get {
                return ResourceManager.GetString("Fieldbus_None", resourceCulture);
            }
        }

        internal static string GetPouGroups_MainGroup {
            get {
                return ResourceManager.GetString("GetPouGroups_MainGroup", resourceCulture);
            }
        }

        internal static string GetPouGroups_MainGroupInfo {
            get {
                return ResourceManager.GetString("GetPouGroups_MainGroupInfo", resourceCulture);
            }
        }

        internal static string UnexpectedValue {
            get {
                return ResourceManager.GetString("UnexpectedValue", resourceCulture);
            }
        }
    }
}
