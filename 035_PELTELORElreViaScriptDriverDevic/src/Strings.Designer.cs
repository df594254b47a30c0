namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>The texts of the device scripting API.</summary>
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PELTELOR.ElreVia.ScriptDriverDeviceObject.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        internal static string CheckOfNewBusCycleTaskFailedBecauseTheIOApplicationDoesNotExistInThePrimaryProject
        {
            get { return ResourceManager.GetString("CheckOfNewBusCycleTaskFailedBecauseTheIOApplicationDoesNotExistInThePrimaryProject"); }
        }

        internal static string DiagnosisCanNotBeEnabledDisabled
        {
            get { return ResourceManager.GetString("DiagnosisCanNotBeEnabledDisabled"); }
        }

        internal static string GivenApplicationIsNotInTheDevice
        {
            get { return ResourceManager.GetString("GivenApplicationIsNotInTheDevice"); }
        }

        internal static string GivenObjectIsNoApplicationObject
        {
            get { return ResourceManager.GetString("GivenObjectIsNoApplicationObject"); }
        }

        internal static string GivenObjectIsNotATaskObject
        {
            get { return ResourceManager.GetString("GivenObjectIsNotATaskObject"); }
        }

        internal static string GivenTaskIsNotInTheIOApplication
        {
            get { return ResourceManager.GetString("GivenTaskIsNotInTheIOApplication"); }
        }

        internal static string IOApplicationCanNotBeSet
        {
            get { return ResourceManager.GetString("IOApplicationCanNotBeSet"); }
        }

        internal static string NoApplicationWithTheGivenObjectGuidIsInTheDevice
        {
            get { return ResourceManager.GetString("NoApplicationWithTheGivenObjectGuidIsInTheDevice"); }
        }

        internal static string NoTaskWithTheGivenNameInTheIOApplication
        {
            get { return ResourceManager.GetString("NoTaskWithTheGivenNameInTheIOApplication"); }
        }

        internal static string NoTaskWithTheGivenObjectGuidInTheIOApplication
        {
            get { return ResourceManager.GetString("NoTaskWithTheGivenObjectGuidInTheIOApplication"); }
        }

        internal static string UnknownModeForAlwaysUpdateVariablesMode
        {
            get { return ResourceManager.GetString("UnknownModeForAlwaysUpdateVariablesMode"); }
        }

        internal static string UnknownModeForDiagnosisCheckboxEnum
        {
            get { return ResourceManager.GetString("UnknownModeForDiagnosisCheckboxEnum"); }
        }

        internal static string UnknownModeForPlcAlwaysMappingMode
        {
            get { return ResourceManager.GetString("UnknownModeForPlcAlwaysMappingMode"); }
        }
    }
}
