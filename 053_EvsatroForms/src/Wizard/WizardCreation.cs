/*
 * Declares shared contracts for the new-project wizard: fixed interface labels, a list of fieldbus
 * types, and interfaces through which pages receive a model or fieldbus master, add hardware
 * modules, and check per-device feature rules. A page takes on each capability by implementing the
 * matching interface.
 */
using CodeBase.Customization;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor.Wizard;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.Core.Device;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// These labels are compile-time constants, so every caller compares against the same text.
    /// </summary>
    public static class FieldbusInterfacesNames
    {
        public const string COM2Name = "COM 2";
        public const string COM3Name = "COM 3";
        public const string LANAName = "LAN A";
        public const string LANBName = "LAN B";
        public const string CANBusName = "CAN";
    }

    public enum FieldbusType
    {
        None,
        ModbusRTUMaster,
        ModbusTCPMaster,
        ModbusTCPSlave,
        EtherCAT,
        CANOpen,
        J1939,
        EtherCATSoftmotion,
        CANOpenSoftmotion
    }

    /// <summary>
    /// Gives the selected controller identification to pages that implement
    /// IWizardPageRequiresModel.
    /// </summary>
    public interface IWizardModel
    {
        IDeviceIdentification PlcIdentification { get; }
    }

    public interface IWizardPageRequiresModel
    {
        IWizardModel WizardModel { get; set; }
    }

    public interface IHardwareConfig
    {
        void AddModules(List<WizardModule> newModules);
    }

    public interface IWizardFieldbusMaster
    {
        string InterfaceName { get; }
        WizardFieldbus Master { get; }
    }

    public interface IWizardPageRequiresFieldbusMaster
    {
        IWizardFieldbusMaster WizardFieldbusMaster { get; set; }
    }

    public interface IWizardFeatures
    {
        bool IsOpenProgram(WizardOptions options);
        bool HasBusExpansionSupport(IDeviceIdentification plcIdentification);
        int GetMaximumRacksToPlc(IDeviceIdentification plcIdentification);
        string ForceProfile(IDeviceIdentification plcIdentification);
        /// <summary>
        /// WizardControl.CanShowPage calls this with the identification from its first
        /// NewProjectControl page, which is null when there is no such page. Returning true removes
        /// the page from Previous/Next navigation.
        /// </summary>
        bool HideWizardPage(IDeviceIdentification plcIdentification, BaseForms.Wizard.IWizardPage wizPage);
        Dictionary<IWizardObject, IImplementationObjectFactory> OverloadPrograms(IDeviceIdentification plcIdentification, Dictionary<IWizardObject, IImplementationObjectFactory> programs);
    }

    public interface IProgramWizardPage
    {
        void AddProgramsToList(Dictionary<IWizardObject, IImplementationObjectFactory> programs);
        /// <summary>
        /// The two redundancy flags match those passed to IWizardPage.UpdateControlsState.
        /// </summary>
        void SetDefaultLanguage(Guid languageGuid, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled);
        void LoadObjects(IEnumerable<IWizardObject> wizardObjects, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled);
        void ReloadLanguages(bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled);
    }
}
