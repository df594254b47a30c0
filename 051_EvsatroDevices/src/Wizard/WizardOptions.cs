using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CodeBase.Customization;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.ImplementationObject;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Wizard.NetworkChoices;
using Evsatro.DiagramEditor.Wizard;

namespace Evsatro.Devices.Wizard
{
    /// <summary>
    /// Plain holder for the choices made in the Create Entire System Wizard; no setter validates or
    /// cross-checks values against each other.
    /// </summary>
    public class WizardOptions
    {
        private string _projectProfile;
        private Guid _defaultLanguageForAllPous;
        private IDeviceIdentification _plcIdentification;
        private string _communicationProtocol;
        private IDeviceIdentification _powerSupplyIdentification;
        private RackBase _rackDeviceBase;
        private bool _isClusterRedundancyEnable;
        private bool _isToCreateDirectory;
        private bool _isOpcRedundancyEnable;
        private bool _isBusExpensionRedundancyEnable;
        private bool _isRedundancyHalfClusterWithoutPanel;
        private int _profibusNetworkCount;
        private List<WizardModule> _newModules;
        private List<WizardFieldbusDevices> _newFieldbusMasters;
        private List<WizardFieldbusDevices> _newFieldbusSlaves;
        /// <summary>
        /// These two start as empty lists, while NewModules, NewFieldbusMasters and
        /// NewFieldbusSlaves stay null until assigned.
        /// </summary>
        private List<NetOption> _netTypes = new List<NetOption>();
        private List<bool> _netFailureModes = new List<bool>();
        /// <summary>
        /// Created once in the constructor and never replaced, so the reference handed out by
        /// Programs stays valid; SetPrograms refills it in place.
        /// </summary>
        private readonly Dictionary<IWizardObject, IImplementationObjectFactory> _programs;
        private string _expansionCableType;
        private bool _isConverter;

        public WizardOptions()
        {
            _programs = new Dictionary<IWizardObject, IImplementationObjectFactory>();
        }

        /// <summary>
        /// This answers the question: Did the user to choose PLC as
        /// opposed to FieldBus Head?
        /// Do not use this property to infer CPU or I/O or Power. Use
        /// this property together with one or two other properties
        /// to infer the class of the device. Always check what the
        /// user selected on the drop-down list. The term "I/O" excludes
        /// Fieldbus Head.
        /// This is the most generic property to infer the target
        /// device. These special properties are also available:
        /// - IsSelectedTargetPlc
        /// - IsSelectedTargetFieldbusHead
        /// </summary>
        public bool IsCreateAsPlc { get; set; }

        /// <summary>
        /// This answers the question: Did the user to select PLC
        /// from the Create Entire System Wizard?
        /// If you need more specific info, use the CPU or I/O classes
        /// instead of asking this question.
        /// </summary>
        public bool IsSelectedTargetPlc
        {
            // With an identification set, exactly one of this and IsSelectedTargetFieldbusHead is
            // true; with none, both are false.
            get
            {
                if (PlcIdentification == null) return false;
                return !IsSelectedTargetFieldbusHead;
            }
        }

