/*
 * Decides whether a project counts as a machine configuration, and reads the project's profile
 * name. IsMachineConfigurationFrom first checks the profile stored in the project-info object,
 * then asks the OEM features about the PLC device identification found from the stub.
 * ShouldCreateConfigurationTaskFrom is simply the negation of that answer.
 */
using CodeObject;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using CodeBase.Customization;
using CodeBase;
using static CodeBase.Customization.Oem;

namespace Evsatro.Devices.Profiles
{
    public static class ProjectProfileHelper
    {
        /// <summary>
        /// A null stub returns false, so ShouldCreateConfigurationTaskFrom returns true for it.
        /// </summary>
        public static bool IsMachineConfigurationFrom(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub)
        {
            if(referenceStub == null)
            {
                return false;
            }
            if(IsMachineOrRtuProfile(referenceStub.ProjectHandle))
            {
                return true;
            }

            IDeviceIdentification devIdent = referenceStub.GetPlcDeviceIdentificationFrom();
            if(AP.Deps.OemFeatures.IsMachineConfiguration(devIdent))
            {
                return true;
            }

            return false;
        }

        public static bool ShouldCreateConfigurationTaskFrom(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub)
        {
            return !IsMachineConfigurationFrom(referenceStub);
        }
        /// <summary>
        /// A null project gives null; otherwise the lookup is done by the project's handle.
        /// </summary>
        public static string GetProfileName(IProject project)
        {
            if(project == null)
            {
                return null;
            }

            return GetProfileName(project.Handle);
        }

        /// <summary>
        /// Returns null when the project has no project-info object; otherwise the "Project
        /// Profile" value, converted to a string, is passed through FixProfileName before it is
        /// returned.
        /// </summary>
        public static string GetProfileName(int projectHandle)
        {
            var projectInfoObj = new ObjectRef(projectHandle, Evsatro.Utilities.CodesysGuids.ProjectInfoObjectGuid);
            if(!projectInfoObj.Exists())
            {
                return null;
            }

            var value = projectInfoObj.To<_3S.ElreVia.ProjectInfoObject.IProjectInfoObject>().GetValue("Project Profile");
            return CodeBase.Customization.Oem.Profiles.FixProfileName(  value.ToString());
        }

        private static bool  IsMachineOrRtuProfile(int projectHandle)
        {
            return IsMachineOrRtuProfile(GetProfileName(projectHandle));
        }

        /// <summary>
        /// True only for a profile name of the Rtu kind; a null name, as returned for a project
        /// without project info, counts as false.
        /// </summary>
        private static bool IsMachineOrRtuProfile(string profileName)
        {
            if(profileName == null)
            {
                return false;
            }
            return CodeBase.Customization.Oem.Profiles.IsProfileKind(profileName, ProjectProfileKinds.Rtu);
        }
    }
}
