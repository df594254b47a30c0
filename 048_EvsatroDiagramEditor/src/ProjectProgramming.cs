/*
 * Identifies the UserPrg, StartPrg and MainPrg POUs, each backed by a lazily created
 * prevent-modification object service, and tells current instances apart from legacy ones. A POU
 * counts as legacy when its target device maps to a MasterTool version below a fixed threshold, or
 * when its guid equals the service's legacy guid. The two obsolete override classes use the legacy
 * tests to change the modification option of matching POUs.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.POUObject;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Utilities;
using CodeObject;
using Protocols.PreventModification;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor
{
    public static class ProjectProgramming
    {
        /// <summary>
        /// Each service is created on first access through its Lazy field and then reused.
        /// </summary>
        public static IObjectService UserPrgPouService => LazyUserPrgPouService.Value;

        public static IObjectService StartPrgPouService => LazyStartPrgPouService.Value;

        public static IObjectService MainPrgPouService => LazyMainPrgPouService.Value;

        /// <summary>
        /// A stub qualifies when it is either the current service POU or a legacy one.
        /// </summary>
        public static bool IsUserPrg(IMetaObjectStub stub) => IsServicePou(stub, UserPrgPouService) || IsLegacyUserPrg(stub);

        public static bool IsStartPrg(IMetaObjectStub stub) => IsServicePou(stub, StartPrgPouService) || IsLegacyStartPrg(stub);

        public static bool IsMainPrg(IMetaObjectStub stub) => IsServicePou(stub, MainPrgPouService) || IsLegacyMainPrg(stub);

        public static bool IsLegacyUserPrg(IMetaObjectStub stub) => IsLegacyPou(stub, UserPrgPouService);

        public static bool IsLegacyStartPrg(IMetaObjectStub stub) => IsLegacyPou(stub, StartPrgPouService);

        public static bool IsLegacyMainPrg(IMetaObjectStub stub) => IsLegacyPou(stub, MainPrgPouService);

        /// <summary>
        /// Current instance: the stub must carry the service's name as a POU and appear among the
        /// service's objects once the entry with the legacy guid is removed.
        /// </summary>
        public static bool IsServicePou(IMetaObjectStub stub, IObjectService service)
        {
            return stub.HasName<IPOUObject>(service.ObjectName) &&
                   service.GetObjects(stub.ProjectHandle)
                       .Where(o => o.ObjectGuid != service.LegacyObjectGuid)
                       .Contains(ObjectRef.ToObjectRef(stub));
        }

        /// <summary>
        /// Returns false whenever the name does not match, no target device is found, or no
        /// MasterTool version is known for the device.
        /// </summary>
        public static bool IsLegacyPou(IMetaObjectStub stub, IObjectService service)
        {
            if (!stub.HasName<IPOUObject>(service.ObjectName))
                return false;

            var targetDevice = AP.NextoSystem.GetTargetDeviceFrom(stub);

            if (targetDevice == null)
                return false;

            var deviceIdentification = targetDevice.GetDeviceIdentification();
            // The MasterTool version is looked up from the device identification's version and id,
            // and a null result means not legacy.
            var masterVersion = MasterToolVersions.GetMasterToolVersion(deviceIdentification.Version, deviceIdentification.Id);

            if (masterVersion == null)
                return false;

            var belowRequiredMasterVersion = masterVersion < new Version("3.33.105.0");
            var belowRequiredObjectVersion = stub.ObjectGuid.Equals(service.LegacyObjectGuid);

            return belowRequiredMasterVersion || belowRequiredObjectVersion;
        }

        /// <summary>
        /// UserPrg and StartPrg share the user folder and the user-POU modification option, while
        /// MainPrg uses the system folder and its own option.
        /// </summary>
        private static readonly Lazy<IObjectService> LazyUserPrgPouService = new Lazy<IObjectService>(() =>
            Deps.PreventObjectModification.CreateObjectService(
                ProjectCommonConstants.UserPrgGuid,
                UserPrgPouTag,
                "UserPrg",
                UserPousFolderName,
                UserPousPrgProperty.PreventModificationOption,
                ObjectType.POU)
        );

        private static readonly Lazy<IObjectService> LazyStartPrgPouService = new Lazy<IObjectService>(() =>
            Deps.PreventObjectModification.CreateObjectService(
                ProjectCommonConstants.StartPrgGuid,
                StartPrgPouTag,
                "StartPrg",
                UserPousFolderName,
                UserPousPrgProperty.PreventModificationOption,
                ObjectType.POU)
        );

        private static readonly Lazy<IObjectService> LazyMainPrgPouService = new Lazy<IObjectService>(() =>
            Deps.PreventObjectModification.CreateObjectService(
                ProjectCommonConstants.MainPrgGuid,
                MainPrgPouTag,
                "MainPrg",
                SystemPousFolderName,
                MainPrgPouProperty.PreventModificationOption,
                ObjectType.POU)
        );

        /// <summary>
        /// Folder names and tags handed to the object services when they are created.
        /// </summary>
        private const string SystemPousFolderName = "SystemPOUs";
        private const string UserPousFolderName = "UserPOUs";

        private const string UserPrgPouTag = "#UserPrg_Pou";
        private const string StartPrgPouTag = "#StartPrg_Pou";
        private const string MainPrgPouTag = "#MainPrg_Pou";
    }

    /// <summary>
    /// Locks a legacy UserPrg or StartPrg against all commands unless the navigator is the active
    /// view.
    /// </summary>
    [TypeGuid("{e81ead13-d71d-4a71-b06f-40b573b5e47e}")]
    [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
    internal class UserPousPrgOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        public bool IsMatch(IMetaObjectStub stub)
        {
            var isNavigatorControlActiveView = ((IEngine)Deps.Engine).Frame.ActiveView is INavigatorControl;

            // The override applies only to a legacy UserPrg or StartPrg, and not while the
            // navigator is the active view; there the original option is kept.
            return (ProjectProgramming.IsLegacyUserPrg(stub) || ProjectProgramming.IsLegacyStartPrg(stub)) && !isNavigatorControlActiveView;
        }

        public ModificationOption Override(ModificationOption original)
        {
            // The original option is ignored; every matching stub gets the same full lock.
            return ModificationOption.DisableAllCommands;
        }
    }

    /// <summary>
    /// Controls how far a legacy MainPrg may be modified, depending on the unlock option.
    /// </summary>
    [TypeGuid("{f4b4c17e-b423-4217-90ea-ba7272a9d314}")]
    [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
    internal class MainPrgOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        public bool IsMatch(IMetaObjectStub stub)
        {
            return ProjectProgramming.IsLegacyMainPrg(stub);
        }

        public ModificationOption Override(ModificationOption original)
        {
            // With the unlock option off, the fixed MainPrg option replaces the original entirely.
            if (!ConfigurationOptions.UnlockMainPrg.Value)
            {
                return MainPrgPouProperty.PreventModificationOption;
            }

            // With the unlock option on, only the DisableDeleteInNavigator flag is cleared and all
            // other original flags are kept.
            return original & ~ModificationOption.DisableDeleteInNavigator;
        }
    }
}
