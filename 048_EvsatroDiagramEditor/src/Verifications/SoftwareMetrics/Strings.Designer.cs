namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strings", typeof(Strings).Assembly);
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

        internal static string VerifyComplexFieldbusDevicesError
        {
            get
            {
                return ResourceManager.GetString("VerifyComplexFieldbusDevicesError", resourceCulture);
            }
        }

        internal static string VerifyComplexFieldbusDevicesInfo
        {
            get
            {
                return ResourceManager.GetString("VerifyComplexFieldbusDevicesInfo", resourceCulture);
            }
        }

        internal static string VerifyComplexFieldbusSubDevicesError
        {
            get
            {
                return ResourceManager.GetString("VerifyComplexFieldbusSubDevicesError", resourceCulture);
            }
        }

        internal static string VerifyComplexFieldbusSubDevicesInfo
        {
            get
            {
                return ResourceManager.GetString("VerifyComplexFieldbusSubDevicesInfo", resourceCulture);
            }
        }

        internal static string VerifyComunicationTagsError
        {
            get
            {
                return ResourceManager.GetString("VerifyComunicationTagsError", resourceCulture);
            }
        }

        internal static string VerifyComunicationTagsInfo
        {
            get
            {
                return ResourceManager.GetString("VerifyComunicationTagsInfo", resourceCulture);
            }
        }

        internal static string VerifyIoChannelsError
        {
            get
            {
                return ResourceManager.GetString("VerifyIoChannelsError", resourceCulture);
            }
        }

        internal static string VerifyIoChannelsInfo
        {
            get
            {
                return ResourceManager.GetString("VerifyIoChannelsInfo", resourceCulture);
            }
        }

        internal static string VerifyNonComplexFieldbusDevicesError
        {
            get
            {
                return ResourceManager.GetString("VerifyNonComplexFieldbusDevicesError", resourceCulture);
            }
        }

        internal static string VerifyNonComplexFieldbusDevicesInfo
        {
            get
            {
                return ResourceManager.GetString("VerifyNonComplexFieldbusDevicesInfo", resourceCulture);
            }
        }

        internal static string VerifyVisualizationTagsError
        {
            get
            {
                return ResourceManager.GetString("VerifyVisualizationTagsError", resourceCulture);
            }
        }

        internal static string VerifyVisualizationTagsInfo
        {
            get
            {
                return ResourceManager.GetString("VerifyVisualizationTagsInfo", resourceCulture);
            }
        }
    }
}
