namespace TargetWizard.TargetPages.ProgramsWizardPage.Strings {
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
                    resourceMan = new global::System.Resources.ResourceManager("TargetWizard.TargetPages.ProgramsWizardPage.Strings.Strings", typeof(Strings).Assembly);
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

        internal static string LangDoNotCreate {
            get {
                return ResourceManager.GetString("LangDoNotCreate", resourceCulture);
            }
        }

        internal static string LangLD {
            get {
                return ResourceManager.GetString("LangLD", resourceCulture);
            }
        }

        internal static string LangST {
            get {
                return ResourceManager.GetString("LangST", resourceCulture);
            }
        }

        internal static string LangCFC {
            get {
                return ResourceManager.GetString("LangCFC", resourceCulture);
            }
        }

        internal static string LangPagedCFC {
            get {
                return ResourceManager.GetString("LangPagedCFC", resourceCulture);
            }
        }

        internal static string LangIL {
            get {
                return ResourceManager.GetString("LangIL", resourceCulture);
            }
        }

        internal static string LangSFC {
            get {
                return ResourceManager.GetString("LangSFC", resourceCulture);
            }
        }

        internal static string LangFBD {
            get {
                return ResourceManager.GetString("LangFBD", resourceCulture);
            }
        }

        internal static string ProgramsPage_Programs {
            get {
                return ResourceManager.GetString("ProgramsPage_Programs", resourceCulture);
            }
        }
    }
}
