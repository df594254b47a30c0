namespace _3S.ElreVia.DeviceEditorCIP {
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
                    resourceMan = new global::System.Resources.ResourceManager("_3S.ElreVia.DeviceEditorCIP.Strings", typeof(Strings).Assembly);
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

        internal static string CompileErrorConfigurationVersionMismatch {
            get {
                return ResourceManager.GetString("CompileErrorConfigurationVersionMismatch", resourceCulture);
            }
        }

        internal static string CompileErrorMaxInputChannelsReached {
            get {
                return ResourceManager.GetString("CompileErrorMaxInputChannelsReached", resourceCulture);
            }
        }

        internal static string CompileErrorMaxInputChannelsReachedWithAssemID {
            get {
                return ResourceManager.GetString("CompileErrorMaxInputChannelsReachedWithAssemID", resourceCulture);
            }
        }

        internal static string CompileErrorMaxOutputChannelsReached {
            get {
                return ResourceManager.GetString("CompileErrorMaxOutputChannelsReached", resourceCulture);
            }
        }

        internal static string CompileErrorMaxOutputChannelsReachedWithAssemID {
            get {
                return ResourceManager.GetString("CompileErrorMaxOutputChannelsReachedWithAssemID", resourceCulture);
            }
        }

        internal static string EDSFileNotFound {
            get {
                return ResourceManager.GetString("EDSFileNotFound", resourceCulture);
            }
        }

        internal static string ErrorDuplicateIP {
            get {
                return ResourceManager.GetString("ErrorDuplicateIP", resourceCulture);
            }
        }

        internal static string ErrorExportEDS {
            get {
                return ResourceManager.GetString("ErrorExportEDS", resourceCulture);
            }
        }

        internal static string ErrorMaximalIOSizeExceeded {
            get {
                return ResourceManager.GetString("ErrorMaximalIOSizeExceeded", resourceCulture);
            }
        }

        internal static string ErrorRPI {
            get {
                return ResourceManager.GetString("ErrorRPI", resourceCulture);
            }
        }

        internal static string ErrorSaveParameters {
            get {
                return ResourceManager.GetString("ErrorSaveParameters", resourceCulture);
            }
        }

        internal static string ExportEDSDevdescMissing {
            get {
                return ResourceManager.GetString("ExportEDSDevdescMissing", resourceCulture);
            }
        }

        internal static string GenericConnection {
            get {
                return ResourceManager.GetString("GenericConnection", resourceCulture);
            }
        }

        internal static string MaximalIoSizeExceeded {
            get {
                return ResourceManager.GetString("MaximalIoSizeExceeded", resourceCulture);
            }
        }

        internal static string TreetableColumnAttribute {
            get {
                return ResourceManager.GetString("TreetableColumnAttribute", resourceCulture);
            }
        }

        internal static string TreetableColumnBitLength {
            get {
                return ResourceManager.GetString("TreetableColumnBitLength", resourceCulture);
            }
        }

        internal static string TreetableColumnClass {
            get {
                return ResourceManager.GetString("TreetableColumnClass", resourceCulture);
            }
        }

        internal static string TreetableColumnDataType {
            get {
                return ResourceManager.GetString("TreetableColumnDataType", resourceCulture);
            }
        }

        internal static string TreetableColumnDefault {
            get {
                return ResourceManager.GetString("TreetableColumnDefault", resourceCulture);
            }
        }

        internal static string TreetableColumnHelpString {
            get {
                return ResourceManager.GetString("TreetableColumnHelpString", resourceCulture);
            }
        }

        internal static string TreetableColumnInstance {
            get {
                return ResourceManager.GetString("TreetableColumnInstance", resourceCulture);
            }
        }

        internal static string TreetableColumnMaximum {
            get {
                return ResourceManager.GetString("TreetableColumnMaximum", resourceCulture);
            }
        }

        internal static string TreetableColumnMinimum {
            get {
                return ResourceManager.GetString("TreetableColumnMinimum", resourceCulture);
            }
        }

        internal static string TreetableColumnName {
            get {
                return ResourceManager.GetString("TreetableColumnName", resourceCulture);
            }
        }

        internal static string TreetableColumnType {
            get {
                return ResourceManager.GetString("TreetableColumnType", resourceCulture);
            }
        }

        internal static string TreetableDataTypeColumn {
            get {
                return ResourceManager.GetString("TreetableDataTypeColumn", resourceCulture);
            }
        }

        internal static string TreetableParameterColumn {
            get {
                return ResourceManager.GetString("TreetableParameterColumn", resourceCulture);
            }
        }

        internal static string TreetableValueColumn {
            get {
                return ResourceManager.GetString("TreetableValueColumn", resourceCulture);
            }
        }

        internal static string UnusedChannel {
            get {
                return ResourceManager.GetString("UnusedChannel", resourceCulture);
            }
        }

        internal static string keyEDSFileNotFound {
            get {
                return ResourceManager.GetString("keyEDSFileNotFound", resourceCulture);
            }
        }
    }
}
