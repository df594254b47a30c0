/*
 * Checks an automation project against hardware and license rules and reports each breach as an
 * editor message. Nested message types pair a project handle, an object Guid and a text with a
 * fixed severity, and use a position of -1 when no text location is given. Event handlers for
 * compile, object add and remove, device update, project create and switch, and layout switch each
 * ask GetVerifiableDevices for the devices that implement one interface and call Verify on them,
 * passing this verifier so their results come back through NotifyError. Direct checks read the CPU
 * device of a project, walk its Ethernet connectors, racks or configurations, and compare
 * parameter values with limits. Shared state includes the _projectConstraints list and the
 * _redundancyError flag, which is cleared after each compile.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities;
using CodeBase.Objects;
using Key;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Evsatro.DiagramEditor.Plugin.ProjectConstraints;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Products;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

namespace Evsatro.DiagramEditor.Plugin
{
    public partial class ProjectConstraintsVerifier : IVerifier
    {
        #region Inner messages classes

        /// <summary>
        /// Base for the verifier's messages. It holds what the message list needs to locate an
        /// object and, optionally, a text range. Only Severity is left to subclasses, so a new
        /// severity needs just a subclass that overrides it.
        /// </summary>
        private abstract class ConstraintMessageBase : IMessage
        {
            /// <summary>
            /// Character position in the object's text. -1 means no position was given, which is
            /// what the three-argument constructor sets.
            /// </summary>
            private long _position;
            /// <summary>
            /// Highlight length. It stays 0 unless a caller sets Length.
            /// </summary>
            private short _length;
            /// <summary>
            /// Handle of the project that owns the object. It is paired with _objectId to find the
            /// object.
            /// </summary>
            private int _projectHandle;
            private Guid _objectId;
            private string _message;

            #region IMessage Members

            /// <summary>
            /// <para>Gets the message severity.</para>
            /// </summary>
            /// <value> 
            /// <para>The message severity.</para>
            /// </value>
            public abstract Severity Severity { get; }

            /// <summary>
            /// <para>Initializes the object.</para>
            /// </summary>
            /// <param name="objectId">
            /// <para>A <see cref="T:System.Guid" /> that specifies the object identifier.</para>
            /// </param>
            /// <param name="message">
            /// <para>A <see cref="T:System.String" /> that specifies the message text.</para>
            /// </param>
            public ConstraintMessageBase(int projectHandle, Guid objectId, string message)
            {
                _projectHandle = projectHandle;
                _objectId = objectId;
                _message = message;
                // -1 is used rather than the default 0, because 0 would be a real offset at the
                // start of the text.
                _position = -1;
            }

            /// <summary>
            /// <para>Initializes the object.</para>
            /// </summary>
            /// <param name="objectId">
            /// <para>A <see cref="T:System.Guid" /> that specifies the object identifier.</para>
            /// </param>
            /// <param name="message">
            /// <para>A <see cref="T:System.String" /> that specifies the message text.</para>
            /// </param>
            /// <param name="position">
            /// <para>The position.</para>
            /// </param>
            public ConstraintMessageBase(int projectHandle, Guid objectId, string message, long position)
            {
                _projectHandle = projectHandle;
                _objectId = objectId;
                _message = message;
                // The position is stored as given, with no range check, so passing -1 gives the
                // same result as the shorter constructor.
                _position = position;
            }

            /// <summary>
            /// <para>Gets the project handle.</para>
            /// </summary>
            /// <value> 
            /// <para>The project handle.</para>
            /// </value>
            public int ProjectHandle
            {
                get { return _projectHandle; }
            }

            /// <summary>
            /// <para>Gets the object identifier.</para>
            /// </summary>
            /// <value> 
            /// <para>A <see cref="T:System.Guid" /> that specifies the object identifier.</para>
            /// </value>
            public Guid ObjectGuid
            {
                get { return _objectId; }
            }

            /// <summary>
            /// <para>Gets the message text.</para>
            /// </summary>
            /// <value> 
            /// <para>A <see cref="T:System.String" /> that specifies the message text.</para>
            /// </value>
            public string Text
            {
                get { return _message; }
            }

            /// <summary>
            /// <para>Gets or sets the message length.</para>
            /// </summary>
            /// <value> 
            /// <para>The message length.</para>
            /// </value>
            /// <remarks>
            /// <para>If this property is not specified, the editor will not select/highlight the text on the specified position.</para>
            /// </remarks>
            public virtual short Length
            {
                get { return _length; }
                set { _length = value; }
            }

            /// <summary>
            /// <para>Gets or sets the message position.</para>
            /// </summary>
            /// <value> 
            /// <para>The message position.</para>
            /// </value>
            /// <remarks>
            /// <para>If this property is not specified, the editor will not select/highlight the text on the specified position.</para>
            /// </remarks>
            public virtual long Position
            {
                get
                {
                    return _position;
                }
                set
                {
                    _position = value;
                }
            }

            /// <summary>
            /// <para>Gets the position offset when the plugins replace the object position text inside of the message (depends on the message format).</para>
            /// </summary>
            /// <value> 
            /// <para>The message position offset.</para>
            /// </value>
            public virtual short PositionOffset
            {
                get
                {
                    // Always 0, so the position is used unchanged. None of the subclasses here
                    // overrides it.
                    return 0;
                }
            }
            #endregion
        }

        /// <summary>
        /// Error-severity message. Its only constructor requires a position, which may be -1 to
        /// mark none.
        /// </summary>
        private class ConstraintErrorMessage : ConstraintMessageBase
        {
            public ConstraintErrorMessage(int projectHandle, Guid objectId, string message, long position) : base(projectHandle, objectId, message, position) { }

            /// <summary>
            /// <para>Gets the message severity.</para>
            /// </summary>
            /// <value> 
            /// <para>The message severity.</para>
            /// </value>
            public override Severity Severity
            {
                get { return Severity.Error; }
            }
        }

        /// <summary>
        /// Information message. It has only the constructor without a position, so Position starts
        /// at -1 unless set afterwards.
        /// </summary>
        private class ConstraintInformationMessage : ConstraintMessageBase
        {
            public ConstraintInformationMessage(int projectHandle, Guid objectId, string message) : base(projectHandle, objectId, message) { }

            /// <summary>
            /// <para>Gets the message severity.</para>
            /// </summary>
            /// <value> 
            /// <para>The message severity.</para>
            /// </value>
            public override Severity Severity
            {
                get { return Severity.Information; }
            }
        }

        /// <summary>
        /// Warning message. It offers both constructors, so it can be created with or without a
        /// position.
        /// </summary>
        private class ConstraintWarningMessage : ConstraintMessageBase
        {
            public ConstraintWarningMessage(int projectHandle, Guid objectId, string message) : base(projectHandle, objectId, message) { }
            public ConstraintWarningMessage(int projectHandle, Guid objectId, string message, long position) : base(projectHandle, objectId, message, position) { }

            /// <summary>
            /// <para>Gets the message severity.</para>
            /// </summary>
            /// <value> 
            /// <para>The message severity.</para>
            /// </value>
            public override Severity Severity
            {
                get { return Severity.Warning; }
            }
        }
        #endregion

        /// <summary>
        /// Gathers every device under the EtherCAT masters on the CPU's Ethernet connectors. For
        /// each connector of those devices, it checks that the cycle time parameter is compatible
        /// with the mantissa parameter and reports an error on the device otherwise.
        /// </summary>
        private void VerifyCycleTimeInSlaveEthercat(int projectHandle)
        {
            // Ids are gathered first and checked in a second pass. A child is listed before its
            // parent, and only two levels below the master are visited.
            var objsId = new List<Guid>();
            // The CPU is found from projectHandle. All later object reads use the primary
            // project's handle instead.
            _3S.ElreVia.DeviceObject.IDeviceObject coDeSysDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            foreach (IExplicitConnector conn in Evsatro.Devices.Configurations.Helpers.EthernetHelper.EthernetConnectors(coDeSysDevice))
            {
                // Connectors without an EtherCAT master give null here and are skipped.
                IMetaObject ethcatMO = Evsatro.Devices.EthercatHelper.GetEthercatMO(conn);
                if (ethcatMO != null)
                {
                    foreach (Guid id in ethcatMO.SubObjectGuids)
                    {
                        var teste = ObjectMgr.GetObjectToRead(Engine.Projects.PrimaryProject.Handle, id);
                        foreach (Guid idSlave in teste.SubObjectGuids)
                        {
                            objsId.Add(idSlave);
                        }
                        objsId.Add(id);
                    }
                }
            }

            foreach (var objId in objsId)
            {
                IMetaObject metaObject = ObjectMgr.GetObjectToRead(Engine.Projects.PrimaryProject.Handle, objId);
                // Each collected object is cast to a device, and its connectors are checked one by
                // one.
                foreach (_3S.ElreVia.DeviceObject.IConnector connector in (metaObject.Object as _3S.ElreVia.DeviceObject.IDeviceObject).Connectors)
                {
                    // Only connectors that hold both of these parameters are checked. Other
                    // connectors are skipped without any message.
                    if (connector.HostParameterSet.Contains(805306368L) && (connector.HostParameterSet.Contains(1610764288L)))
                    {
                        // These three parameters act as enable flags. If any of them reads "0" or
                        // "false", the connector is not validated.
                        List<IParameter> lstDivert = new List<IParameter>();
                        lstDivert.Add(connector.HostParameterSet.GetParameter(805306368L));
                        lstDivert.Add(connector.HostParameterSet.GetParameter(1610678272L));
                        lstDivert.Add(connector.HostParameterSet.GetParameter(1610809344L));
                        bool DontValid = false;

                        foreach (IParameter paramDiv in lstDivert)
                        {
                            // Values are upper-cased with the invariant culture, so "false",
                            // "False" and "FALSE" all match.
                            string IEC_TIME_DIV = paramDiv.Value.ToUpperInvariant();

                            if (IEC_TIME_DIV == "0" || IEC_TIME_DIV == "FALSE")
                            {
                                DontValid = true;
                            }
                            if (DontValid)
                                break;
                        }
                        // This break leaves the connector loop. The remaining connectors of the
                        // same device are not checked either, and the outer loop moves on to the
                        // next device.
                        if (DontValid)
                            break;
                        var ecatCycMantissaParam = connector.HostParameterSet.GetParameter(1610633216L);
                        var ecatCycTimeParam = connector.HostParameterSet.GetParameter(1610764288L);

                        // Both values are parsed with the invariant culture. A non-numeric value
                        // makes Convert.ToInt32 throw a FormatException.
                        Int32 ecatCycMantissa = Convert.ToInt32(ecatCycMantissaParam.Value, CultureInfo.InvariantCulture);
                        Int32 ecatCycTime = Convert.ToInt32(ecatCycTimeParam.Value, CultureInfo.InvariantCulture);

                        // A zero in either value disables the check, which also keeps the modulo
                        // below from dividing by zero.
                        if (!ecatCycMantissa.Equals(0) && !ecatCycTime.Equals(0))
                        {
                            // An error is raised when the cycle time leaves a remainder above 1
                            // after division by the mantissa. It is also raised when the mantissa
                            // exceeds a cycle time other than 1. Examples: time 10, mantissa 5
                            // leaves 0, no error. Time 10, mantissa 4 leaves 2, error. Time 9,
                            // mantissa 4 leaves 1, no error. Time 1, mantissa 4 passes through the
                            // exception for 1. Time 3, mantissa 4 leaves 3, error.
                            if (((ecatCycTime % ecatCycMantissa) > 1) ||
                                    ((ecatCycMantissa > ecatCycTime) && ecatCycTime != 1 || ecatCycTime == 0))
                                NotifyError(metaObject.ObjectGuid,
                                    string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_VerifyCycleTimeEthCATSlave, ecatCycTime.ToString(CultureInfo.InvariantCulture), ecatCycMantissa.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts the CPU's Ethernet connectors that hold an EtherCAT master and returns that
        /// count. It reports an error on the CPU object when the count is above one.
        /// </summary>
        private int VerifyNumberEthecatInProject(int projectHandle)
        {
            _3S.ElreVia.DeviceObject.IDeviceObject coDeSysDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            int countCES02 = 0;
            foreach (IExplicitConnector conn in Evsatro.Devices.Configurations.Helpers.EthernetHelper.EthernetConnectors(coDeSysDevice))
            {
                // The helper's result for each connector's object is converted to an integer and
                // added to the running count.
                countCES02 += Convert.ToInt32(Evsatro.Devices.EthercatHelper.VerifyEthercatExistsInConnector(conn.MetaObject));
            }

            // At most one master passes; zero also passes silently. Example: masters on two
            // connectors give 2, so one error is raised and 2 is returned.
            if (countCES02 > 1)
            {
                NotifyError(coDeSysDevice.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_ExceedsLimitECATMaster));
            }
            return countCES02;
        }

        /// <summary>
        /// Reports modules placed in racks numbered above 0 whose first device category is not in
        /// _acceptedCategoriesRacksExtensions, unless the module is a bus expansion. It returns
        /// without a message when there is no CPU or no device data for it.
        /// </summary>
        private void VerifyModulesInIncorrectRack(int projectHandle)
        {
            _3S.ElreVia.DeviceObject.IDeviceObject coDeSysDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            DeviceDataBase coDeSysDeviceData = null;
            // The assignment inside the condition fetches device data only after the CPU is known
            // to exist.
            if (coDeSysDevice == null || (coDeSysDeviceData = Evsatro.Devices.DeviceData.Configuration.FindDevice(coDeSysDevice.MetaObject)) == null)
                return;

            Evsatro.Devices.DeviceData.Configuration coDeSysConfig = coDeSysDeviceData.Configuration;
            foreach (Product product in Evsatro.Devices.Products.ProductHelper.GetProducts(projectHandle, false, false, false, true))
            {
                Rack rack = product as Rack;
                // Rack 0 is skipped, so only racks with a positive number are checked.
                if (rack != null && rack.RackNumber > 0)
                {
                    foreach (var module in rack.Modules)
                    {
                        // Module data is looked up in the CPU's configuration by the module's
                        // Guid.
                        var deviceData = coDeSysConfig.GetDevice(module.ObjectGuid) as ModuleDataBase;
                        // Only the first category of the device is compared. Bus expansions are
                        // allowed in any rack.
                        if (!Evsatro.Devices.DeviceCategories.HasCategory(_acceptedCategoriesRacksExtensions, deviceData.DeviceObject.DeviceInfo.Categories[0]) && !(deviceData is IBusExpansion))
                        {
                            // The message carries an empty Guid, so it points at no object. The
                            // device name fills the message text.
                            NotifyError(default(Guid), Strings.ProjectConstraintsVerifier_ModuleInTheIncorrectRack, deviceData.DeviceName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the SNTP service is enabled, checks the CPU's SNTP settings. Both server addresses
        /// must be valid IPs, must differ from each other, and must not equal the address of any
        /// Ethernet connector.
        /// </summary>
        private void VerifyIpsSNTP(int projectHandle)
        {
            _3S.ElreVia.DeviceObject.IDeviceObject coDeSysDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            DeviceEditor deviceEditor = new DeviceEditor(coDeSysDevice.MetaObject);
            // All three elements are read from the same location and picked out by name.
            var SNTP_PRIMARY = deviceEditor.GetDataElement(3, 0x80000501, "IP_ADD_OF_FIRST_SNTP_SERVER", false);
            var SNTP_SECONDARY = deviceEditor.GetDataElement(3, 0x80000501, "IP_ADD_OF_SECOND_SNTP_SERVER", false);
            var SNTP_SERVICE = deviceEditor.GetDataElement(3, 0x80000501, "SNTP_SERVICE_ENABLE_DISABLE", false);

            // The service value must be exactly "1". A missing element or any other value skips
            // every check below.
            if (SNTP_SERVICE != null && SNTP_SERVICE.Value == "1")
            {
                // CheckValidIPAddress receives this verifier and the CPU's Guid, so its errors are
                // attached to the CPU.
                EthernetHelper.CheckValidIPAddress(SNTP_PRIMARY.Value, SNTP_PRIMARY.VisibleName, this, coDeSysDevice.MetaObject.ObjectGuid);
                EthernetHelper.CheckValidIPAddress(SNTP_SECONDARY.Value, SNTP_SECONDARY.VisibleName, this, coDeSysDevice.MetaObject.ObjectGuid);
                if (string.Equals(SNTP_PRIMARY.Value, SNTP_SECONDARY.Value))
                {
                    // The labels " 1" and " 2" appended to the visible names tell the two servers
                    // apart in the message.
                    NotifyError(coDeSysDevice.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_SameSNTPIpAddress, SNTP_PRIMARY.VisibleName + " 1", SNTP_SECONDARY.VisibleName + " 2");
                }

                var ethernetConnectors = EthernetHelper.EthernetConnectors(coDeSysDevice);

                foreach (IExplicitConnector conn in ethernetConnectors)
                {
                    // Parameter 1 of each connector's host set is taken as its address and
                    // compared with both servers.
                    string ipNetAddress = ((_3S.ElreVia.DeviceObject.IDataElement)(conn.HostParameterSet.GetParameter(1))).Value;

                    if (string.Equals(SNTP_PRIMARY.Value, ipNetAddress))
                    {
                        // The same "NET 1/NET 2" label is used whichever connector matched.
                        NotifyError(coDeSysDevice.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_SameSNTPandNetIpAddress, SNTP_PRIMARY.VisibleName + " 1", "NET 1/NET 2");
                    }
                    if (string.Equals(SNTP_SECONDARY.Value, ipNetAddress))
                    {
                        NotifyError(coDeSysDevice.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_SameSNTPandNetIpAddress, SNTP_SECONDARY.VisibleName + " 2", "NET 1/NET 2");
                    }
                }
            }
        }

        /// <summary>
        /// Runs after compilation, but only when the primary project has a device returned by
        /// GetNextoPlcDevice. Steps run in this order: project constraint hooks, the license
        /// redundancy check, then device and redundancy checks (only with an active application),
        /// the area limit check, the flag reset and a forced collection.
        /// </summary>
        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            var project = _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject;
            if (Evsatro.Devices.CoDeSysDeviceHelper.GetNextoPlcDevice(project, false) == null)
                return;

            #region Universal Protocol

            // Each registered constraint receives the Guid of the application just compiled.
            foreach (IProjectConstraints protocol in _projectConstraints)
                protocol.VerifyOnAfterCompile(project.Handle, e.ApplicationGuid);

            // The license operation mode is read once and compared as an exact string.
            string operationMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

            // A redundancy bus is rejected in the Basic and BigProgram modes. The error names the
            // mode through OperationModesToString.
            if (CheckingRedundancyBus())
            {
                if (operationMode == "Basic" || operationMode == "BigProgram")
                {
                    NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_RedundancyNotAllowedForBasicLicense, OperationModesToString.ToString(operationMode)));
                }
            }

            #endregion

            // Compile-time device checks need an active application. Without one, only the area
            // limit check below runs.
            if (project != null && project.ActiveApplication != Guid.Empty)
            {
                // Each returned object implements IVerifiableOnCompilation, verifies itself and
                // reports through this verifier.
                foreach (var obj in GetVerifiableDevices(project.Handle, typeof(IVerifiableOnCompilation), null))
                    (obj as IVerifiableOnCompilation).Verify(this, true);

                GetAllIecVariables();
                GetAllRedundacyNetworks();
                VerifyRedundancyLinkDevice();
            }

            VerifyMaximumNumberRedundantAreas(project);
            // The flag is cleared after every compile so that it does not carry over into the next
            // one.
            _redundancyError = false;

            GC.Collect();
        }

        /// <summary>
        /// Checks the version constrains.
        /// </summary>
        private void CheckVersionConstraints()
        {
            // Nothing is checked when no primary project is open.
            IProject project = Engine.Projects.PrimaryProject;
            if (project != null)
            {
                int projectHandle = project.Handle;
                string mode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
                // Each license mode applies its own set of limits, and a mode not listed here gets
                // no checks. Lite has the most checks; Advanced checks only the I/O module count.
                switch (mode)
                {
                    case "Lite":
                        CheckCpuForLicense();
                        // These flags make the Profibus and point-limit errors appear at most
                        // once, even when several configurations break the rule.
                        bool hasProfibus = false;
                        bool isMaxPoints = false;

                        foreach (Configuration config in Configuration.GetAvailableConfigurations(projectHandle))
                        {

                            #region Profibus

                            // A single device of type IProfibusDevice in any configuration is
                            // enough to raise the error.
                            if (!hasProfibus && config.GetDevicesByType(typeof(Evsatro.Devices.DeviceData.IProfibusDevice)).Length > 0)
                            {
                                hasProfibus = true;
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_LiteVersionProfibusError);
                            }

                            #endregion

                            #region Max points

                            if (!isMaxPoints)
                            {
                                // Points are summed per configuration, not across the project.
                                // With a limit of 100, two configurations of 60 points each raise
                                // no error.
                                int total = 0;
                                foreach (var dev in config)
                                {
                                    total += dev.NumberIOPoints;
                                }
                                if (total > LiteVersionMaxIOPoints)
                                {
                                    isMaxPoints = true;
                                    NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_LiteVersionPointsError);
                                }
                            }

                            #endregion

                            // The redundancy checks sit inside the configuration loop, so they
                            // report once for each configuration while they apply.
                            if (RedundancyHelper.IsClusterRedundantEnabled(projectHandle))
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_HalfClusterNotAllowedInBasicLicense);
                            }

                            // CPU redundancy is checked only when a CPU device exists.
                            var cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                            if (cpu != null
                                && RedundancyHelper.IsCpuRedundancyEnable(cpu.MetaObject))
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_CpuRedundancyNotAllowedInBasicLicense);
                            }

                            int IOModulesCount = 0;
                            foreach (var dev in config)
                            {
                                // A device counts as an I/O module when 41000 is among the
                                // ancestors of its first category. Devices without a DeviceObject
                                // are skipped.
                                if (dev.DeviceObject != null && Evsatro.Devices.DeviceCategories.HasCategory(Evsatro.Devices.DeviceCategories.GetCategoryAncestors(dev.DeviceObject.DeviceInfo.Categories[0]), 41000))
                                {
                                    IOModulesCount++;
                                }
                            }
                            // The module count also resets for each configuration. The limit and
                            // the actual count are passed as the message arguments, for example 20
                            // and 21.
                            if (IOModulesCount > CoDeSysDeviceHelper.NumberLimitOfIOModules())
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_CheckVersionConstraints, CoDeSysDeviceHelper.NumberLimitOfIOModules(), IOModulesCount);
                            }
                        }

                        break;
                    case "Basic":
                        CheckCpuForLicense();

                        // isMaxPoints is declared in the Lite section. A switch block shares one
                        // scope, so the variable is reassigned here before use.
                        isMaxPoints = false;
                        foreach (Configuration config in Configuration.GetAvailableConfigurations(Engine.Projects.PrimaryProject.Handle))
                        {
                            if (!isMaxPoints)
                            {
                                int total = 0;
                                foreach (var dev in config)
                                {
                                    total += dev.NumberIOPoints;
                                }
                                // Basic uses BasicVersionMaxIOPoints, and the message names the
                                // current operation mode.
                                if (total > BasicVersionMaxIOPoints)
                                {
                                    isMaxPoints = true;
                                    NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_BasicVersionPointsError, Key.SoftwareInformation.Instance.License.ProductCode.OperationMode));
                                }
                            }

                            string mode2 = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

                            // Only a project reporting OnlyHalfCluster is rejected here. mode2
                            // repeats the license mode this case already matched.
                            if (Evsatro.Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfo(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle) == CodeBase.Enuns.RedundancyInfoEnum.OnlyHalfCluster && mode2 == "Basic")
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_HalfClusterNotAllowedInBasicLicense);
                            }

                            int IOModulesCount = 0;
                            foreach (var dev in config)
                            {
                                if (dev.DeviceObject != null && Evsatro.Devices.DeviceCategories.HasCategory(Evsatro.Devices.DeviceCategories.GetCategoryAncestors(dev.DeviceObject.DeviceInfo.Categories[0]), 41000))
                                {
                                    IOModulesCount++;
                                }
                            }
                            if (IOModulesCount > CoDeSysDeviceHelper.NumberLimitOfIOModules())
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_CheckVersionConstraints, CoDeSysDeviceHelper.NumberLimitOfIOModules(), IOModulesCount);
                            }
                        }
                        break;

                    case "BigProgram":
                        CheckCpuForLicense();

                        isMaxPoints = false;
                        foreach (Configuration config in Configuration.GetAvailableConfigurations(Engine.Projects.PrimaryProject.Handle))
                        {
                            if (!isMaxPoints)
                            {
                                int total = 0;
                                foreach (var dev in config)
                                {
                                    total += dev.NumberIOPoints;
                                }
                                // BigProgram shares the Basic points limit and message.
                                if (total > BasicVersionMaxIOPoints)
                                {
                                    isMaxPoints = true;
                                    NotifyError(Guid.Empty, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_BasicVersionPointsError, Key.SoftwareInformation.Instance.License.ProductCode.OperationMode));
                                }
                            }

                            string mode2 = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

                            if (Evsatro.Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfo(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle) == CodeBase.Enuns.RedundancyInfoEnum.OnlyHalfCluster && mode2 == "BigProgram")
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_HalfClusterNotAllowedInBasicLicense);
                            }

                            int IOModulesCount = 0;
                            foreach (var dev in config)
                            {
                                if (dev.DeviceObject != null && Evsatro.Devices.DeviceCategories.HasCategory(Evsatro.Devices.DeviceCategories.GetCategoryAncestors(dev.DeviceObject.DeviceInfo.Categories[0]), 41000))
                                {
                                    IOModulesCount++;
                                }
                            }
                            if (IOModulesCount > CoDeSysDeviceHelper.NumberLimitOfIOModules())
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_CheckVersionConstraints, CoDeSysDeviceHelper.NumberLimitOfIOModules(), IOModulesCount);
                            }
                        }
                        break;
                    case "Professional":
                        string mode3 = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

                        // Professional applies only the half-cluster check and the
                        // per-configuration module count, with no CPU or point checks.
                        if (Evsatro.Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfo(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle) == CodeBase.Enuns.RedundancyInfoEnum.OnlyHalfCluster && mode3 == "Professional")
                        {
                            NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_HalfClusterNotAllowedInBasicLicense);
                        }

                        foreach (Configuration config in Configuration.GetAvailableConfigurations(Engine.Projects.PrimaryProject.Handle))
                        {
                            int IOModulesCount = 0;
                            foreach (var dev in config)
                            {
                                if (dev.DeviceObject != null && Evsatro.Devices.DeviceCategories.HasCategory(Evsatro.Devices.DeviceCategories.GetCategoryAncestors(dev.DeviceObject.DeviceInfo.Categories[0]), 41000))
                                {
                                    IOModulesCount++;
                                }
                            }
                            if (IOModulesCount > CoDeSysDeviceHelper.NumberLimitOfIOModules())
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_CheckVersionConstraints, CoDeSysDeviceHelper.NumberLimitOfIOModules(), IOModulesCount);
                            }
                        }

                        break;
                    case "Advanced":
                        // Advanced applies only the per-configuration module count check.
                        foreach (Configuration config in Configuration.GetAvailableConfigurations(Engine.Projects.PrimaryProject.Handle))
                        {
                            int IOModulesCount = 0;
                            foreach (var dev in config)
                            {
                                if (dev.DeviceObject != null && Evsatro.Devices.DeviceCategories.HasCategory(Evsatro.Devices.DeviceCategories.GetCategoryAncestors(dev.DeviceObject.DeviceInfo.Categories[0]), 41000))
                                {
                                    IOModulesCount++;
                                }
                            }
                            if (IOModulesCount > CoDeSysDeviceHelper.NumberLimitOfIOModules())
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_CheckVersionConstraints, CoDeSysDeviceHelper.NumberLimitOfIOModules(), IOModulesCount);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Diagram validation runs only when the command line lacks the "noUI" switch. Serial
        /// configuration is updated in both cases.
        /// </summary>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            if (!new CommandLine().ContainsSwitch("noUI"))
            {
                // When the front editor is not a diagram editor, the cast gives null and
                // validation runs without a configuration.
                var diagramEditor = Engine.Frame.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(diagramEditor, new CommonObjectEventArgs(CommonEventType.Added, e.ProjectHandle, e.ObjectGuid, null));

            }
            UpdateSerialConfiguration(e.ProjectHandle, e.ObjectGuid);
        }

        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Removal validation runs only when a main frame exists. The removed object's meta
            // object is passed instead of a handle and Guid.
            if (Engine.Frame != null)
            {
                var diagramEditor = Engine.Frame.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(diagramEditor, new CommonObjectEventArgs(CommonEventType.Removed, e.MetaObject));
            }
        }

        private void OnDeviceUpdated(object sender, _3S.ElreVia.DeviceObject.DeviceEventArgs e)
        {
            // Skipped while CoDeSysDeviceHelper.IsUpdateDevice is set, so updates made during that
            // phase raise no validation. A main frame is also required.
            if (!CoDeSysDeviceHelper.IsUpdateDevice && Engine.Frame != null)
            {
                var diagramEditor = Engine.Frame.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(diagramEditor, new CommonObjectEventArgs(CommonEventType.Modified, e.ProjectHandle, e.ObjectGuid, e.DeviceIdentification));
            }
        }

        /// <summary>
        /// The editor that raised the event arrives as sender. A sender of any other type becomes
        /// null.
        /// </summary>
        private void OnNonCoDeSysDeviceEvents(object sender, CommonObjectEventArgs e)
        {
            CommonEventsValidation(sender as DiagramEditorWrapper, e);
        }

        /// <summary>
        /// Shared path for added, removed, modified and non-CoDeSys events. Each device
        /// implementing IVerifiableOnCommonEvents is verified with the event. A null editor passes
        /// a null configuration to GetVerifiableDevices.
        /// </summary>
        private void CommonEventsValidation(DiagramEditorWrapper diagramEditor, CommonObjectEventArgs e)
        {
            var projectConfiguration = diagramEditor != null ? diagramEditor.Configuration : null;
            foreach (var obj in GetVerifiableDevices(e.ProjectHandle, typeof(IVerifiableOnCommonEvents), projectConfiguration))
                (obj as IVerifiableOnCommonEvents).Verify(this, e);
        }

        /// <summary>
        /// Newly created projects are validated with loaded set to false.
        /// </summary>
        private void OnProjectCreated(object sender, ProjectCreatedEventArgs e)
        {
            ProjectInitValidation(e.ProjectHandle, false);
        }

        /// <summary>
        /// Switched-in projects are validated with loaded set to true. Switching to no project does
        /// nothing.
        /// </summary>
        private void OnProjectSwitched(IProject oldProject, IProject newProject)
        {
            if (newProject != null)
                ProjectInitValidation(newProject.Handle, true);
        }

        /// <summary>
        /// Lets each IVerifiableOnProjectInit device check a project when it is created or loaded.
        /// The loaded flag tells the two cases apart.
        /// </summary>
        private void ProjectInitValidation(int projectHandle, bool loaded)
        {
            foreach (var obj in GetVerifiableDevices(projectHandle, typeof(IVerifiableOnProjectInit), null))
                (obj as IVerifiableOnProjectInit).Verify(this, projectHandle, loaded);
        }

        /// <summary>
        /// Runs the layout-switch checks for the primary project. The sender supplies both the
        /// configuration and the view passed to each check.
        /// </summary>
        private void OnSwitchingBetweenTargets(object sender, EventArgs e)
        {
            var project = Engine.Projects.PrimaryProject;
            if (project == null)
                return;

            foreach (var obj in GetVerifiableDevices(project.Handle, typeof(IVerifiableOnLayoutSwitch), (sender as DiagramEditorWrapper).Configuration))
                (obj as IVerifiableOnLayoutSwitch).Verify(this, sender as IEditorView);
        }

        /// <summary>
        /// Captures the digits inside a ParameterId element, ignoring letter case and surrounding
        /// whitespace. "&lt;parameterid&gt; 42 &lt;/parameterid&gt;" gives "42" in group 1; signs
        /// and hex letters do not match.
        /// </summary>
        private static readonly Regex ParameterIdRegex = new Regex(@"<ParameterId>\s*([0-9]+)\s*</ParameterId>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Fixed list of the device identification ids of NX3005, NX3020 and NX3030.
        /// </summary>
        private static readonly IList<string> ValidCpusForIec104Server = new List<string> { NX3005.DeviceIdentificationId, NX3020.DeviceIdentificationId, NX3030.DeviceIdentificationId };
    }
}
