namespace ProjectUpdate.Resources {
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
                    resourceMan = new global::System.Resources.ResourceManager("ProjectUpdate.Resources.Strings", typeof(Strings).Assembly);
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

        internal static string BackupProjectError {
            get {
                return ResourceManager.GetString("BackupProjectError", resourceCulture);
            }
        }

        internal static string ProjectUpdateForm_UnknownVersion {
            get {
                return ResourceManager.GetString("ProjectUpdateForm_UnknownVersion", resourceCulture);
            }
        }

        internal static string ProjectUpdate_Description {
            get {
                return ResourceManager.GetString("ProjectUpdate_Description", resourceCulture);
            }
        }

        internal static string ProjectUpdate_ToolTip {
            get {
                return ResourceManager.GetString("ProjectUpdate_ToolTip", resourceCulture);
            }
        }
    }
}
