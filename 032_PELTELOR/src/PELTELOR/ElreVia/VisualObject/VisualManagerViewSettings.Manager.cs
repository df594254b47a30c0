using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.TargetSettings;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The manager's settings its generated settings block and download read (written from those callers): the start
    /// visualisation older files kept, the start-up language, the input with limits, whether the files go to the
    /// device, and what the manager's device supports (its target settings).
    /// </summary>
    public partial class VisualManagerViewSettings
    {
        [DefaultSerialization("OldStartVisu"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stOldStartVisu;

        [DefaultSerialization("Language"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stLanguage;

        [DefaultSerialization("UseInputWithLimits"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bUseInputWithLimits;

        [DefaultSerialization("TransferFilesToPlc"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bTransferFilesToPlc = true;

        [DefaultSerialization("TransferSvgAndConvertedImages"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bTransferSvgAndConvertedImages;

        /// <summary>Whether an image converted for the target goes to the device together with its original.</summary>
        public bool TransferSvgAndConvertedImages
        {
            get { return _bTransferSvgAndConvertedImages; }
            set { _bTransferSvgAndConvertedImages = value; }
        }

        /// <summary>The start visualisation of files from before 3.3 (null in newer ones).</summary>
        public string OldStartVisu
        {
            get { return _stOldStartVisu; }
        }

        /// <summary>The language the visualisation starts with; empty or null: its default.</summary>
        public string Language
        {
            get { return _stLanguage; }
            set { _stLanguage = value; }
        }

        public bool UseInputWithLimits
        {
            get { return _bUseInputWithLimits; }
            set { _bUseInputWithLimits = value; }
        }

        /// <summary>Whether the visualisation files go to the device (read where the device supports keeping them locally).</summary>
        public bool TransferFilesToPlc
        {
            get { return _bTransferFilesToPlc; }
            set { _bTransferFilesToPlc = value; }
        }

        /// <summary>Whether the manager's device can smooth the target visualisation's drawing.</summary>
        public bool SupportsTargetVisualizationAntialiasing
        {
            get { return ReadDeviceSetting(LocalTargetSettings.TargetvisualizationAntialiasing); }
        }

        /// <summary>Whether the manager's device can keep the visualisation files locally.</summary>
        public bool SupportsLocalVisualizationFilesTargetSetting
        {
            get { return ReadDeviceSetting(LocalTargetSettings.LocalVisualizationFiles); }
        }

        /// <summary>The setting of the device the manager stands below; false without a manager or device.</summary>
        private bool ReadDeviceSetting(LocalTargetSettings.TargetSetting setting)
        {
            if (ParentVisualManagerObject == null || ParentVisualManagerObject.MetaObject == null)
                return false;
            IMetaObject mo = ParentVisualManagerObject.MetaObject;
            IDeviceIdentification devId = Utilities.GetParentDeviceIdentification(mo.ProjectHandle, mo.ObjectGuid);
            if (devId == null)
                return false;
            ITargetSettings settings = APEnvironment.TargetSettingsMgr.Settings.GetTargetSettingsById(devId);
            return settings != null && setting.GetBoolValue(settings);
        }
    }
}