        /// <summary>
        /// This answers the question: Did the user to select Fieldbus
        /// Head as opposed to PLC from the Create Entire System Wizard?
        /// </summary>
        public bool IsSelectedTargetFieldbusHead
        {
            get
            {
                if (PlcIdentification == null) return false;
                // An explicit PLC choice wins even when IsFieldbusHead would recognise the id.
                if (IsCreateAsPlc) return false;
                return IsFieldbusHead(PlcIdentification.Id);
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "TODO: Fix and remove this when possible.")]
        public List<WizardModule> NewModules
        {
            // The setter stores the caller's list itself, so later changes through either
            // reference are seen by both.
            get { return _newModules; }
            set { _newModules = value; }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "TODO: Fix and remove this when possible.")]
        public List<WizardFieldbusDevices> NewFieldbusMasters
        {
            get { return _newFieldbusMasters; }
            set { _newFieldbusMasters = value; }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "TODO: Fix and remove this when possible.")]
        public List<WizardFieldbusDevices> NewFieldbusSlaves
        {
            get { return _newFieldbusSlaves; }
            set { _newFieldbusSlaves = value; }
        }

        public string ProjectProfile
        {
            get { return _projectProfile; }
            set { _projectProfile = value; }
        }

        public Guid DefaultLanguageForAllPous
        {
            get { return _defaultLanguageForAllPous; }
            set { _defaultLanguageForAllPous = value; }
        }

        public IDeviceIdentification PlcIdentification
        {
            get { return _plcIdentification; }
            set { _plcIdentification = value; }
        }

        public string CommunicationProtocol
        {
            get { return _communicationProtocol; }
            set { _communicationProtocol = value; }
        }

        public IDeviceIdentification PowerSupplyIdentification
        {
            get { return _powerSupplyIdentification; }
            set { _powerSupplyIdentification = value; }
        }

        public RackBase RackDeviceBase
        {
            get { return _rackDeviceBase; }
            set { _rackDeviceBase = value; }
        }

        public bool IsClusterRedundancyEnable
        {
            get { return _isClusterRedundancyEnable; }
            set { _isClusterRedundancyEnable = value; }
        }

        public bool IsToCreateDirectory
        {
            get { return _isToCreateDirectory; }
            set { _isToCreateDirectory = value; }
        }

        /// <summary>
        /// Stored apart from the auto-property IsOpcRedundancyEnabled; setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool IsOpcRedundancyEnable
        {
            get { return _isOpcRedundancyEnable; }
            set { _isOpcRedundancyEnable = value; }
        }

        /// <summary>
        /// Stored apart from IsBusExpensionRedundancyEnabled; setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool IsBusExpensionRedundancyEnable
        {
            get { return _isBusExpensionRedundancyEnable; }
            set { _isBusExpensionRedundancyEnable = value; }
        }

        public bool IsRedundancyHalfClusterWithoutPanel
        {
            get { return _isRedundancyHalfClusterWithoutPanel; }
            set { _isRedundancyHalfClusterWithoutPanel = value; }
        }

        public int ProfibusNetworkCount
        {
            get { return _profibusNetworkCount; }
            set { _profibusNetworkCount = value; }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "TODO: Fix and remove this when possible.")]
        public List<NetOption> NetTypes
        {
            get { return _netTypes; }
            set { _netTypes = value; }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "TODO: Fix and remove this when possible.")]
        public List<bool> NetFailureModes
        {
            get { return _netFailureModes; }
            set { _netFailureModes = value; }
        }

        public bool IsCpuRedundancyEnabled { get; set; }

        public bool IsOpcRedundancyEnabled { get; set; }

        public bool IsBusExpensionRedundancyEnabled { get; set; }

        public bool IsPowerSupplyRedundancyEnabled { get; set; }

        public string RtsVersion { get; set; }


        public Dictionary<IWizardObject, IImplementationObjectFactory> Programs
        {
            get { return _programs; }
        }

        public string ExpansionCableType
        {
            get { return _expansionCableType; }
            set { _expansionCableType = value; }
        }

        public bool IsConverter
        {
            get { return _isConverter; }
            set { _isConverter = value; }
        }

        public void SetPrograms(Dictionary<IWizardObject, IImplementationObjectFactory> programs)
        {
            // Cleared before copying, so no earlier entry survives. Passing Programs itself
            // therefore leaves it empty, and a null argument fails in the loop after the clear,
            // also leaving it empty.
            _programs.Clear();
            foreach (var program in programs)
            {
                _programs.Add(program.Key, program.Value);
            }
        }

        /// <summary>
        /// This method provides a quick way to test for Fieldbus Head.
        /// It works for some but not all of the fieldbus heads.
        /// </summary>
        private static bool IsFieldbusHead(string deviceId)
        {
            // Exact ordinal match on the text; any other id, different spacing or case, or null
            // returns false.
            return deviceId == "160E A100" ||
                   deviceId == "160E A101";
        }
    }
}
