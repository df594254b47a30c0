namespace Evsatro.Devices.DeviceData.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.SystemInstances;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Redundancy;
    using _3S.ElreVia.TaskConfig;
    using CodeBase.CommonInterfaces;
    using DeviceData.Accessories;
    using DeviceData.Cables;
    using DeviceData.DevicesBase;
    using Redundancy;
    using Resources;
    using Configurations.Helpers;
    using Utilities;
    using Utilities.IecVar;
    using Utilities.Verification;
    using Verification;

    /// <summary>
    /// Defines the NX4010 module object properties.
    /// </summary>
    [Serializable]
    public partial class NX4010Data : ModuleDataBase, IVerifiableOnCompilation, IHasRedundancyOptions
    {
        /// <summary>
        /// Identifier of the ModuleType in the database.
        /// </summary>
        public const int ModuleType = 49168;

        /// <summary>
        /// The default value for the TByte maximum overhead.
        /// </summary>
        private const decimal DefaultTByteMaximumRedundancy = 0.00015m;

        /// <summary>
        /// The default value for the offset maximum overhead.
        /// </summary>
        private const int DefaultOffsetMaximumRedundancyOverhead = 14;

        /// <summary>
        /// The default value for the redundancy variable maximum size.
        /// </summary>
        private const int DefaultRedundancyVariableMaximumSize = 786432;

        /// <summary>
        /// The NETA connector identifier.
        /// </summary>
        private const int NETAConnectorId = 8;

        /// <summary>
        /// The NETB connector identifier.
        /// </summary>
        private const int NETBConnectorId = 9;

        /// <summary>
        /// The name of the section that contains configuration for the MasterTool in the device description.
        /// </summary>
        private const string MasterToolTargetSectionName = "mastertool_configuration";

        /// <summary>
        /// The recommended module slot in a rack.
        /// </summary>
        private const int NX4010SlotInRack = 4;

        /// <summary>
        /// Flag reset each time the maximum redundancy overhead verification is triggered.
        /// </summary>
        private static bool addLateLanguageModel = false;

        /// <summary>
        /// The event manager
        /// </summary>
        private IEventManager _eventManager;

        /// <summary>
        /// The verifier object.
        /// </summary>
        private IVerifier _verifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4010Data"/> class.
        /// </summary>
        public NX4010Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX4010Data"/> class with
        /// device Guid and a device configuration.
        /// </summary>
        /// <param name="uniqueId">Device guid.</param>
        /// <param name="configuration">Device configuration.</param>
        public NX4010Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <inheritdoc />
        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                // Exactly one entry is returned, built from the current link network parameter.
                // The value is read each time the sequence is enumerated.
                yield return new RedundancyOptionsDevice(RedundancyLinkNetwork, DeviceName, MetaObject.ObjectGuid, null);
            }
        }

        /// <summary>
        /// Gets the maximum size of the m memory.
        /// </summary>
        /// <value>
        /// The maximum size of the m memory.
        /// </value>
        private int RedundancyMMemoryLimit
        {
            get
            {
                // Like the offset getter that uses the same parameter, a missing parameter gives 0.
                // A MaxValue that is not numeric throws a FormatException.
                IParameter parameter = ParameterHelper.GetParameter(10, this.DeviceObject, ModuleType);
                return parameter != null ? Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture) : 0;
            }
        }

        /// <summary>
        /// Gets the offset maximum redundancy.
        /// </summary>
        /// <value>
        /// The offset maximum redundancy.
        /// </value>
        private int OffsetMaximumRedundancyOverhead
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                    14,
                    this.DeviceObject,
                    ModuleType);

                // For offset and TByte overhead the DefaultValue is read, not the Value, so user
                // edits to these parameters have no effect. The constants apply only when the
                // parameter is missing.
                return parameter != null ? Convert.ToInt32(parameter.DefaultValue, CultureInfo.InvariantCulture) : DefaultOffsetMaximumRedundancyOverhead;
            }
        }

        /// <summary>
        /// Gets the TByte maximum redundancy.
        /// </summary>
        /// <value>
        /// The TByte maximum redundancy.
        /// </value>
        private decimal TByteMaximumRedundancyOverhead
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                    15,
                    this.DeviceObject,
                    ModuleType);

                return parameter != null ? Convert.ToDecimal(parameter.DefaultValue, CultureInfo.InvariantCulture) : DefaultTByteMaximumRedundancy;
            }
        }

        /// <summary>
        /// Gets the maximum size of the redundancy variable.
        /// </summary>
        /// <value>
        /// The maximum size of the redundancy variable.
        /// </value>
        private int RedundancyVariableMaximumSize
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                    16,
                    this.DeviceObject,
                    ModuleType);
                // Unlike the two overhead getters, this one reads the current Value.
                return parameter != null ? Convert.ToInt32(parameter.Value, CultureInfo.InvariantCulture) : DefaultRedundancyVariableMaximumSize;
            }
        }

        /// <summary>
        /// Gets the maximum size of the q memory for the dvr.
        /// </summary>
        /// <value>
        /// The maximum size of the q memory for the dvr.
        /// </value>
        private int RedundancyQMemoryLimit
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(12, this.DeviceObject, ModuleType);
                return parameter != null ? Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture) : 0;
            }
        }

        /// <summary>
        /// Gets the maximum size of the i memory.
        /// </summary>
        /// <value>
        /// The maximum size of the i memory.
        /// </value>
        private int RedundancyIMemoryLimit
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(11, this.DeviceObject, ModuleType);
                return parameter != null ? Convert.ToInt32(parameter.MaxValue, CultureInfo.InvariantCulture) : 0;
            }
        }

        /// <summary>
        /// Gets the m memory offset.
        /// </summary>
        /// <value>
        /// The m memory offset or an empty range at %MB0 if there is no m area.
        /// </value>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        private IecVariableRange RedundancyMMemoryOffset
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                       10,
                       this.DeviceObject,
                       ModuleType);
                // The start byte comes from parameter 10 and the length from parameter 6. The
                // length getter throws when parameter 6 is missing even if parameter 10 exists, so
                // the empty %MB0 range is returned only when parameter 10 is missing.
                return parameter != null ? new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%MB{0}", parameter.Value)), RedundancyMMemoryLength) : new IecVariableRange("%MB0", 0);
            }
        }

        /// <summary>
        /// Gets the length of the m memory.
        /// </summary>
        /// <value>
        /// The length of the m memory.
        /// </value>
        private int RedundancyMMemoryLength
        {
            get
            {
                string value = ParameterHelper.GetParameter(
                    6,
                    this.DeviceObject,
                    ModuleType).Value;

                // int.Parse throws on an empty or non-integer value, and that stops verification.
                return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the i memory offset.
        /// </summary>
        /// <value>
        /// The i memory offset or an empty range at %IB0 if there is no i area.
        /// </value>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        private IecVariableRange RedundancyIMemoryOffset
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                    11,
                    this.DeviceObject,
                    ModuleType);
                return parameter != null ? new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%IB{0}", parameter.Value)), RedundancyIMemoryLength) : new IecVariableRange("%IB0", 0);
            }
        }

        /// <summary>
        /// Gets the length of the i memory.
        /// </summary>
        /// <value>
        /// The length of the i memory.
        /// </value>
        private int RedundancyIMemoryLength
        {
            get
            {
                string value = ParameterHelper.GetParameter(
                    7,
                    this.DeviceObject,
                    ModuleType).Value;

                return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the q memory for DVR offset.
        /// </summary>
        /// <value>
        /// The q memory offset for DVR or an empty range at %QB0 if there is no q area.
        /// </value>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        private IecVariableRange RedundancyQMemoryOffsetDvr
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                    12,
                    this.DeviceObject,
                    ModuleType);
                return parameter != null ? new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QB{0}", parameter.Value)), RedundancyQMemoryLengthDvr) : new IecVariableRange("%QB0", 0);
            }
        }

        /// <summary>
        /// Gets the length of the q memory for DVR.
        /// </summary>
        /// <value>
        /// The length of the q memory for DVR.
        /// </value>
        private int RedundancyQMemoryLengthDvr
        {
            get
            {
                string value = ParameterHelper.GetParameter(
                    8,
                    this.DeviceObject,
                    ModuleType).Value;

                return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the q memory for diagnostics offset.
        /// </summary>
        /// <value>
        /// The q memory offset for diagnostics or an empty range at %QB0 if there is no q area.
        /// </value>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        private IecVariableRange RedundancyQMemoryOffsetDiag
        {
            get
            {
                IParameter parameter = ParameterHelper.GetParameter(
                    13,
                    this.DeviceObject,
                    ModuleType);
                // The diagnostic Q range uses the same %QB space as the DVR range, which is why
                // VerifyQAreas checks them for overlap.
                return parameter != null ? new IecVariableRange(new IecVariable(string.Format(CultureInfo.InvariantCulture, "%QB{0}", parameter.Value)), RedundancyQMemoryLengthDiag) : new IecVariableRange("%QB0", 0);
            }
        }

        /// <summary>
        /// Gets the length of the q memory for diagnostics.
        /// </summary>
        /// <value>
        /// The length of the q memory for diagnostics.
        /// </value>
        private int RedundancyQMemoryLengthDiag
        {
            get
            {
                string value = ParameterHelper.GetParameter(
                    9,
                    this.DeviceObject,
                    ModuleType).Value;

                return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the redundancy link network.
        /// </summary>
        /// <value>
        /// The network where the redundancy link is configured.
        /// </value>
        private string RedundancyLinkNetwork
        {
            get
            {
                return ParameterHelper.GetParameter(0, this.DeviceObject, ModuleType).Value;
            }
        }

        /// <summary>
        /// This method will set all variables in module to given value.
        /// </summary>
        /// <param name="value">Variable address to save.</param>
        /// <param name="meta">The metaObject of module</param>
        public static void SetDigitalOutputs(IecVariable value, IMetaObject meta)
        {
            // The "as" cast has no null check. A meta object that is not a device throws
            // NullReferenceException.
            foreach (IConnector conn in (meta.Object as IDeviceObject).Connectors)
            {
                if (conn.ConnectorId == 1)
                {
                    IParameter6 paramOutput = ParameterHelper.GetConnectorParameter(0x1000002, conn);
                    if (paramOutput != null)
                    {
                        paramOutput.IoMapping.AutomaticIecAddress = false;
                        // Manual addressing is switched on first so that the explicit address is
                        // kept and not reassigned automatically.
                        paramOutput.IoMapping.IecAddress = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// This method will return the size of all variables in the module in bits
        /// </summary>
        /// <param name="meta">MetaObject of the module to get size</param>
        /// <returns>Size of the module in bits.</returns>
        public static int GetSizeInBitsOutput(IMetaObject meta)
        {
            foreach (IConnector conn in (meta.Object as IDeviceObject).Connectors)
            {
                if (conn.ConnectorId == 1)
                {
                    IParameter6 paramOutput = ParameterHelper.GetConnectorParameter(0x1000002, conn);
                    if (paramOutput != null)
                    {
                        // Only the first output parameter is measured. Returns 0 if connector 1 or
                        // parameter 0x1000002 is missing.
                        return Convert.ToInt32(paramOutput.GetBitSize());
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// This method will set all variables in module to given value.
        /// </summary>
        /// <param name="value">Variable address to save.</param>
        /// <param name="meta">The metaObject of module</param>
        public static void SetDigitalInputs(IecVariable value, IMetaObject meta)
        {
            foreach (IConnector conn in (meta.Object as IDeviceObject).Connectors)
            {
                if (conn.ConnectorId == 1)
                {
                    IParameter6 paramInput = ParameterHelper.GetConnectorParameter(0x2000002, conn);
                    if (paramInput != null)
                    {
                        paramInput.IoMapping.AutomaticIecAddress = false;
                        paramInput.IoMapping.IecAddress = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// This method will return the size of all variables in the module in bits
        /// </summary>
        /// <param name="meta">MetaObject of the module to get size</param>
        /// <returns>Size of the module in bits.</returns>
        public static int GetSizeInBitsInput(IMetaObject meta)
        {
            foreach (IConnector conn in (meta.Object as IDeviceObject).Connectors)
            {
                // The size is reset for each connector. The method returns at the first connector
                // with id 1, so only that connector's three input parameters, 0x2000002 to
                // 0x2000004, are summed. Missing parameters add nothing.
                int size = 0;

                if (conn.ConnectorId == 1)
                {
                    IParameter6 paramInput = ParameterHelper.GetConnectorParameter(0x2000002, conn);

                    IParameter6 paramInput2 = ParameterHelper.GetConnectorParameter(0x2000003, conn);

                    IParameter6 paramInput3 = ParameterHelper.GetConnectorParameter(0x2000004, conn);

                    if (paramInput != null)
                    {
                        size = Convert.ToInt32(paramInput.GetBitSize());
                    }

                    if (paramInput2 != null)
                    {
                        size += Convert.ToInt32(paramInput2.GetBitSize());
                    }

                    if (paramInput3 != null)
                    {
                        size += Convert.ToInt32(paramInput3.GetBitSize());
                    }

                    return size;
                }
            }

            return 0;
        }

        /// <summary>
        /// This method will set all variables to manual in module
        /// </summary>
        /// <param name="meta">The metaObject of module</param>
        public static void SetManualAddress(IMetaObject meta)
        {
            foreach (IConnector conn in (meta.Object as IDeviceObject).Connectors)
            {
                if (conn.ConnectorId == 1)
                {
                    IParameter6 paramInput = ParameterHelper.GetConnectorParameter(0x2000003, conn);
                    IParameter6 paramInput2 = ParameterHelper.GetConnectorParameter(0x2000004, conn);

                    if (paramInput != null)
                    {
                        // The address is passed through IecVariable and written back unchanged.
                        // Together with clearing AutomaticIecAddress, this pins the current
                        // address so later automatic assignment does not move it.
                        IecVariable tmpAddress = new IecVariable(paramInput.IoMapping.IecAddress);
                        paramInput.IoMapping.AutomaticIecAddress = false;
                        paramInput.IoMapping.IecAddress = tmpAddress.ToString();
                    }

                    if (paramInput2 != null)
                    {
                        IecVariable tmpAddress = new IecVariable(paramInput2.IoMapping.IecAddress);
                        paramInput2.IoMapping.AutomaticIecAddress = false;
                        paramInput2.IoMapping.IecAddress = tmpAddress.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// This method will set diagnostic variables in module.
        /// </summary>
        /// <param name="diag">The range of variables.</param>
        /// <param name="meta">The metaObject of module</param>
        public static void SetDiagAddress(IecVariableRange diag, IMetaObject meta)
        {
            foreach (IConnector conn in (meta.Object as IDeviceObject).Connectors)
            {
                if (conn.ConnectorId == 1)
                {
                    IParameter6 paramOutput = ParameterHelper.GetConnectorParameter(0x80000002, conn);
                    if (paramOutput != null)
                    {
                        // Only the start byte of the range is stored. The length of diag is
                        // ignored.
                        paramOutput.Value = diag.Start.Address.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Verifying and configuring the object
        /// </summary>
        /// <param name="verifier">Verifier object</param>
        /// <param name="afterCompile">determines if the verification is done after compilation</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (!afterCompile)
            {
                // Before compilation only the IO descriptions are checked. The base verification
                // and the redundancy checks run after compilation only.
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }
            else
            {
                base.Verify(verifier, afterCompile);

                IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(DeviceObject.MetaObject.ProjectHandle);
                var cpuDeviceData = Configuration.GetDevice(cpuDevice.MetaObject.ObjectGuid) as NX3030Data;

                // All slot, area and link checks apply only when the project CPU is an NX3030
                // whose IsRedundant is set. Any other CPU skips them silently.
                if (cpuDeviceData != null && cpuDeviceData.IsRedundant)
                {
                    // The module must be in slot 4
                    if (Rack == null || RackSlot != NX4010SlotInRack)
                    {
                        string error = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_NX4010SlotError, NX4010SlotInRack);
                        verifier.NotifyError(UniqueId, error);
                    }

                    // The areas are checked before they are copied. An out-of-range area is still
                    // copied, because errors do not stop the later steps.
                    VerifyQAreas(verifier);

                    this.CopyAddressAreasToRedundancyObject();

                    this.CopySubNetToCpuConnector();

                    this.VerifyMaximumRedundacyOverheadTrigger(verifier);

                    // The PX2612 cable check runs when the CPU connector has no 0x80000404
                    // parameter or its value parses as false. A value that is not "True" or
                    // "False" makes Boolean.Parse throw.
                    IParameter redundantSystemConfig = ParameterHelper.GetConnectorParameter(0x80000404, ParameterHelper.GetConnector(cpuDevice, cpuDeviceData.CPUConnectorModuleType));
                    if (redundantSystemConfig == null || !Boolean.Parse(redundantSystemConfig.Value))
                    {
                        this.VerifyPX2612(verifier);
                    }
                }
            }
        }

        /// <summary>
        /// Get the watchdog time of the task in microseconds.
        /// </summary>
        /// <param name="task">Task to get watchdog from.</param>
        /// <returns>The watchdog time in microseconds.</returns>
        private static long GetWatchDog(ITaskObject task)
        {
            // The watchdog expression is looked up in the active application's precompile context.
            // It must be a literal, so a constant or a variable name returns -1.
            Guid guidProject = Engine.Projects.GetProjectByHandle(task.MetaObject.ProjectHandle).ActiveApplication;

            // Cycle time
            IExpressionInfo watchdogTime = LanguageModelMgr.GetPrecompileContext(guidProject).GetExpressionInfo(guidProject, task.Watchdog.Time);

            // Check for error
            if (watchdogTime == null || !(watchdogTime.Expression is ILiteralExpression))
            {
                return -1;
            }

            TypeClass tClass = watchdogTime.Type.Class;
            // Only integer and TIME types are accepted. Anything else, REAL for example, returns
            // -1.
            bool isInt = tClass == TypeClass.SInt || tClass == TypeClass.Int || tClass == TypeClass.LInt || tClass == TypeClass.DInt;
            bool isUInt = tClass == TypeClass.UInt || tClass == TypeClass.UDInt || tClass == TypeClass.ULInt || tClass == TypeClass.USInt;
            bool isNumeric = isInt || isUInt;
            bool isTime = tClass == TypeClass.Time || tClass == TypeClass.LTime;
            bool isValid = watchdogTime.Expression is ILiteralExpression && (isNumeric || isTime);

            if (!isValid)
            {
                return -1;
            }

            long watchDog = (watchdogTime.Expression as ILiteralExpression).LongValue;

            // A TIME literal or an integer in "ms" is scaled to microseconds, so 5 ms becomes
            // 5000. Any other unit is returned as it stands.
            if (isTime || (task.Watchdog.TimeUnit == "ms"))
            {
                watchDog = watchDog * 1000;
            }

            return watchDog;
        }

        /// <summary>
        /// Verifies if the PX2612 is in the project.
        /// </summary>
        /// <param name="verifier">Verifier object</param>
        private void VerifyPX2612(IVerifier verifier)
        {
            // Every device of type AL2317 is treated as a cable. A cable counts only when one end
            // is this module and the other end resolves to a PX2612, so a cable between two other
            // devices never satisfies the check.
            List<AL2317Data> cables = new List<DeviceDataBase>(this.Configuration.GetDevicesByType(typeof(AL2317Data)))
                .ConvertAll(deviceAL2317 => deviceAL2317 as AL2317Data);

            Guid linkGuid = this.DeviceObject.MetaObject.ObjectGuid;

            bool isConnected = false;

            foreach (AL2317Data cable in cables)
            {
                Guid deviceGuid = Guid.Empty;

                if (cable.FromDeviceGuid == linkGuid)
                {
                    deviceGuid = cable.ToDeviceGuid;
                }
                else if (cable.ToDeviceGuid == linkGuid)
                {
                    deviceGuid = cable.FromDeviceGuid;
                }

                if (deviceGuid != Guid.Empty)
                {
                    PX2612Data device = this.Configuration.GetDevice(deviceGuid) as PX2612Data;

                    if (device != null)
                    {
                        isConnected = true;
                        break;
                    }
                }
            }

            // One error is reported for the module whether there are no cables at all or only
            // cables to other device types.
            if (!isConnected)
            {
                verifier.NotifyError(this.DeviceObject.MetaObject.ObjectGuid, Strings.NX4010Data_NoPX2612);
            }
        }

        /// <summary>
        /// Add an event handler that will verify if maximum redundacy overhead
        /// is enought for a redundancy variable.
        /// </summary>
        /// <param name="verifier">Verifier object</param>
        private void VerifyMaximumRedundacyOverheadTrigger(IVerifier verifier)
        {
            _eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();
            // A handler is added on every verification pass and never removed here, so repeated
            // compiles add more subscriptions. The event manager also holds a reference to this
            // instance.
            _eventManager.OnAddLateLanguageModel += this.OnAddLateLanguageModel;
            // The verifier is kept so that the event handler, which runs later, can report errors
            // against this compile.
            _verifier = verifier;
            // The flag is static, so it is shared by all instances. Resetting it re-arms the late
            // language model check for whichever handler runs next.
            addLateLanguageModel = false;
        }

        /// <summary>
        /// Copies the module's memory areas to the redundancy object when they differ from the registered ones.
        /// </summary>
        private void CopyAddressAreasToRedundancyObject()
        {
            IRedundancyObject redundancyObject = ObjectMgrHelper.Get3SRedundancyObject(Engine.Projects.PrimaryProject.Handle);

            // Without a redundancy object in the primary project, nothing is copied and no error
            // is raised.
            if (redundancyObject == null)
            {
                return;
            }

            List<long> listId = new List<long>();
            // The constructor arguments 1 to 4 act only as ids when no areas are registered yet.
            // In that case the ids are missing from the dictionary below, which forces a full
            // registration.
            RedundantAreaObject nx4010MArea = new RedundantAreaObject(1);
            RedundantAreaObject nx4010IArea = new RedundantAreaObject(2);
            RedundantAreaObject nx4010QdvrArea = new RedundantAreaObject(3);
            RedundantAreaObject nx4010QdiagArea = new RedundantAreaObject(4);
            List<RedundantAreaObject> list = new List<RedundantAreaObject> { nx4010MArea, nx4010IArea, nx4010QdvrArea, nx4010QdiagArea };

            // Ids are reused by position, so this assumes DefaultRedundantAreas holds at least
            // four entries in M, I, Q-DVR, Q-diag order. One to three entries throw
            // ArgumentOutOfRangeException.
            if (redundancyObject.DefaultRedundantAreas.Count != 0)
            {
                nx4010MArea.Id = redundancyObject.DefaultRedundantAreas[0].Id;
                nx4010IArea.Id = redundancyObject.DefaultRedundantAreas[1].Id;
                nx4010QdvrArea.Id = redundancyObject.DefaultRedundantAreas[2].Id;
                nx4010QdiagArea.Id = redundancyObject.DefaultRedundantAreas[3].Id;
            }

            nx4010MArea.Start = this.RedundancyMMemoryOffset.Start.ToString();
            nx4010MArea.Size = this.RedundancyMMemoryLength;

            nx4010IArea.Start = this.RedundancyIMemoryOffset.Start.ToString();
            nx4010IArea.Size = this.RedundancyIMemoryLength;

            nx4010QdvrArea.Start = this.RedundancyQMemoryOffsetDvr.Start.ToString();
            nx4010QdvrArea.Size = this.RedundancyQMemoryLengthDvr;

            nx4010QdiagArea.Start = this.RedundancyQMemoryOffsetDiag.Start.ToString();
            nx4010QdiagArea.Size = this.RedundancyQMemoryLengthDiag;

            Dictionary<long, IRedundantArea> defaultRedundantAreaDictionary = new Dictionary<long, IRedundantArea>();
            foreach (IRedundantArea redundantArea in redundancyObject.DefaultRedundantAreas)
            {
                // Dictionary.Add throws ArgumentException if two registered areas share an id.
                defaultRedundantAreaDictionary.Add(redundantArea.Id, redundantArea);
            }

            bool mustUpdate = false;
            foreach (RedundantAreaObject nx4010Area in list)
            {
                if (defaultRedundantAreaDictionary.ContainsKey(nx4010Area.Id))
                {
                    IRedundantArea redundantArea = defaultRedundantAreaDictionary[nx4010Area.Id];
                    // Start is compared as an ordinal string, so two spellings of the same address
                    // count as a difference and trigger a rewrite.
                    bool startIsEqual = string.CompareOrdinal(redundantArea.Start, nx4010Area.Start) == 0;
                    bool sizeIsEqual = redundantArea.Size == nx4010Area.Size;
                    mustUpdate = mustUpdate || !startIsEqual || !sizeIsEqual;
                }
                else
                {
                    mustUpdate = true;
                }

                // Checking stops at the first difference, since any single difference rewrites all
                // four areas.
                if (mustUpdate)
                {
                    break;
                }
            }

            if (mustUpdate)
            {
                IRedundancyObject redundancyObjectToModify = ObjectMgrHelper.GetObjectToModify(redundancyObject.MetaObject) as IRedundancyObject;

                // All areas are cleared and registered again in M, I, Q-DVR, Q-diag order. The
                // positional id reuse above depends on this order.
                redundancyObjectToModify.DefaultRedundantAreas = new List<IRedundantArea>();

                // The ids returned here are collected but not read afterwards.
                listId.Add(redundancyObjectToModify.RegisterDefaultRedundantArea(this.RedundancyMMemoryOffset.Start.ToString(), this.RedundancyMMemoryLength));
                listId.Add(redundancyObjectToModify.RegisterDefaultRedundantArea(this.RedundancyIMemoryOffset.Start.ToString(), this.RedundancyIMemoryLength));
                listId.Add(redundancyObjectToModify.RegisterDefaultRedundantArea(this.RedundancyQMemoryOffsetDvr.Start.ToString(), this.RedundancyQMemoryLengthDvr));
                listId.Add(redundancyObjectToModify.RegisterDefaultRedundantArea(this.RedundancyQMemoryOffsetDiag.Start.ToString(), this.RedundancyQMemoryLengthDiag));

                ObjectMgr.SetObject(redundancyObjectToModify.MetaObject, true, null);
            }
        }

        /// <summary>
        /// Copy the redundancy link network config to the NETA and NETB of the NX3030 cpu.
        /// </summary>
        private void CopySubNetToCpuConnector()
        {
            var primaryProject = Engine.Projects.PrimaryProject;

            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(primaryProject.Handle);

            // Connector ids 8 and 9 and the parameter ids below hold only for this CPU model. Any
            // other CPU is left untouched.
            if (cpuDevice.DeviceInfo.Name.Equals("NX3030"))
            {
                // Reading first and opening the object for modification only on a mismatch keeps
                // compilation from writing to the CPU object when nothing changed.
                var newMetaObject = ObjectMgr.GetObjectToRead(primaryProject.Handle, cpuDevice.MetaObject.ObjectGuid);
                bool modifyConection = false;

                foreach (IConnector conn in (newMetaObject.Object as IDeviceObject).Connectors)
                {
                    // Only the NETA primary subnet is compared. NETB and the other NETA fields are
                    // rewritten only as a side effect of a NETA mismatch, so a NETB that differs
                    // on its own stays as it is.
                    if (conn.ConnectorId == NETAConnectorId
                        && (ParameterHelper.GetConnectorParameter(0x1, conn) as IParameter).Value != this.UpdateRedundancyLink("1"))
                    {
                        modifyConection = true;
                    }
                }

                if (modifyConection)
                {
                    // The connectors are looked up again on the object opened for modification.
                    // Writing to the read-only copy would not be stored by SetObject.
                    var newMetaObjectToModify = ObjectMgr.GetObjectToModify(cpuDevice.MetaObject);

                    foreach (IConnector conn in (newMetaObjectToModify.Object as IDeviceObject).Connectors)
                    {
                        if (conn.ConnectorId == NETAConnectorId)
                        {
                            IParameter6 subnet = ParameterHelper.GetConnectorParameter(0x1, conn);
                            IParameter6 name = ParameterHelper.GetConnectorParameter(4, conn);
                            IParameter6 subnetSecondary = ParameterHelper.GetConnectorParameter(0xd, conn);
                            IParameter8 subnetMask = ParameterHelper.GetConnectorParameter(5, conn);

                            (subnet as IParameter).Value = this.UpdateRedundancyLink("1");
                            (name as IParameter).Value = this.UpdateRedundancyLink("1");
                            (subnetSecondary as IParameter).Value = this.UpdateRedundancyLink("2");
                            (subnetMask as IParameter).Value = this.UpdateRedundancyLink("2");
                        }

                        if (conn.ConnectorId == NETBConnectorId)
                        {
                            IParameter6 subnet = ParameterHelper.GetConnectorParameter(0x1, conn);
                            IParameter6 name = ParameterHelper.GetConnectorParameter(4, conn);
                            IParameter6 subnetSecondary = ParameterHelper.GetConnectorParameter(0xd, conn);
                            IParameter8 subnetMask = ParameterHelper.GetConnectorParameter(5, conn);

                            (subnet as IParameter).Value = this.UpdateRedundancyLink("9");
                            (name as IParameter).Value = this.UpdateRedundancyLink("9");
                            (subnetSecondary as IParameter).Value = this.UpdateRedundancyLink("10");
                            (subnetMask as IParameter).Value = this.UpdateRedundancyLink("10");
                        }
                    }

                    ObjectMgr.SetObject(newMetaObjectToModify, true, null);
                }
            }
        }

        /// <summary>
        /// Update the redundancy link with the given last octec.
        /// </summary>
        /// <param name="lastOctec">Last octec of the address.</param>
        /// <returns>The new redundancy link.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        private string UpdateRedundancyLink(string lastOctec)
        {
            // Each call re-reads the network parameter and splits it again. That keeps the value
            // current with the device object, but every caller pays for the lookup.
            var redundancyLinkNetwork = this.RedundancyLinkNetwork.Split(',');
            // The network parameter is expected to hold at least three comma-separated fields.
            // Fewer fields throw IndexOutOfRangeException. Only fields 0 to 2 are kept and the
            // fourth is replaced, so "[10,0,0,5]" with "9" becomes "[10,0,0, 9]". The space before
            // the last field and the closing bracket come from this format, and the same string is
            // later compared against the CPU connector value.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}, {3}]", redundancyLinkNetwork[0], redundancyLinkNetwork[1], redundancyLinkNetwork[2], lastOctec);
        }

        /// <summary>
        /// Verify the redundancy areas against their limits and the overlapping of the dvr and diagnostic areas.
        /// </summary>
        /// <param name="verifier">Used to notify of errors.</param>
        private void VerifyQAreas(IVerifier verifier)
        {
            IecVariableRange qMemoryRangeDvr = this.RedundancyQMemoryOffsetDvr;

            IecVariableRange qMemoryRangeDiag = this.RedundancyQMemoryOffsetDiag;

            IecVariableRange mMemoryRange = this.RedundancyMMemoryOffset;

            IecVariableRange iMemoryRange = this.RedundancyIMemoryOffset;

            string error;

            // Range End is compared with >=, so an area whose last byte falls on the limit is
            // already an error. For example, with a limit of 1024, the range %QB1000 of length 24
            // ends at 1023 if End is inclusive, and that passes.
            if (qMemoryRangeDvr.End.Address >= this.RedundancyQMemoryLimit)
            {
                error = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_MemoryLimitError, this.RedundancyQMemoryLimit.ToString(CultureInfo.InvariantCulture), qMemoryRangeDvr.ToString());
                // All errors here are reported against the parent device reached through
                // ChildConnector, not against this module's own id.
                verifier.NotifyError(this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, error);
            }

            if (qMemoryRangeDiag.End.Address >= this.RedundancyQMemoryLimit)
            {
                error = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_MemoryLimitError, this.RedundancyQMemoryLimit.ToString(CultureInfo.InvariantCulture), qMemoryRangeDiag.ToString());
                verifier.NotifyError(this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, error);
            }

            if (mMemoryRange.End.Address >= this.RedundancyMMemoryLimit)
            {
                error = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_MemoryLimitError, this.RedundancyMMemoryLimit.ToString(CultureInfo.InvariantCulture), mMemoryRange.ToString());
                verifier.NotifyError(this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, error);
            }

            if (iMemoryRange.End.Address >= this.RedundancyIMemoryLimit)
            {
                error = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_MemoryLimitError, this.RedundancyIMemoryLimit.ToString(CultureInfo.InvariantCulture), iMemoryRange.ToString());
                verifier.NotifyError(this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, error);
            }

            if (qMemoryRangeDvr.Intersect(qMemoryRangeDiag))
            {
                string errorQ = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_RedundancyAreasOverlapping, qMemoryRangeDvr.ToString(), qMemoryRangeDiag.ToString());
                verifier.NotifyError(this.ChildConnector.GetDeviceObject().MetaObject.ObjectGuid, errorQ);
            }
        }
    }
}
