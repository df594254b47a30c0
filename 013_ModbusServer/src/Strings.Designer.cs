namespace Modbus.Server {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Modbus.Server.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ModbusDataType_Coil {
            get {
                return ResourceManager.GetString("ModbusDataType_Coil", resourceCulture);
            }
        }

        internal static string ModbusDataType_InputStatus {
            get {
                return ResourceManager.GetString("ModbusDataType_InputStatus", resourceCulture);
            }
        }

        internal static string ModbusDataType_HoldingRegister {
            get {
                return ResourceManager.GetString("ModbusDataType_HoldingRegister", resourceCulture);
            }
        }

        internal static string ModbusDataType_InputRegister {
            get {
                return ResourceManager.GetString("ModbusDataType_InputRegister", resourceCulture);
            }
        }
    }
}
