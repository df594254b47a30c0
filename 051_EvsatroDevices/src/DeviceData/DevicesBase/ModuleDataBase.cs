/*
 * Supplies module shapes with their rack placement, current figure, diagnostic address data,
 * verification and two edit-and-save routines. Rack placement comes from looking up the parent id
 * in the configuration. RackSlot, RackNum and the instance id build on that lookup, and the
 * Ethercat address comes from a helper applied to this module. Diagnostic info is read from and
 * written to a host parameter on the child connector, and its size comes from the device object or
 * from a connector parameter sub-element. The two save routines hand an update callback to a
 * helper that modifies and saves the device, and the callback writes new values through editor
 * connectors. Verify checks channel tags and descriptions against the length limits and reports
 * invalid connector parameters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;
using static Evsatro.Devices.AP;
using CdsObjectsHelper.Editors;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;
using IVerifier = Evsatro.DiagramEditor.Verifications.IVerifier;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Data for shapes representing modules.
    /// </summary>
    [Serializable]
    public abstract class ModuleDataBase : DeviceDataBase, IRackPosition, Verification.IVerifiableOnCompilation
    {
        #region Constants

        /// <summary>
        /// Maximum length of the name.
        /// </summary>
        public const int MaxModuleNameLength = 255;

        /// <summary>
        /// Maximum length of the name to display.
        /// </summary>
        public const int MaxModuleNameDisplayLength = 24;

        /// <summary>
        /// Maximum length of the description.
        /// </summary>
        public const int MaxModuleDescriptionLength = 255;

        /// <summary>
        /// Maximum length of the description to display.
        /// </summary>
        public const int MaxModuleDescriptionDisplayLength = 48;

        /// <summary>
        /// Maximum length of the tag.
        /// </summary>
        public const int MaxModuleChannelTagLength = 255;

        /// <summary>
        /// Maximum length of the tag to display.
        /// </summary>
        public const int MaxModuleChannelTagDisplayLength = 24;

        /// <summary>
        /// Maximum length of the description.
        /// </summary>
        public const int MaxModuleChannelDescriptionLength = 255;

        /// <summary>
        /// Maximum length of the description to display.
        /// </summary>
        public const int MaxModuleChannelDescriptionDisplayLength = 48;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataBase" /> class.
        /// </summary>
        protected ModuleDataBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataBase" /> class.
        /// </summary>
        /// <param name="uniqueId">The unique identifier.</param>
        /// <param name="configuration">The configuration.</param>
        protected ModuleDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rack the module is in.
        /// </summary>
        [XmlIgnore]
        public RackDataBase Rack
        {
            get
            {
                // An empty parent id means the module has no parent, so the configuration is not
                // queried at all.
                if (!ParentUniqueId.Equals(Guid.Empty))
                {
                    // The as-cast yields null when the parent is not a RackDataBase, so a module
                    // under any other parent also reports no rack.
                    var rack = this.Configuration.GetDevice(ParentUniqueId) as RackDataBase;
                    return rack;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the module slot.
        /// </summary>
        [XmlIgnore]
        public int RackSlot
        {
            get
            {
                var rack = this.Rack;
                if (rack == null)
                {
                    return 99; // Used as a back to front reference in conjunction with modules with item number = zero.
                }

                // The slot number is whatever the parent rack reports for this module.
                return rack.GetDeviceSlot(this);
            }
        }

        /// <summary>
        /// Gets the module rack (aka level).
        /// </summary>
        [XmlIgnore]
        public int RackNum
        {
            get
            {
                var rack = this.Rack;
                if (rack == null)
                {
                    // Modules outside a rack report rack number 0.
                    return 0;
                }

                return rack.Number;
            }
        }

        /// <summary>
        /// Gets the module rack size (aka number of module slots).
        /// </summary>
        [XmlIgnore]
        public int RackSize
        {
            get
            {
                // The slot count comes from the entry DeviceBuilder finds for this device's
                // identification id, not from the parent rack. It falls back to 0 when nothing is
                // found or the entry is not a ModuleBase.
                var moduleBase = DeviceBuilder.FindDeviceById(this.DeviceObject.DeviceIdentification.Id) as ModuleBase;
                if (moduleBase != null)
                {
                    return (int)moduleBase.Slots;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the amount of current consumption or generation.
        /// </summary>
        [XmlIgnore]
        public virtual int CurrentConsumption
        {
            get
            {
                // The value is read from a parameter of the master tool connector. A missing
                // parameter is parsed as an empty string, which fails TryParse and so gives 0, the
                // same as any non-integer text.
                var connector = ParameterHelper.GetMasterToolConnector(this.MetaObject.Object as IDeviceObject);
                var parameter = ParameterHelper.GetConnectorParameter(2231369728L, connector);
                int number;
                if (!int.TryParse(parameter != null ? parameter.Value : string.Empty, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return 0;
                }

                // The stored sign is flipped: a stored 150 is returned as -150.
                // PowerSupplyDataBase flips it back, so a power supply returns +150.
                return -number;
            }
        }

        /// <summary>
        /// Gets the size of the diagnostic information of this device.
        /// </summary>
        public override int DiagInfoSize
        {
            get
            {
                // The internal diagnostics size takes precedence, and the connector parameter's
                // DiagObjectSize sub-element is used only when that size is 0. If the parameter is
                // missing, the result stays 0, and non-numeric sub-element text makes
                // Convert.ToInt32 throw a FormatException.
                var size = CoDeSysDeviceHelper.GetInternalDiagnosticsSize(this.DeviceObject);
                if (size == 0)
                {
                    var parameter = ParameterHelper.GetConnectorParameter(2147483648L, this.ChildConnector);
                    if (parameter != null)
                    {
                        size = Convert.ToInt32(parameter.SubElements["DiagObjectSize"].Value, CultureInfo.InvariantCulture);
                    }
                }

                return size;
            }
        }

        /// <summary>
        /// Gets or sets the diagnostic information.
        /// </summary>
        /// <value>
        /// The diagnostic information as <see cref="IecVariableRange" />
        /// </value>
        [XmlIgnore]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // Reading DiagInfo can change the connector: when symbolic diagnostics apply to
                // the PLC, the address parameter is removed from the host parameter set before the
                // lookup below.
                if (NextoDiagnosticManager.UseSymbolicDiagnostic(this.PlcDeviceIdentification)
                    && this.ChildConnector.HostParameterSet.Contains(2147483650L))
                {
                    this.ChildConnector.HostParameterSet.RemoveParameter(2147483650L);
                }

                var parameter = ParameterHelper.GetConnectorParameter(2147483650L, this.ChildConnector);

                if (parameter != null)
                {
                    var diagAddress = 0;
                    // Text containing '.' or '_' is parsed after both characters are stripped, so
                    // "1_024" becomes 1024 and "1.5" becomes 15. Text that still fails to parse
                    // yields null.
                    if (parameter.Value.Contains(".") || parameter.Value.Contains("_"))
                    {
                        if (int.TryParse(parameter.Value.Replace(".", string.Empty).Replace("_", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out diagAddress))
                        {
                            return parameter == null ? DeviceHelper.MakeDiagAddress(0, 0) : DeviceHelper.MakeDiagAddress(diagAddress, this.DiagInfoSize);
                        }

                        return null;
                    }

                    // Text containing '-' loses only its first character before parsing, so "-40"
                    // becomes 40. The minus sign is therefore never kept as a negative address.
                    if (parameter.Value.Contains("-"))
                    {
                        if (int.TryParse(string.Format(CultureInfo.InvariantCulture, parameter.Value).Remove(0, 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out diagAddress))
                        {
                            return parameter == null ? DeviceHelper.MakeDiagAddress(0, 0) : DeviceHelper.MakeDiagAddress(diagAddress, this.DiagInfoSize);
                        }

                        return null;
                    }

                    // Plain integer text is used as the address as it stands. In every branch the
                    // address is paired with DiagInfoSize to build the range.
                    if (int.TryParse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out diagAddress))
                    {
                        return parameter == null ? DeviceHelper.MakeDiagAddress(0, 0) : DeviceHelper.MakeDiagAddress(diagAddress, this.DiagInfoSize);
                    }

                    return null;
                }

                return null;
            }

            // Like the getter, the setter first drops the address parameter under symbolic
            // diagnostics, so a value assigned then may find no parameter to write to.
            set
            {
                if (NextoDiagnosticManager.UseSymbolicDiagnostic(this.PlcDeviceIdentification)
                    && this.ChildConnector.HostParameterSet.Contains(2147483650L))
                {
                    this.ChildConnector.HostParameterSet.RemoveParameter(2147483650L);
                }

                var parameter = ParameterHelper.GetConnectorParameter(2147483650L, this.ChildConnector);

                if (parameter != null)
                {
                    // Only the start address is stored, as invariant-culture text. The size is not
                    // kept, and the getter recomputes it from DiagInfoSize.
                    parameter.Value = value.Start.Address.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        #endregion

        #region Public Methods

        // SYMBOLIC-IO-CONVERSION
        /// <summary>
        /// Updates the instance id and saves the device.
        /// </summary>
        public void UpdateInstanceIdAndSave()
        {
            // UpdateInstanceId is passed as a callback, so the new values are computed and applied
            // inside the modify-and-save helper, not here.
            var objectRef = this.GetObjectRef();
            AP.EditorHelper.TryModifyAndSaveDevice(objectRef, this.UpdateInstanceId);
        }

        public void UpdateEthercatAddressAndSave()
        {
            var objectRef = this.GetObjectRef();
            // This is the Ethercat counterpart of UpdateInstanceIdAndSave: it uses the same object
            // reference and helper but a different callback.
            AP.EditorHelper.TryModifyAndSaveDevice(objectRef, this.UpdateEthercatAddress);
        }

        /// <summary>
        /// Updates the ethercat address.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public void UpdateEthercatAddress(IEditorDevice editor)
        {
            // The values are computed first, and the private overload then does nothing if the
            // dictionary is empty, which happens when the module has no rack.
            var values = this.GetNewValuesEthercatAddress();
            this.UpdateEthercatAddress(editor, values);
        }

        /// <inheritdoc />
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // All checks run only in the pass before compiling; the pass after compiling reports
            // nothing for modules.
            if (afterCompile)
            {
                // Nothing to do, return asap.
                return;
            }

            // Skipping tags and descriptions does not skip the connector parameter check below,
            // which runs in every pre-compile pass.
            if (!verifier.IgnoreTagAndDescriptions)
            {
                foreach (IParameter rootParameter in ChildConnector.HostParameterSet)
                {
                    // Only input and output channels are checked. For each one, the root parameter
                    // and each of its direct sub-elements is measured separately.
                    if (rootParameter.ChannelType == ChannelType.Input || rootParameter.ChannelType == ChannelType.Output)
                    {
                        // The tag prefix is resolved against the primary project's handle, not
                        // against this.Configuration.ProjectHandle.
                        int projectHandle = Engine.Projects.PrimaryProject.Handle;
                        VerifyTagAndDecriptionLength(verifier, BuildTagValue(projectHandle, rootParameter.IoMapping.VariableMappings), rootParameter.Description);
                        foreach (IDataElement subElement in rootParameter.SubElements)
                        {
                            VerifyTagAndDecriptionLength(verifier, BuildTagValue(projectHandle, subElement.IoMapping.VariableMappings), subElement.Description);
                        }
                    }
                }

                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }

            // Verify connector parameters
            foreach (var verificationResult in verifier.VerifyConnectorParameters(this.DeviceObject))
            {
                if (!verificationResult.Valid)
                {
                    // The message has the form "VisibleName: message". When the result carries no
                    // parameter, the name part is empty and the message starts with ": ".
                    var error = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", verificationResult.Parameter != null ? verificationResult.Parameter.VisibleName : string.Empty, verificationResult.ErrorMessage);
                    verifier.NotifyError(this.UniqueId, error);
                }
            }
        }
        #endregion

        #region Helper Methods

        // SYMBOLIC-IO-CONVERSION
        /// <summary>
        /// Gets the new EthercatAddress information.
        /// </summary>
        /// <returns>A dictionary of new ethercat address information.</returns>
        protected virtual IDictionary<long, string> GetNewValuesEthercatAddress()
        {
            // The address entry is added only when the module sits in a rack. Otherwise the empty
            // dictionary makes UpdateEthercatAddress return without touching the editor.
            var values = new Dictionary<long, string>();

            if (this.Rack != null)
            {
                // The helper's address is turned into text here and parsed back with
                // Int32.TryParse when it is applied.
                var value = string.Format("{0}", RackPositionExtension.GetCytatroSlaveAddress(this));
                values.Add(1074855936L, value);
            }

            return values;
        }

        /// <summary>
        /// Gets the new instance information.
        /// </summary>
        /// <returns>A dictionary of new instance id information.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        protected virtual IDictionary<long, string> GetNewValuesInstanceId()
        {
            var values = new Dictionary<long, string>();
            // No instance id is produced when the child connector lacks this parameter, and an
            // empty result leads UpdateInstanceId to return early.
            var connectorParameter = ParameterHelper.GetConnectorParameter(2147483649L, this.ChildConnector);
            if (connectorParameter != null)
            {
                if (this.Rack != null)
                {
                    // For example, rack 2, slot 3 gives (2 << 8) + 3 = 512 + 3 = 515. The rack
                    // keeps its own byte only while the slot is below 256.
                    int value = (this.Rack.Number << 8) + this.RackSlot; // Rack + Slot shifted into high bytes
                    string single = value.ToString(CultureInfo.InvariantCulture);
                    // An entry is added only when the id differs from the stored value, so an
                    // unchanged id results in no edit and no save of new values.
                    if (string.CompareOrdinal(single, connectorParameter.Value) != 0)
                    {
                        values.Add(2147483649L, single);
                    }
                }
                else
                {
                    // With no rack, an empty string is queued for this id. UpdateInstanceId cannot
                    // parse it as an integer, so nothing is written for it.
                    values.Add(2147483649L, string.Empty);
                }
            }

            return values;
        }

        [Obsolete("MULTI-TARGET.")]
        private static string BuildTagValue(int projectHandle, IVariableMappingCollection variableMappings)
        {
            // The application name prefix and the single separator after it are removed. With
            // application "App", the tag "App.Var" becomes "Var".
            string appName = CodeBase.Helper.ProjectHelper.GetApplicationName(projectHandle);
            // Only the first variable mapping is used, and a channel with no mappings gives an
            // empty tag, which passes every length check.
            string variable = variableMappings.Count > 0 ? variableMappings[0].Variable : string.Empty;
            variable = variable.StartsWith(appName, StringComparison.Ordinal) ? variable.Substring(appName.Length + 1) : variable;
            return variable;
        }

        private void VerifyTagAndDecriptionLength(IVerifier verifier, string tagValue, string descValue)
        {
            // Each limit is tested separately. A 30-character tag gets only the display-length
            // warning, while a 300-character tag gets both the warning and the error.
            if (tagValue.Length > ModuleDataBase.MaxModuleChannelTagDisplayLength)
            {
                verifier.NotifyWarning(UniqueId, string.Format(CultureInfo.InvariantCulture, Resources.Strings.ModbusMappingData_TagExceededWarning, ModuleDataBase.MaxModuleChannelTagDisplayLength));
            }

            if (tagValue.Length > ModuleDataBase.MaxModuleChannelTagLength)
            {
                verifier.NotifyError(UniqueId, string.Format(CultureInfo.InvariantCulture, Resources.Strings.ModbusMappingData_TagExceededError, ModuleDataBase.MaxModuleChannelTagLength));
            }

            // Descriptions follow the same pattern with the limits of 48 for display and 255 for
            // storage.
            if (descValue.Length > ModuleDataBase.MaxModuleChannelDescriptionDisplayLength)
            {
                verifier.NotifyWarning(UniqueId, string.Format(CultureInfo.InvariantCulture, Resources.Strings.ModbusMappingData_DescriptionExceededWarning, ModuleDataBase.MaxModuleChannelDescriptionDisplayLength));
            }

            if (descValue.Length > ModuleDataBase.MaxModuleChannelDescriptionLength)
            {
                verifier.NotifyError(UniqueId, string.Format(CultureInfo.InvariantCulture, Resources.Strings.ModbusMappingData_DescriptionExceededError, ModuleDataBase.MaxModuleChannelDescriptionLength));
            }
        }

        // SYMBOLIC-IO-CONVERSION
        /// <summary>
        /// Updates the Ethercat Channel Address.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="values">The values.</param>
        private void UpdateEthercatAddress(IEditorDevice editor, IDictionary<long, string> values)
        {
            // An empty dictionary returns before the editor object is requested.
            if (values.Count == 0)
            {
                return;
            }

            // The connector id is taken from the object the editor holds, so the edit targets the
            // editor's copy rather than this data object's DeviceObject.
            var childConnectorId = GetChildConnectorId(editor.GetObject(false));

            // Update values on editors instead of directly on data elements
            foreach (var pair in values)
            {
                long id = pair.Key;
                int value;
                // Entries whose text is not an integer are skipped silently.
                if (Int32.TryParse(pair.Value, out value))
                {
                    // A fresh editor connector is created for each entry, and the parameter id is
                    // passed alongside the new value.
                    editor.CreateEditorConnector(childConnectorId).TryUpdateValue(value, id, null);
                }
            }
        }

        private CodeObject.ObjectRef GetObjectRef()
        {
            // The reference pairs the configuration's project handle with this module's unique id,
            // and that pair identifies the device that the save helpers edit.
            var projectHandle = this.Configuration.ProjectHandle;
            return new CodeObject.ObjectRef(projectHandle, UniqueId);
        }

        /// <summary>
        /// Updates the instance id.
        /// </summary>
        /// <param name="editor">The editor.</param>
        private void UpdateInstanceId(IEditorDevice editor)
        {
            // Both the change detection and the missing-parameter case are handled in
            // GetNewValuesInstanceId, so an empty result means there is nothing to write.
            var values = this.GetNewValuesInstanceId();
            if (values.Count == 0)
            {
                return;
            }

            var childConnectorId = GetChildConnectorId(editor.GetObject(false));

            // update values on editors instead of directly on data elements
            foreach (var pair in values)
            {
                var id = pair.Key;
                int value;
                // As in UpdateEthercatAddress, text that does not parse as an integer, including
                // the empty string queued for a module without a rack, is skipped.
                if (Int32.TryParse(pair.Value, out value))
                {
                    editor.CreateEditorConnector(childConnectorId).TryUpdateValue(value, id, null);
                }
            }
        }

        #endregion
    }
}
