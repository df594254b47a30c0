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

        internal static string ConstantVerifier_FullMessage {
            get {
                return ResourceManager.GetString("ConstantVerifier_FullMessage", resourceCulture);
            }
        }

        internal static string ConstantVerifier_ShortMessage {
            get {
                return ResourceManager.GetString("ConstantVerifier_ShortMessage", resourceCulture);
            }
        }

        internal static string DataTypeVerifierCoilInputStatus_FullMessage {
            get {
                return ResourceManager.GetString("DataTypeVerifierCoilInputStatus_FullMessage", resourceCulture);
            }
        }

        internal static string DataTypeVerifierCoilInputStatus_ShortMessage {
            get {
                return ResourceManager.GetString("DataTypeVerifierCoilInputStatus_ShortMessage", resourceCulture);
            }
        }

        internal static string DataTypeVerifierInputRegisterHoldingRegister_FullMessage {
            get {
                return ResourceManager.GetString("DataTypeVerifierInputRegisterHoldingRegister_FullMessage", resourceCulture);
            }
        }

        internal static string DataTypeVerifierInputRegisterHoldingRegister_ShortMessage {
            get {
                return ResourceManager.GetString("DataTypeVerifierInputRegisterHoldingRegister_ShortMessage", resourceCulture);
            }
        }

        internal static string ModbusServer_GeneralParameters {
            get {
                return ResourceManager.GetString("ModbusServer_GeneralParameters", resourceCulture);
            }
        }

        internal static string ModbusServerMapping_AbsoluteAddress {
            get {
                return ResourceManager.GetString("ModbusServerMapping_AbsoluteAddress", resourceCulture);
            }
        }

        internal static string ModbusServerMapping_Range {
            get {
                return ResourceManager.GetString("ModbusServerMapping_Range", resourceCulture);
            }
        }
    }
}
