/*
 * Provides the shared base for plug-in modules that sit in a rack. It works out the module's rack,
 * slot, rack number and slot count, and reads its current consumption and diagnostics size and
 * address from connector parameters. When the rack position changes, it rewrites the instance id
 * and EtherCAT address parameters, and it verifies channel tag and description lengths plus
 * connector parameters. The public update methods first collect only the parameters whose value
 * actually changes, then write them and, in the AndSave variants, call Save. Both the EtherCAT
 * address and the instance id are encoded as rack number shifted left by eight plus slot.
 */
#pragma warning disable SA1652
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using CodeBase.Helper;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// The <see cref="ModuleDataBase"/> class provides serializable functionality for a plug-in module.
    /// </summary>
    [Serializable]
    public abstract class ModuleDataBase : DeviceDataBase, IVerifiableOnCompilation
    {
        /// <summary>
        /// Variable tag maximum name length.
        /// </summary>
        public const int MaxModuleNameLength = 255;

        /// <summary>
        /// Variable tag maximum display name length.
        /// </summary>
        public const int MaxModuleNameDisplayLength = 24;

        /// <summary>
        /// Variable tag maximum description length.
        /// </summary>
        public const int MaxModuleDescriptionLength = 255;

        /// <summary>
        /// Variable tag maximum display description length.
        /// </summary>
        public const int MaxModuleDescriptionDisplayLength = 48;

        /// <summary>
        /// Variable tag maximum name length.
        /// </summary>
        public const int MaxModuleChannelTagLength = 255;

        /// <summary>
        /// Variable tag maximum display name length.
        /// </summary>
        public const int MaxModuleChannelTagDisplayLength = 24;

        /// <summary>
        /// Variable tag maximum description length.
        /// </summary>
        public const int MaxModuleChannelDescriptionLength = 255;

        /// <summary>
        /// Variable tag maximum display description length.
        /// </summary>
        public const int MaxModuleChannelDescriptionDisplayLength = 48;

        /// <summary>
        /// Parameter id of the current consumption parameter.
        /// </summary>
        private const long CurrentConsumptionParameterId = 2231369728L;

        /// <summary>
        /// Parameter id of the diagnostics setting parameter.
        /// </summary>
        private const long DiagnosticsSettingParameterId = 2147483648L;

        /// <summary>
        /// Parameter id of the device id class and instance parameter.
        /// </summary>
        private const long DeviceIdClassAndInstanceParameterId = 2147483649L;

        /// <summary>
        /// Parameter id of the diagnostics information parameter.
        /// </summary>
        private const long DiagnosticsInformationParameterId = 2147483650L;

        /// <summary>
        /// Parameter id of the EtherCAT address parameter.
        /// </summary>
        private const long EtherCATParametersParameterId = 1074855936L;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataBase"/> class.
        /// </summary>
        protected ModuleDataBase()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataBase"/> class.
        /// </summary>
        /// <param name="uniqueId">The device unique id.</param>
        /// <param name="configuration">The device configuration.</param>
        protected ModuleDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the rack of which this device is part.
        /// </summary>
        /// <value>The rack or <c>null</c>.</value>
        [XmlIgnore]
        public RackDataBase Rack
        {
            // Looks the parent up in the configuration by ParentUniqueId, so the result always
            // reflects the current parent link rather than a cached rack.
            get
            {
                var unused = ParentUniqueId;

                // An empty parent id yields null without a lookup; a parent that exists but is not
                // a RackDataBase also yields null through the as cast.
                return !ParentUniqueId.Equals(Guid.Empty) ? Configuration.GetDevice(ParentUniqueId) as RackDataBase : null;
            }
        }

        /// <summary>
        /// Gets the slot of this rack.
        /// </summary>
        [XmlIgnore]
        public int RackSlot
        {
            get
            {
                RackDataBase rack = Rack;

                // With no rack the slot is reported as 99; otherwise the rack itself decides the
                // slot index of this module.
                return rack == null ? 99 : rack.GetDeviceSlot(this);
            }
        }

        /// <summary>
        /// Gets the number of the rack of which this device is part.
        /// </summary>
        [XmlIgnore]
        public int RackNum
        {
            get
            {
                RackDataBase rack = Rack;

                // Modules outside a rack report rack number 0, which the address encodings below
                // then use as their high byte.
                return rack == null ? 0 : rack.Number;
            }
        }

        /// <summary>
        /// Gets the size of the rack.
        /// </summary>
        [XmlIgnore]
        public int RackSize
        {
            get
            {
                uint size;

                // Compares this device's own identification id against each known type in turn and
                // creates a throwaway instance only to read its Slots value; the first match wins.
                if (DeviceObject.DeviceIdentification.Id == NX1001.DeviceIdentificationId)
                {
                    size = (new NX1001()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX1005.DeviceIdentificationId)
                {
                    size = (new NX1005()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX1800.DeviceIdentificationId)
                {
                    size = (new NX1800()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX2001.DeviceIdentificationId)
                {
                    size = (new NX2001()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX2800.DeviceIdentificationId)
                {
                    size = (new NX2800()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX2020.DeviceIdentificationId)
                {
                    size = (new NX2020()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3003.DeviceIdentificationId)
                {
                    size = (new NX3003()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3004.DeviceIdentificationId)
                {
                    size = (new NX3004()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3005.DeviceIdentificationId)
                {
                    size = (new NX3005()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3010.DeviceIdentificationId)
                {
                    size = (new NX3010()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3020.DeviceIdentificationId)
                {
                    size = (new NX3020()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3030.DeviceIdentificationId)
                {
                    size = (new NX3030()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5100.DeviceIdentificationId)
                {
                    size = (new NX5100()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5101.DeviceIdentificationId)
                {
                    size = (new NX5101()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5110.DeviceIdentificationId)
                {
                    size = (new NX5110()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX4000.DeviceIdentificationId)
                {
                    size = (new NX4000()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX4010.DeviceIdentificationId)
                {
                    size = (new NX4010()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5000.DeviceIdentificationId)
                {
                    size = (new NX5000()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
                {
                    size = (new NX5001()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5002.DeviceIdentificationId)
                {
                    size = (new NX5002()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX6000.DeviceIdentificationId)
                {
                    size = (new NX6000()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX6010.DeviceIdentificationId)
                {
                    size = (new NX6010()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX6014.DeviceIdentificationId)
                {
                    size = (new NX6014()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX6020.DeviceIdentificationId)
                {
                    size = (new NX6020()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX6100.DeviceIdentificationId)
                {
                    size = (new NX6100()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX8000.DeviceIdentificationId)
                {
                    size = (new NX8000()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX8100.DeviceIdentificationId)
                {
                    size = (new NX8100()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ1001.DeviceIdentificationId)
                {
                    size = (new NJ1001()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ1005.DeviceIdentificationId)
                {
                    size = (new NJ1005()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ2001.DeviceIdentificationId)
                {
                    size = (new NJ2001()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6000.DeviceIdentificationId)
                {
                    size = (new NJ6000()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6001.DeviceIdentificationId)
                {
                    size = (new NJ6001()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6005.DeviceIdentificationId)
                {
                    size = (new NJ6005()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6010.DeviceIdentificationId)
                {
                    size = (new NJ6010()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6011.DeviceIdentificationId)
                {
                    size = (new NJ6011()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6020.DeviceIdentificationId)
                {
                    size = (new NJ6020()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6100.DeviceIdentificationId)
                {
                    size = (new NJ6100()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NJ6101.DeviceIdentificationId)
                {
                    size = (new NJ6101()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX5110NJ.DeviceIdentificationId)
                {
                    size = (new NX5110NJ()).Slots;
                }
                else if (DeviceObject.DeviceIdentification.Id == NX3810.DeviceIdentificationId)
                {
                    size = (new NX3810()).Slots;
                }
                else
                {
                    // Any identification id not listed falls through to a slot count of 0.
                    size = 0;
                }

                // Slots is unsigned, so the value is cast to int for the public property.
                return (int)size;
            }
        }

        /// <summary>
        /// Gets the device current consumption current.
        /// </summary>
        /// <value>The device current consumption current.</value>
        [XmlIgnore]
        public virtual int CurrentConsumption
        {
            get
            {
                // The current consumption is read from the master tool connector of the meta
                // object's device, not from ChildConnector.
                IConnector masterToolConnector = ParameterHelper.GetMasterToolConnector(MetaObject.Object as IDeviceObject);

                IParameter parameter = ParameterHelper.GetConnectorParameter(CurrentConsumptionParameterId, masterToolConnector);

                // A missing parameter is parsed as an empty string, which fails TryParse and so
                // ends in the zero return below instead of an exception.
                bool resultConversion = int.TryParse(
                    parameter != null ? parameter.Value : string.Empty,
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture,
                    out int result);

                if (!resultConversion)
                {
                    return 0;
                }

                // The stored value is negated, so a parameter value of "150" gives -150; the power
                // supply subclass negates this result again and so reports +150.
                return -result;
            }
        }

        /// <inheritdoc />
        public override int DiagInfoSize
        {
            get
            {
                // Diagnostic size override
                int diagnosticsSize = CoDeSysDeviceHelper.GetInternalDiagnosticsSize(DeviceObject);

                // Only when the internal diagnostics size is 0 does the code fall back to the
                // DiagObjectSize sub-element of the diagnostics setting parameter; if that
                // parameter is also absent the result stays 0.
                if (diagnosticsSize == 0)
                {
                    IParameter parameter = ParameterHelper.GetConnectorParameter(DiagnosticsSettingParameterId, ChildConnector);

                    if (parameter != null)
                    {
                        diagnosticsSize = Convert.ToInt32(parameter.SubElements["DiagObjectSize"].Value, CultureInfo.InvariantCulture);
                    }
                }

                return diagnosticsSize;
            }
        }

        /// <inheritdoc />
        [XmlIgnore]
#pragma warning disable SA1121 // UseBuiltInTypeAlias
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // The diagnostics information parameter holds the address as text, and three text
                // forms are accepted in the order checked below; every parsed number is paired
                // with DiagInfoSize to build the range.
                IParameter parameter = ParameterHelper.GetConnectorParameter(DiagnosticsInformationParameterId, ChildConnector);

                if (parameter != null)
                {
                    // Dots and underscores are stripped before parsing, so "1.234" and "1_234"
                    // both become 1234; a string that still fails to parse gives null.
                    if (parameter.Value.Contains(".") || parameter.Value.Contains("_"))
                    {
                        if (int.TryParse(parameter.Value.Replace(".", string.Empty).Replace("_", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out int diagInfo))
                        {
                            return DeviceHelper.MakeDiagAddress(diagInfo, DiagInfoSize);
                        }

                        return null;
                    }

                    if (parameter.Value.Contains("-"))
                    {
                        // For text containing a dash, the first character is dropped and the rest
                        // is parsed, so "-42" becomes 42.
                        if (int.TryParse(string.Format(CultureInfo.InvariantCulture, parameter.Value, Array.Empty<object>()).Remove(0, 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int diagInfo))
                        {
                            return DeviceHelper.MakeDiagAddress(diagInfo, DiagInfoSize);
                        }

                        return null;
                    }

                    // Plain numeric text is parsed directly; anything else, such as letters, gives
                    // null.
                    if (int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int diagInfo2))
                    {
                        return DeviceHelper.MakeDiagAddress(diagInfo2, DiagInfoSize);
                    }

                    return null;
                }

                // With no diagnostics information parameter on the child connector there is no
                // address to report.
                return null;
            }

            set
            {
                IParameter parameter = ParameterHelper.GetConnectorParameter(DiagnosticsInformationParameterId, ChildConnector);

                if (parameter != null)
                {
                    // Only the start address is written back, as invariant-culture text; the range
                    // length is not stored, and a missing parameter makes the setter do nothing.
                    parameter.Value = value.Start.Address.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
#pragma warning restore SA1121 // UseBuiltInTypeAlias

        /// <inheritdoc />
        public override void UpdateInstanceId()
        {
            IParameter6 parameter = ParameterHelper.GetConnectorParameter(DeviceIdClassAndInstanceParameterId, ChildConnector);

            if (parameter != null)
            {
                // Writes directly to the child connector parameter, without the change check or
                // save that the dictionary-based path performs.
                if (Rack != null)
                {
                    // Rack number goes into the high bits and slot into the low byte, for example
                    // rack 2 and slot 5 give (2 << 8) + 5 = 517.
                    int value = (Rack.Number << 8) + RackSlot;

                    parameter.Value = value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // A module without a rack has its instance id cleared to an empty string.
                    parameter.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Update instance id and save device on variable.
        /// </summary>
        public void UpdateInstanceIdAndSave()
        {
            // The derived-class hook decides which parameters change; an empty dictionary means
            // nothing is modified and nothing is saved.
            IDictionary<long, string> newValues = GetNewValuesInstanceId();

            if (newValues.Count > 0)
            {
                // The modifiable copy is requested before any parameter is written, so the writes
                // in UpdateInstanceId go through ChildConnector only after this call.
                GetModifyableCopy();

                UpdateInstanceId(newValues);

                // Saving happens only after all changed values have been written.
                Save();
            }
        }

        /// <summary>
        /// Update ethercat addresse rack number on variable.
        /// </summary>
        public void UpdateEthercatAddress()
        {
            // Applies the changed EtherCAT address values without calling Save, leaving
            // persistence to the caller.
            UpdateEthercatAddress(GetNewValuesEthercatAddress());
        }

        /// <summary>
        /// Update ethercat address and save device on variable.
        /// </summary>
        public void UpdateEthercatAddressAndSave()
        {
            IDictionary<long, string> newValues = GetNewValuesEthercatAddress();

            // Skipping an empty dictionary avoids a Save when the address already matches the rack
            // position.
            if (newValues.Count > 0)
            {
                UpdateEthercatAddress(newValues);

                Save();
            }
        }

        /// <inheritdoc />
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // After a compile nothing is checked; all verification here happens before compiling.
            if (afterCompile)
            {
                return;
            }

            // Tag and description checks are optional, but the connector parameter checks further
            // down run either way.
            if (!verifier.IgnoreTagAndDescriptions)
            {
                IConnector childConnector = ChildConnector;

                foreach (IParameter parameter in childConnector.HostParameterSet)
                {
                    // Only parameters of the Parameter and Discovery channel types are checked;
                    // any other channel type is skipped together with its sub-elements.
                    if ((parameter.ChannelType != ChannelType.Parameter) && (parameter.ChannelType != ChannelType.Discovery))
                    {
                        continue;
                    }

                    // The project handle is used to look up the application name, which
                    // BuildTagValue strips from each mapped variable.
                    int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
                    string tagValue = BuildTagValue(projectHandle, parameter.IoMapping.VariableMappings);
                    string descValue = parameter.Description;

                    // The tag comes from the first variable mapping and the description from the
                    // parameter itself; both are checked against warning and error limits.
                    VerifyTagAndDecriptionLength(verifier, tagValue, descValue);

                    // Sub-elements carry their own mappings and descriptions, so each one is
                    // measured separately from its parent parameter.
                    foreach (IDataElement subParameter in parameter.SubElements)
                    {
                        tagValue = BuildTagValue(projectHandle, subParameter.IoMapping.VariableMappings);
                        descValue = subParameter.Description;

                        VerifyTagAndDecriptionLength(verifier, tagValue, descValue);
                    }
                }

                // Check IO-Description of this device and it's subdevices
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }

            // verify connector Parameter
            var verificationResults = verifier.VerifyConnectorParameters(DeviceObject);
            // Each invalid result becomes an error tied to this device; valid results are ignored.
            foreach (ParameterVerificationResult result in verificationResults)
            {
                if (result.Valid == false)
                {
                    // The message has the form "VisibleName: ErrorMessage", with an empty name
                    // part when the result carries no parameter.
                    string message = String.Format(
                    CultureInfo.InvariantCulture,
                    "{0}: {1}",
                    result.Parameter != null ? result.Parameter.VisibleName : string.Empty,
                    result.ErrorMessage);
                    verifier.NotifyError(UniqueId, message);
                }
            }
        }

        /// <summary>
        /// Allows derived classes to specify the value when updating ethercat address.
        /// </summary>
        /// <returns>The dictionary with parameter ids and values to update.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        protected virtual IDictionary<long, string> GetNewValuesEthercatAddress()
        {
            // Starts empty, so a module without a rack or without the EtherCAT parameter returns
            // no changes.
            Dictionary<long, string> newValues = new Dictionary<long, string>();

            // Only in a rack a modul has a valid addresse
            if (Rack != null)
            {
                IParameter6 parameter = ParameterHelper.GetConnectorParameter(EtherCATParametersParameterId, ChildConnector);

                if (parameter != null)
                {
                    // Uses the same encoding as the instance id, for example rack 1 and slot 3
                    // give 256 + 3 = 259.
                    int value = (Rack.Number << 8) + RackSlot;

                    string newValue = value.ToString(CultureInfo.InvariantCulture);

                    // The entry is added only when the new text differs ordinally from the current
                    // value, which keeps the AndSave path from saving unchanged data.
                    if (string.CompareOrdinal(newValue, parameter.Value) != 0)
                    {
                        newValues.Add(EtherCATParametersParameterId, newValue);
                    }
                }
            }

            return newValues;
        }

        /// <summary>
        /// Allows derived classes to specify the value when updating device is id.
        /// </summary>
        /// <returns>The dictionary with parameter ids and values to update.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        protected virtual IDictionary<long, string> GetNewValuesInstanceId()
        {
            Dictionary<long, string> newValues = new Dictionary<long, string>();

            // Derived classes can override this method to supply other parameter ids or values;
            // the base version handles only the device id class and instance parameter.
            IParameter6 parameter = ParameterHelper.GetConnectorParameter(DeviceIdClassAndInstanceParameterId, ChildConnector);

            if (parameter != null)
            {
                if (Rack != null)
                {
                    int value = (Rack.Number << 8) + RackSlot;

                    string newValue = value.ToString(CultureInfo.InvariantCulture);

                    // In a rack the value is compared first, so an unchanged instance id produces
                    // no entry.
                    if (string.CompareOrdinal(newValue, parameter.Value) != 0)
                    {
                        newValues.Add(DeviceIdClassAndInstanceParameterId, newValue);
                    }
                }
                else
                {
                    // Without a rack the empty value is added without comparing, so
                    // UpdateInstanceIdAndSave goes on to save whenever the parameter exists, even
                    // if it is already empty.
                    newValues.Add(DeviceIdClassAndInstanceParameterId, string.Empty);
                }
            }

            return newValues;
        }

        /// <summary>
        /// Returns the first mapped variable name with its application prefix removed, or an empty
        /// string when the parameter has no mappings.
        /// </summary>
        private static string BuildTagValue(int projectHandle, IVariableMappingCollection variableMappings)
        {
            string applicationName = ProjectHelper.GetApplicationName(projectHandle);

            string tagValue = variableMappings.Count > 0 ? variableMappings[0].Variable : string.Empty;

            // The prefix and the one character after it are removed, so with application "App" the
            // mapping "App.Motor1" becomes "Motor1"; names without the prefix are returned
            // unchanged.
            tagValue = tagValue.StartsWith(applicationName, StringComparison.Ordinal) ? tagValue.Substring(applicationName.Length + 1) : tagValue;

            return tagValue;
        }

        /// <summary>
        /// Each text is checked against a shorter display limit that raises a warning and a longer
        /// limit that raises an error.
        /// </summary>
        private void VerifyTagAndDecriptionLength(IVerifier verifier, string tagValue, string descValue)
        {
            // The two tag checks are independent, so a 30-character tag gives only a warning,
            // while a 300-character tag gives both the warning and the error.
            if (tagValue.Length > MaxModuleChannelTagDisplayLength)
            {
                verifier.NotifyWarning(
                    UniqueId,
                    string.Format(CultureInfo.InvariantCulture, Strings.ModbusMappingData_TagExceededWarning, MaxModuleChannelTagDisplayLength));
            }

            if (tagValue.Length > MaxModuleChannelTagLength)
            {
                verifier.NotifyError(
                    UniqueId,
                    string.Format(CultureInfo.InvariantCulture, Strings.ModbusMappingData_TagExceededError, MaxModuleChannelTagLength));
            }

            // Descriptions follow the same pattern with a display limit of 48 and a hard limit of
            // 255 characters.
            if (descValue.Length > MaxModuleChannelDescriptionDisplayLength)
            {
                verifier.NotifyWarning(
                    UniqueId,
                    string.Format(CultureInfo.InvariantCulture, Strings.ModbusMappingData_DescriptionExceededWarning, MaxModuleChannelDescriptionDisplayLength));
            }

            if (descValue.Length > MaxModuleChannelDescriptionLength)
            {
                verifier.NotifyError(
                    UniqueId,
                    string.Format(CultureInfo.InvariantCulture, Strings.ModbusMappingData_DescriptionExceededError, MaxModuleChannelDescriptionLength));
            }
        }

        /// <summary>
        /// Compares each requested value against the unmodified master tool connector and writes
        /// only the values that differ, into a modifiable copy.
        /// </summary>
        private void UpdateEthercatAddress(IDictionary<long, string> newValues)
        {
            IConnector9 originalConnector = ParameterHelper.GetMasterToolConnector(DeviceObject) as IConnector9;
            IConnector9 modifyableConnector = null;

            foreach (KeyValuePair<long, string> pair in newValues)
            {
                long id = pair.Key;
                string newValue = pair.Value;

                // The comparison uses the original connector, so values that already match never
                // cause a modifiable copy to be created.
                var notModifiedParameter = ParameterHelper.GetConnectorParameter(id, originalConnector);

                if (string.CompareOrdinal(notModifiedParameter.Value, newValue) != 0)
                {
                    // Only get the modifyable connector on first change,
                    // hits a loop otherwise
                    if (modifyableConnector == null)
                    {
                        // The modifiable connector is taken from the modifiable copy's device
                        // object and then reused for every later changed parameter in the same
                        // call.
                        modifyableConnector = ParameterHelper.GetMasterToolConnector(GetModifyableCopy().Object as IDeviceObject) as IConnector9;
                    }

                    var modifiedParameter = ParameterHelper.GetConnectorParameter(id, modifyableConnector);

                    // The write goes to the copy's parameter, not to the one that was compared.
                    modifiedParameter.Value = newValue;
                }
            }
        }

        /// <summary>
        /// Writes each requested value into the matching child connector parameter, skipping values
        /// that are already equal.
        /// </summary>
        private void UpdateInstanceId(IDictionary<long, string> newValues)
        {
            foreach (KeyValuePair<long, string> pair in newValues)
            {
                long id = pair.Key;
                string newValue = pair.Value;

                // Ids in the dictionary are looked up again on ChildConnector, so an override of
                // GetNewValuesInstanceId should supply ids that exist on that connector.
                IParameter6 parameter = ParameterHelper.GetConnectorParameter(id, ChildConnector);

                if (string.CompareOrdinal(parameter.Value, newValue) != 0)
                {
                    parameter.Value = newValue;
                }
            }
        }
    }
}
