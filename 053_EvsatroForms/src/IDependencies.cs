/*
 * Internal contract listing the services the forms layer draws on: engine, object, online,
 * target-settings and language-model managers, device and editor helpers, Modbus binding,
 * occurrence registry, OEM settings and features, device repository, device constraints, naming
 * and I/O configuration. Every member is a read-only getter, so an implementation supplies the
 * instances and consumers can only read them.
 */
namespace Evsatro.Forms
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.Core.TargetSettings;
    using _3S.ElreVia.Core.LanguageModel;
    using CdsObjectsHelper.Devices;
    using CdsObjectsHelper.Editors;
    using DeviceBinding;
    using License.OccurrenceRegistry;
    using Modbus.Server;

    internal interface IDependencies
    {
        _3S.ElreVia.Core.IEngine Engine
        {
            get;
        }

        _3S.ElreVia.Core.Objects.IObjectManager8 ObjectMgr
        {
            get;
        }

        IDeviceAdapterFactory DeviceAdapterFactory
        {
            get;
        }

        _3S.ElreVia.Core.Online.IOnlineManager OnlineMgr
        {
            get;
        }

        IParameterHelper ParameterHelper
        {
            get;
        }

        IEditorHelper EditorHelper
        {
            get;
        }

        _3S.ElreVia.Core.TargetSettings.ITargetSettingsManager TargetSettingsMgr
        {
            get;
        }

        _3S.ElreVia.Core.LanguageModel.ILanguageModelManager LanguageModelMgr
        {
            get;
        }

        IModbusBindingControlProvider ModbusBindingControlProvider
        {
            get;
        }

        IOccurrenceRegistryService OccurrenceRegistryService
        {
            get;
        }

        OEMSettings.IOEMSettingsManager OEMSettingsMgr
        {
            get;
        }

        _3S.ElreVia.DeviceObject.IDeviceRepository DeviceRepository
        {
            get;
        }

        Evsatro.DiagramEditor.OemSettings.IOemCommonFeatures OemFeatures
        {
            get;
        }

        /// <summary>
        /// A sequence, so any number of validators can be registered; consumers enumerate it
        /// instead of relying on a single instance.
        /// </summary>
        System.Collections.Generic.IEnumerable<ProjectUpdate.IUpdateValidator> UpdateValidators
        {
            get;
        }

        DeviceService.IDeviceConstraintsService DeviceConstraintsService
        {
            get;
        }

        CdsObjectsHelper.Devices.Services.IGetDeviceBaseName GetDeviceBaseName
        {
            get;
        }

        /// <summary>
        /// Also a sequence: several wizard device-name providers can exist side by side.
        /// </summary>
        System.Collections.Generic.IEnumerable<Evsatro.DiagramEditor.IWizardDeviceNameProvider> WizardDeviceNameProviders
        {
            get;
        }

        Evsatro.DiagramEditor.Wizard.IoConfiguration.IIoConfigurationManager IoConfigurationManager
        {
            get;
        }
    }
}
