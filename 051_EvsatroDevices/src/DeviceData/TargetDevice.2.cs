/*
 * Target-level device data that reads memory-layout values from the target settings for its device
 * identification, and checks where application variables with direct addresses are placed. Before
 * compile it looks for located variables in the signatures of redundant programs and GVLs. After
 * compile it checks each memory-located variable against the retain and persistent areas of the
 * first category-43000 device. Both checks start from the application's precompile context and
 * return quietly when there is none. Static helpers return the default value of a single target
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Redundancy;

using Key;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

using Evsatro.Devices.Configurations;
using Evsatro.Devices.Verification;
using Evsatro.Devices.Configurations.Helpers;
using System.Globalization;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.Devices.DeviceData.DevicesBase;



namespace Evsatro.Devices.DeviceData
{
    [Serializable()]
    public class TargetDevice : Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase, IVerifiableOnCompilation
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public TargetDevice()
        {
            // ORs in NoDeviceShape without clearing other attribute bits. Both constructors do
            // this, so deserialized and newly created instances match.
            Attributes |= DeviceAttributes.NoDeviceShape;
        }

        public TargetDevice(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
            Attributes |= DeviceAttributes.NoDeviceShape;
        }

        #endregion
        #region properties

        [XmlIgnore]
        public int DiagnosticsStartAddress
        {
            // Each memory-layout property is read from the target settings on every access, with 0
            // as the fallback passed to GetIntSetting. XmlIgnore keeps these values out of
            // serialized state.
            get { return GetIntSetting("memory-layout\\diag-start-addr", 0); }
        }

        [XmlIgnore]
        public int MemorySize
        {
            get { return GetIntSetting("memory-layout\\memory-size", 0); }
        }

        [XmlIgnore]
        public int InputSize
        {
            get { return GetIntSetting("memory-layout\\input-size", 0); }
        }

        [XmlIgnore]
        public int OutputSize
        {
            get { return GetIntSetting("memory-layout\\output-size", 0); }
        }

        [XmlIgnore]
        public override Evsatro.Utilities.IecVar.IecVariableRange  DiagInfo
        {
            get
            {
                // The range is rebuilt on each read from offset 0 and DiagInfoSize, which is 0 for
                // this class.
                return Evsatro.Devices.Configurations.Helpers.DeviceHelper.MakeDiagAddress(0, DiagInfoSize);
            }
            
            set
            {
                //ignore set
            }
        }

        [XmlIgnore]
        public override int DiagInfoSize 
        {
            get
            {
                // The target reserves no diagnostic bytes. VerifyVariableAllocation takes its diag
                // size from the CPU, not from this value.
                return 0;
            }
        }

        #endregion
        #region statics
        /// <summary>
        /// This method calls the TargetSetting API from the static context, with the help of a
        /// device identification instance.
        /// </summary>
        /// 
        /// <param name="deviceIdentification">
        /// The device identification used to retrieve the target setting.
        /// </param>
        /// 
        /// <param name="sectionName">
        /// Section in which to search.
        /// </param>
        /// 
        /// <param name="name">
        /// Setting name.
        /// </param>
        /// 
        /// <returns>
        /// Requested value as object.
        /// </returns>
        public static object GetTargetSetting(IDeviceIdentification deviceIdentification, string sectionName, string name)
        {
            // A null result at the settings or section level returns null instead of throwing.
            // When a setting is found, only its DefaultValue is returned.
            ITargetSettings targetSettings = SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceIdentification);
            if (targetSettings != null)
            {
                _3S.ElreVia.Core.TargetSettings.ITargetSection targetSection = targetSettings.Sections[sectionName];
                if (targetSection != null)
                {
                    _3S.ElreVia.Core.TargetSettings.ITargetSetting targetSetting = targetSection.Settings[name];
                    return targetSetting == null ? null : targetSetting.DefaultValue;
                }                
            }
            return null;
        }
        

        /// <summary>
        /// Same lookup as the three-argument overload with one more level: section, then
        /// SubSections, then the setting. A null section, collection, subsection or setting each
        /// give null.
        /// </summary>
        public static object GetTargetSetting(IDeviceIdentification deviceIdentification, string sectionName, string subsectionName, string name)
        {
            ITargetSettings targetSettings = SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceIdentification);
            if (targetSettings != null)
            {
                _3S.ElreVia.Core.TargetSettings.ITargetSection targetSection = targetSettings.Sections[sectionName];
                if (targetSection != null && targetSection.SubSections != null)
                {
                    _3S.ElreVia.Core.TargetSettings.ITargetSection subSection = targetSection.SubSections[subsectionName];
                    _3S.ElreVia.Core.TargetSettings.ITargetSetting targetSetting = subSection == null ? null : subSection.Settings[name];
                    return targetSetting == null ? null : targetSetting.DefaultValue;
                }
            }
            return null;
        }


        /// <summary>
        /// Backs the memory-layout properties using the device object's
        /// DeviceIdentificationNoSimulation. The explicit cast to IDeviceObject5 throws
        /// InvalidCastException if the object does not implement it. defaultValue is returned when
        /// no settings exist.
        /// </summary>
        public int GetIntSetting(string path, int defaultValue)
        {
            ITargetSettings targetSettings = SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(((IDeviceObject5)DeviceObject).DeviceIdentificationNoSimulation);
            if (targetSettings != null)
                return targetSettings.GetIntValue(path, defaultValue);
            return defaultValue;
        }
        #endregion
        #region IVerifiableOnCompilation Members

        public void Verify(IVerifier verifier, bool afterCompile)
        {
            // Each call runs exactly one of the two checks, chosen by afterCompile.
            if (afterCompile)
            {
                VerifyVariableAllocation(verifier);
            }
            else
            {
                VerifyVariablesWithAtInRedundantObjects(verifier);
            }
        }

        /// <summary>
        /// Holds a device, start address, size, channel type and name, set once in the constructor
        /// and exposed read-only; address and size are decimals.
        /// </summary>
        class MappingRangeType
        {
            DeviceDataBase _device;
            decimal _startAddress;
            decimal _size;
            ChannelType _type;
            string _name;
            public MappingRangeType(DeviceDataBase device, decimal startAddress, decimal size, ChannelType type, string name)
            {
                _device = device;
                _startAddress = startAddress;
                _size = size;
                _type = type;
                _name = name;
            }
            public DeviceDataBase Device
            {
                get { return _device; }
            }
            public decimal StartAddress
            {
                get { return _startAddress; }
            }
            public decimal Size
            {
                get { return _size; }
            }
            public ChannelType Type
            {
                get { return _type; }
            }
            public string Name
            {
                get { return _name; }
            }
        }

        /// <summary>
        /// Throws on an empty name. When the handle does not belong to the primary project it
        /// returns null, so no diagnostic device is resolved there.
        /// </summary>
        private static _3S.ElreVia.DeviceObject.IDeviceObject FindDeviceByName(int projectHandle, string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName))
            {
                throw new System.ArgumentException("The 'deviceName' cann't be null or empty.", "deviceName");
            }

            // The name match uses CompareOrdinal, so it is exact and case-sensitive. A null result
            // makes VerifyPersistentAndRetain fall back to the variable's type size.
            _3S.ElreVia.Core.IProject project = _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject;
            if (project == null || project.Handle != projectHandle)
            {
                return null;
            }
            return ObjectMgrHelper.FindObjectByStub<_3S.ElreVia.DeviceObject.IDeviceObject>(projectHandle, (_3S.ElreVia.Core.Objects.IMetaObjectStub stub) => { return String.CompareOrdinal(stub.Name, deviceName) == 0; });
        }

        /// <summary>
        /// Runs only for redundant projects, meaning cluster redundancy or CPU redundancy is
        /// enabled. It reports at most one error per call, because the first located variable found
        /// ends both loops.
        /// </summary>
        void VerifyVariablesWithAtInRedundantObjects(IVerifier verifier)
        {
            int projectHandle = Configuration.ProjectHandle;
            IMetaObjectStub applicationObjStub = CoDeSysDeviceHelper.FindObjectInProject(projectHandle, UniqueId, typeof(IApplicationObject));
            // applicationObjStub is dereferenced directly, so an application object must exist
            // under this device.
            IPreCompileContext preCompileCtx = SystemInstances.LanguageModelMgr.GetPrecompileContext(applicationObjStub.ObjectGuid);
            if (preCompileCtx == null) // pre compiler context is not available in simulation mode
                return;
            	
            // Requires at least one device of category 43000; the first one is used.
            DeviceDataBase Cpu = Configuration.GetDevicesByCategory(43000)[0];
            bool bIsRedundantPrj = RedundancyHelper.IsClusterRedundantEnabled(projectHandle) || RedundancyHelper.IsCpuRedundancyEnable(Cpu.MetaObject);
            if (!bIsRedundantPrj)
                return;
            IRedundancyObject RedObject = ObjectMgrHelper.Get3SRedundancyObject(projectHandle);
            // The guids of local and global programs and GVLs form the set of signatures to
            // inspect. Without a redundancy object nothing is checked.
            List<Guid> redundantObjectList = new List<Guid>();
            if (RedObject != null)
            {
                redundantObjectList.AddRange(RedObject.GetLocalPrograms());
                redundantObjectList.AddRange(RedObject.GetGlobalPrograms());
                redundantObjectList.AddRange(RedObject.GetLocalGVLs());
                redundantObjectList.AddRange(RedObject.GetGlobalGVLs());
                bool bIsErrorReported = false;
                foreach (ISignature sig in preCompileCtx.AllSignatures)
                {
                    if (redundantObjectList.Contains(sig.ObjectGuid))
                    {
                        IMetaObject obj = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, sig.ObjectGuid);
                        // A signature stays redundant unless its guid matches a NonRedundantArea
                        // or its name matches a default area, ignoring case under the invariant
                        // culture. For example, a GVL listed in NonRedundantAreas is skipped.
                        bool isRedundantVariable = true;
                        foreach (INonRedundantArea area in RedObject.NonRedundantAreas)
                        {
                            if (area.ObjectGuid == sig.ObjectGuid)
                            {
                                isRedundantVariable = false;
                                break;
                            }
                        }
                        foreach (INonRedundantArea area in RedObject.DefaultNonRedundantAreas)
                        {
                            if (String.Compare(area.Name, sig.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                isRedundantVariable = false;
                                break;
                            }
                        }
                        if (isRedundantVariable)
                        {
                            // The first variable with an address raises one error, attached to the
                            // redundancy object rather than the variable.
                            foreach (IVariable var in sig.All)
                            {
                                if (var.Address != null)
                                {
                                    verifier.NotifyError(RedObject.MetaObject.ObjectGuid, Evsatro.Resources.Strings.TargetDevice_VariableWithATInRedundantGvlAndRedundantProject);
                                    bIsErrorReported = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (bIsErrorReported)
                        break;
                }
            }
        }
        /// <summary>
        /// Checks run only when the CPU's connector parameter 2231369736 exists and parses as true.
        /// Only then are the retain and persistent bounds and the diag size read, and every
        /// variable of every signature checked.
        /// </summary>
        void VerifyVariableAllocation(IVerifier verifier)
        {
            IMetaObjectStub applicationObjStub = CoDeSysDeviceHelper.FindObjectInProject(Configuration.ProjectHandle, UniqueId, typeof(IApplicationObject));
            IPreCompileContext preCompileCtx = SystemInstances.LanguageModelMgr.GetPrecompileContext(applicationObjStub.ObjectGuid);
            if (preCompileCtx == null) // pre compiler context is not available in simulation mode
                return;
            DeviceDataBase ctrlDevice = Configuration.GetDevicesByCategory(43000)[0];
            // The first category-43000 device must implement ICpuDevice. Otherwise the as cast
            // gives null, and Cpu.DeviceObject on the next line throws.
            ICpuDevice Cpu = ctrlDevice as ICpuDevice;
            IParameter CSConfigParam = ParameterHelper.GetConnectorParameter(2231369736, ParameterHelper.GetMasterToolConnector(Cpu.DeviceObject));
            // bool.Parse accepts only "True" or "False" (case-insensitive); any other parameter
            // text throws FormatException.
            bool CSConfig = CSConfigParam != null ? bool.Parse(CSConfigParam.Value) : false;
            int minRetainOffset = 0;
            int minRetainLength = 0;
            int minPersistentOffset = 0;
            int minPersistentLength = 0;
            int diagSize = 0;
            if (CSConfig) {
                minRetainOffset = CpuDeviceMethods.GetRetainableMemoryOffset(Cpu);
                minRetainLength = CpuDeviceMethods.GetRetainableMemoryLength(Cpu);
                minPersistentOffset = CpuDeviceMethods.GetPersistentableMemoryOffset(Cpu);
                minPersistentLength = CpuDeviceMethods.GetPersistentableMemoryLength(Cpu);
                diagSize = Cpu.DiagInfoSize;
                
                foreach (ISignature sig in preCompileCtx.AllSignatures)
                {
                    // A signature is skipped when no scope can be created for it, because variable
                    // type sizes are computed against that scope.
                    IScope scope = SystemInstances.LanguageModelMgr.CreateScope(sig, applicationObjStub.ObjectGuid);
                    if (scope != null)
                    {
                        foreach (IVariable var in sig.All)
                        {
                            VerifyPersistentAndRetain(verifier, sig.ObjectGuid, scope, var, minRetainOffset, minRetainLength, minPersistentOffset, minPersistentLength, diagSize);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks one memory-located variable by its first byte (bInRetainArea) and last byte
        /// (bContinuesToRetainArea). RETAIN variables are tested against the retain area and
        /// PERSISTENT ones against the persistent area, and each must have both ends inside.
        /// Variables with neither flag are tested against both areas and must touch neither, unless
        /// their source device has I/O mapping parameters. size is the CPU's diag size.
        /// </summary>
        void VerifyPersistentAndRetain(IVerifier verifier, Guid signatureId, IScope scope, IVariable var, int retainMemOffset, int retainMemLength, int persistentMemOffset, int persistentMemLength, int size)
        {
            if (var.Address != null && var.Address.Location == DirectVariableLocation.Memory)
            {
                // A second component is a bit offset and is added as whole bytes. For example,
                // components {10, 17} give 10 + 17/8 = 12.
                int address = var.Address.Components[0];
                if (var.Address.Components.Length == 2)
                    address += var.Address.Components[1] / 8; // divde by 8 to convert Bits to bytes, 8 bits = 1 byte
                int varSize = 0;
                DeviceDataBase device = null;
                // A zero-size variable whose name starts with DG_ (any case) takes its size from
                // the DiagInfoSize of the device named by the rest of its name; for example,
                // DG_Rack1 looks up Rack1. A name that is exactly DG_ leaves an empty string, on
                // which FindDeviceByName throws.
                if (var.OriginalType.Size(scope) == 0 && var.OrgName.StartsWith("DG_", StringComparison.OrdinalIgnoreCase))
                {
                    //searching device associated with the signature
                    IDeviceObject iRD = FindDeviceByName(this.Configuration.ProjectHandle, var.OrgName.Replace("DG_", string.Empty));
                    if (iRD != null)
                    {
                        device = Configuration.FindDevice(iRD.MetaObject);
                    }
                }
                if (device != null)
                    varSize = device.DiagInfoSize;
                else {
                    // For array of py.max of array item is 32bit, arrysize > 2147483646 will lead to out of memeory exception in codegen stage
                    if(var.Type.Class.Equals(TypeClass.Array)){
                        
						ulong upper = 0;
						// Only the first dimension's upper bound is parsed; text that does not
						// parse as ulong, such as a negative value, counts as 0. An error above
						// 2147483646 does not stop the size check.
						if(!ulong.TryParse(((IArrayType)var.OriginalType).Dimensions[0].UpperBorder.ToString(), out upper)){
							  upper = 0;
						}
						if(upper > 2147483646){
						    string msg = String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.TargetDevice_ArrayMaxValue, var.OrgName);
							// Errors are attached to the variable's source object when its guid is
							// non-empty, and otherwise to the signature's object.
							verifier.NotifyError(var.SourcePosition.ObjectGuid != Guid.Empty ? var.SourcePosition.ObjectGuid : signatureId, msg);
						}
					}
					// A zero type size falls back to the diag size, so with size 64 such a
					// variable spans 64 bytes.
					varSize = var.OriginalType.Size(scope);
                	if (varSize == 0)
                		varSize = size;
                }
                bool bInRetainArea = false;
                bool bContinuesToRetainArea = false;
                if (var.HasFlag(VarFlag.Retain))
                {
                    // The bounds are inclusive: offset 100 with length 50 covers 100..149, so a
                    // 4-byte variable at 148 ends at 151 and fails the second test. A length of 0
                    // makes the area empty.
                    bInRetainArea = (address >= retainMemOffset) && !(address > (retainMemOffset + retainMemLength - 1));
                    bContinuesToRetainArea = ((address + (varSize - 1)) >= retainMemOffset) && !((address + (varSize - 1)) > (retainMemOffset + retainMemLength - 1));
                }
                else if (var.HasFlag(VarFlag.Persistent))
                {
                    bInRetainArea = (address >= persistentMemOffset) && !(address > (persistentMemOffset + persistentMemLength - 1));
                    bContinuesToRetainArea = ((address + (varSize - 1)) >= persistentMemOffset) && !((address + (varSize - 1)) > (persistentMemOffset + persistentMemLength - 1));
                }
                else
                {
                    // Either end counts as touching if it lies in the retain area or, failing
                    // that, in the persistent area.
                    bInRetainArea = (address >= retainMemOffset) && !(address > (retainMemOffset + retainMemLength - 1));
                    if (!bInRetainArea)
                        bInRetainArea = (address >= persistentMemOffset) && !(address > (persistentMemOffset + persistentMemLength - 1));

                    bContinuesToRetainArea = ((address + (varSize - 1)) >= retainMemOffset) && !((address + (varSize - 1)) > (retainMemOffset + retainMemLength - 1));
                    if (!bContinuesToRetainArea)
                        bContinuesToRetainArea = ((address + (varSize - 1)) >= persistentMemOffset) && !((address + (varSize - 1)) > (persistentMemOffset + persistentMemLength - 1));
                }

                if (var.HasFlag(VarFlag.Retain))
                {

                    // Both the first and the last byte must lie inside the area; otherwise the
                    // message names the variable.
                    if ((!bInRetainArea) || (!bContinuesToRetainArea))
                    {
                        string msg = String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.BehavioralHooks_RetainVarOutOfMem, var.OrgName);
						verifier.NotifyError(var.SourcePosition.ObjectGuid != Guid.Empty ? var.SourcePosition.ObjectGuid : signatureId, msg);
                    }
                }
                else if (var.HasFlag(VarFlag.Persistent))
                {
                    if ((!bInRetainArea) || (!bContinuesToRetainArea))
                    {
                        string msg = String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.BehavioralHooks_PersistentVarOutOfMem, var.OrgName);
                        verifier.NotifyError(var.SourcePosition.ObjectGuid != Guid.Empty ? var.SourcePosition.ObjectGuid : signatureId, msg);
                    }
                }
                else if (bInRetainArea || bContinuesToRetainArea)
                {
                    // A source guid that maps to no configured device raises no error, and a
                    // device with I/O mapping parameters is tolerated. An empty source guid always
                    // reports an error against the signature.
                    if (var.SourcePosition.ObjectGuid != Guid.Empty)
                    {
                        DeviceDataBase deviceSource = Configuration.GetDevice(var.SourcePosition.ObjectGuid);
                        if (deviceSource != null)
                        {
                            if (deviceSource.GetIOMappingParameters().Count.Equals(0))
                            {
                                string msg = String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.BehavioralHooks_NonRetainVarInMem, var.OrgName);
                                verifier.NotifyError(var.SourcePosition.ObjectGuid != Guid.Empty ? var.SourcePosition.ObjectGuid : signatureId, msg);
                            }
                        }
                    }
                    else
                    {
                        string msg = String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.BehavioralHooks_NonRetainVarInMem, var.OrgName);
                        verifier.NotifyError(var.SourcePosition.ObjectGuid != Guid.Empty ? var.SourcePosition.ObjectGuid : signatureId, msg);
                    }
                }
            }
        }
        #endregion
    }
}
