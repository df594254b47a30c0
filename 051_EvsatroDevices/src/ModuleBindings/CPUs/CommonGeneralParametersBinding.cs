/*
 * Exposes general CPU parameters in two ways. Most are auto-properties tied to parameter
 * identifiers. The two static memory-card properties are different: they bypass those identifiers
 * and read and write flags in the SdcConfiguration of the engine's primary project. Because they
 * are static, every instance sees the same value, and they only act while a primary project
 * exists. SetDeviceBinding stores the meta object that the instance belongs to.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonGeneralParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// With no primary project, the getter reports Disabled and the setter does nothing, so a
        /// value assigned at that time is dropped.
        /// </summary>
        [Exportable]
        public static EnabledDisabledEnum MemoryCardCopyProjFromCpuToMem
        {
            get
            {
                // The stored int flag is cast straight to the enum, so an int with no matching
                // member comes back as an unnamed enum value rather than failing.
                return SystemInstances.Engine.Projects.PrimaryProject != null
                    ? (EnabledDisabledEnum)SdcConfiguration.Instance(SystemInstances.Engine.Projects.PrimaryProject.Handle).ProjectFlashtoSD
                    : EnabledDisabledEnum.Disabled;
            }

            set
            {
                if (SystemInstances.Engine.Projects.PrimaryProject != null)
                {
                    var project = SystemInstances.Engine.Projects.PrimaryProject;
                    var _config = SdcConfiguration.Instance(project.Handle);
                    _config.ProjectFlashtoSD = (int)value;
                    // Each assignment saves the configuration at once and then marks the project
                    // through SetDirty, in that order.
                    _config.Save();
                    project.SetDirty();
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as MemoryCardCopyProjFromCpuToMem, but works on the
        /// ProjectSDtoFlash flag instead of ProjectFlashtoSD.
        /// </summary>
        [Exportable]
        public static EnabledDisabledEnum MemoryCardCopyProjFromMemToCpu
        {
            get
            {
                return SystemInstances.Engine.Projects.PrimaryProject != null
                    ? (EnabledDisabledEnum)SdcConfiguration.Instance(SystemInstances.Engine.Projects.PrimaryProject.Handle).ProjectSDtoFlash
                    : EnabledDisabledEnum.Disabled;
            }

            set
            {
                if (SystemInstances.Engine.Projects.PrimaryProject != null)
                {
                    var project = SystemInstances.Engine.Projects.PrimaryProject;
                    var _config = SdcConfiguration.Instance(project.Handle);
                    _config.ProjectSDtoFlash = (int)value;
                    _config.Save();
                    project.SetDirty();
                }
            }
        }

        [ParameterBind(0x80000051)]
        [Exportable]
        public int StartQ { get; set; }

        [ParameterBind(0x80000080)]
        [Exportable]
        public int RetainStartQ { get; set; }

        [ParameterBind(0x80000081)]
        [Exportable]
        public int RetainSizeQ { get; set; }

        [ParameterBind(0x80000082)]
        [Exportable]
        public int PersitentStartQ { get; set; }

        [ParameterBind(0x80000083)]
        [Exportable]
        public int PersistentSizeQ { get; set; }

        [ParameterBind(0x80000040)]
        [Exportable]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }

        [ParameterBind(0x80000060)]
        [Exportable]
        public HotSwapModesEnum UcpHotSwap { get; set; }

        [ParameterBind(0x80000030)]
        [Exportable]
        public int TcpIpInitTimeout { get; set; }

        [ParameterBind(0x80000031)]
        [Exportable]
        public int TcpIpDelayAck { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
