using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The target properties of a visualisation manager: the providers of the hotkeys and of the constraints the
    /// target offers, taken from the component registry under the type GUIDs the visual editor takes them by (for the
    /// hotkeys the provider of all standard keys, as no device setting names another), once, and again after a
    /// refresh or a change of the parent device. Written from its callers.
    /// </summary>
    [TypeGuid("{997FEDBB-1888-4256-B61C-2933D8056BFD}")]
    [StorageVersion("3.3.1.0")]
    public class VisualizationTargetProperties : GenericObject2, IVisualizationTargetProperties3
    {
        internal static readonly Guid HotkeysProviderTypeGuid = new Guid("{cb73a13e-6ccc-4bc6-8859-f5aa98bb116b}");

        private IDeviceIdentification _deviceIdentification;
        private bool _bDetermined;
        private IAvailableHotkeysProvider _availableHotkeys;
        private IAvailableTargetConstraintsProvider _availableTargetConstraints;

        public VisualizationTargetProperties()
        {
        }

        public VisualizationTargetProperties(VisualManagerObject parent)
        {
            ParentObject = parent;
        }

        /// <summary>The visualisation manager the properties belong to.</summary>
        internal VisualManagerObject ParentObject { get; set; }

        public IAvailableHotkeysProvider AvailableHotkeys
        {
            get
            {
                Determine();
                return _availableHotkeys;
            }
        }

        public IAvailableTargetConstraintsProvider AvailableTargetConstraints
        {
            get
            {
                Determine();
                return _availableTargetConstraints;
            }
        }

        /// <summary>The providers are determined anew on their next read.</summary>
        internal void Refresh()
        {
            _bDetermined = false;
            _availableHotkeys = null;
            _availableTargetConstraints = null;
        }

        /// <summary>Refreshes when the parent device is another one than the properties were last reset for.</summary>
        internal void ResetIfNecessary(IDeviceIdentification deviceIdentification)
        {
            if (SameDevice(_deviceIdentification, deviceIdentification))
                return;
            _deviceIdentification = deviceIdentification;
            Refresh();
        }

        private static bool SameDevice(IDeviceIdentification a, IDeviceIdentification b)
        {
            if (a == null || b == null)
                return a == b;
            return a.Type == b.Type && a.Id == b.Id && a.Version == b.Version;
        }

        private void Determine()
        {
            if (_bDetermined)
                return;
            _availableHotkeys = APEnvironment.TryCreateAvailableHotkeysProvider(HotkeysProviderTypeGuid);
            _availableTargetConstraints = APEnvironment.TryCreateAvailableTargetConstraintsProvider();
            _bDetermined = true;
        }
    }
}
