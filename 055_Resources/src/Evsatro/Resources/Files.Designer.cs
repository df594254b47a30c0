namespace Evsatro.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Files {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Files() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evsatro.Resources.Files", typeof(Files).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string DefaultPrgInterface {
            get {
                return ResourceManager.GetString("DefaultPrgInterface", resourceCulture);
            }
        }
        
        public static string MainPrgInterface {
            get {
                return ResourceManager.GetString("MainPrgInterface", resourceCulture);
            }
        }
        
        public static string MainPrgImplementation {
            get {
                return ResourceManager.GetString("MainPrgImplementation", resourceCulture);
            }
        }
        
        public static string MainPrgImplementationCpuRedundancy {
            get {
                return ResourceManager.GetString("MainPrgImplementationCpuRedundancy", resourceCulture);
            }
        }
        
        public static string SpecialVariablesGvl {
            get {
                return ResourceManager.GetString("SpecialVariablesGvl", resourceCulture);
            }
        }
        
        public static string SpecialVariablesGvlCpuRedundancy {
            get {
                return ResourceManager.GetString("SpecialVariablesGvlCpuRedundancy", resourceCulture);
            }
        }
        
        public static string SpecialVariablesPrgInterface {
            get {
                return ResourceManager.GetString("SpecialVariablesPrgInterface", resourceCulture);
            }
        }
        
        public static string SpecialVariablesPrgImplementation {
            get {
                return ResourceManager.GetString("SpecialVariablesPrgImplementation", resourceCulture);
            }
        }
        
        public static string SpecialVariablesPrgImplementationCpuRedundancy {
            get {
                return ResourceManager.GetString("SpecialVariablesPrgImplementationCpuRedundancy", resourceCulture);
            }
        }
    }
}
