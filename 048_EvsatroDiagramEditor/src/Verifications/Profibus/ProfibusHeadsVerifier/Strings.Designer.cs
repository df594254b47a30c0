namespace Evsatro.DiagramEditor.Verifications.Profibus.ProfibusHeadsVerifier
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evsatro.DiagramEditor.Verifications.Profibus.ProfibusHeadsVerifier.Strings", typeof(Strings).Assembly);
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

        internal static string DPV1_NotSupported
        {
            get
            {
                return ResourceManager.GetString("DPV1_NotSupported", resourceCulture);
            }
        }

        internal static string MasterFaultSustainTimeDisabledError
        {
            get
            {
                return ResourceManager.GetString("MasterFaultSustainTimeDisabledError", resourceCulture);
            }
        }

        internal static string MinRedundantProfibusWdTimeForMultiNetworkError
        {
            get
            {
                return ResourceManager.GetString("MinRedundantProfibusWdTimeForMultiNetworkError", resourceCulture);
            }
        }
    }
}
