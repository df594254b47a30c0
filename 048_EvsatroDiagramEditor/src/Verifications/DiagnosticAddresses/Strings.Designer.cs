namespace Evsatro.DiagramEditor.Verifications.DiagnosticAddresses
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evsatro.DiagramEditor.Verifications.DiagnosticAddresses.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string DiagnosticsOutsideNonRedundantArea_Error
        {
            get
            {
                return ResourceManager.GetString("DiagnosticsOutsideNonRedundantArea_Error", resourceCulture);
            }
        }

        internal static string DiagnosticsOutsideRedundantArea_Error
        {
            get
            {
                return ResourceManager.GetString("DiagnosticsOutsideRedundantArea_Error", resourceCulture);
            }
        }
    }
}
