/*
 * Represents the configuration's target device: it reads memory-layout and other values from the
 * target settings manager, and checks variable addresses during compilation. Before compiling,
 * Verify checks that the programs and GVLs of a redundant application hold neither AT-addressed
 * variables nor constants marked subsequent. After compiling, it checks each memory-addressed
 * variable against the CPU's retain and persistent areas. Both checks read signatures from the
 * application's precompile context and return quietly when that context is null. A bus master data
 * type is also declared; it only forwards its constructors to its base.
 */
namespace Evsatro.Devices.DeviceData
{
  #region Namespaces.

  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using System.Xml.Serialization;
  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.Core.LanguageModel;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
  using _3S.ElreVia.Redundancy;
  using _3S.ElreVia.TaskConfig;
  using CodeObject;
  using Evsatro.DiagramEditor.Verifications;
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Devices.DeviceData.DevicesBase;
  using Evsatro.Devices.DeviceData.Racks;
  using Evsatro.Devices.Verification;
  using Evsatro.Resources;
  using Evsatro.Utilities;
  using Evsatro.Utilities.IecVar;
  #endregion

  [Serializable]
  public class TargetDevice : DeviceDataBase, IVerifiableOnCompilation
  {
    #region Constructor(s).

    /// <summary>
    /// Initializes a new instance of the <see cref="TargetDevice" /> class.
    /// </summary>
    public TargetDevice()
    {
      // Both constructors OR in NoDeviceShape, so any attributes already set are kept.
      Attributes |= DeviceAttributes.NoDeviceShape;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TargetDevice" /> class.
    /// </summary>
    /// <param name="uniqueId">Unique identifier of the device.</param>
    /// <param name="configuration">PLC configuration.</param>
    public TargetDevice(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration)
    {
      Attributes |= DeviceAttributes.NoDeviceShape;
    }
    #endregion

    /// <summary>
    /// Gets the size of the memory in bytes assigned to variables on the device.
    /// </summary>
    [XmlIgnore]
    public int MemorySize
    {
      get
      {
        // Read through GetIntSetting; 0 when no target settings exist for this device or the key
        // is absent.
        return GetIntSetting("memory-layout\\memory-size", 0);
      }
    }

    /// <summary>
    /// Gets the byte-size of the input.
    /// </summary>
    /// <value>The size of the input.</value>
    [XmlIgnore]
    public int InputSize
    {
      get
      {
        // Same lookup as MemorySize under the input-size key, with a default of 0.
        return GetIntSetting("memory-layout\\input-size", 0);
      }
    }

    /// <summary>
    /// Gets the byte-size of the output.
    /// </summary>
    /// <value>The size of the output.</value>
    [XmlIgnore]
    public int OutputSize
    {
      get
      {
        // Same lookup as MemorySize under the output-size key, with a default of 0.
        return GetIntSetting("memory-layout\\output-size", 0);
      }
    }

    /// <summary>
    /// Gets the diagnostic info.
    /// </summary>
    /// <value>The diagnostic info size in bytes.</value>
    [XmlIgnore]
    public override IecVariableRange DiagInfo
    {
      get
      {
        // A range starting at address 0 with length DiagInfoSize, which this class fixes at 0.
        return DeviceHelper.MakeDiagAddress(0, DiagInfoSize);
      }

      // The setter discards the value, so DiagInfo always reflects the computed range.
      set
      {
      }
    }

    /// <summary>
    /// Gets the size of diagnostic info in bytes.
    /// </summary>
    /// <value>The diag info size.</value>
    [XmlIgnore]
    public override int DiagInfoSize
    {
      get { return 0; }
    }

    /// <summary>
    /// Get the target setting.
    /// </summary>
    /// <param name="deviceIdentification">Device identification.</param>
    /// <param name="sectionName">Section name.</param>
    /// <param name="name">Setting name.</param>
    /// <returns>Setting value.</returns>
    public static object GetTargetSetting(IDeviceIdentification deviceIdentification, string sectionName, string name)
    {
      // Walks settings by identification, then the section, then the setting, and returns the
      // setting's DefaultValue. A null at any of these levels yields null.
      var targetSetting = AP.Deps.TargetSettingsMgr.Settings;
      var settings = targetSetting.GetTargetSettingsById(deviceIdentification);
      if (settings != null)
      {
        var section = settings.Sections[sectionName];
        if (section != null)
        {
          var setting = section.Settings[name];

          return setting == null ? null : setting.DefaultValue;
        }
      }

      return null;
    }

    /// <summary>
    /// Get the target setting typed value.
    /// </summary>
    /// <typeparam name="TValue">Target value type.</typeparam>
    /// <param name="deviceIdentification">Device identification.</param>
    /// <param name="sectionName">Section name.</param>
    /// <param name="name">Setting name.</param>
    /// <param name="defaultValue">Default value.</param>
    /// <returns>Typed setting value.</returns>
    public static TValue GetTargetSettingValue<TValue>(IDeviceIdentification deviceIdentification, string sectionName, string name, TValue defaultValue)
    {
      var value = GetTargetSetting(deviceIdentification, sectionName, name);

      // A null lookup returns defaultValue. Otherwise the object is cast directly, so a boxed int
      // requested as long throws InvalidCastException instead of converting.
      return value == null ? defaultValue : (TValue)value;
    }

    /// <summary>
    /// Get the target setting.
    /// </summary>
    /// <param name="deviceIdentification">Device identification.</param>
    /// <param name="sectionName">Section name.</param>
    /// <param name="subsectionName">Subsection name.</param>
    /// <param name="name">Setting name.</param>
    /// <returns>Setting value.</returns>
    public static object GetTargetSetting(IDeviceIdentification deviceIdentification, string sectionName, string subsectionName, string name)
    {
      var targetSetting = AP.Deps.TargetSettingsMgr.Settings;
      var settings = targetSetting.GetTargetSettingsById(deviceIdentification);
      if (settings != null)
      {
        var section = settings.Sections[sectionName];
        // Also requires a SubSections collection on the section; a missing subsection or setting
        // yields null.
        if (section != null && section.SubSections != null)
        {
          var subsection = section.SubSections[subsectionName];
          var setting = subsection != null ? subsection.Settings[name] : null;

          return setting == null ? null : setting.DefaultValue;
        }
      }

      return null;
    }

    /// <summary>
    /// Resolves settings by the device identification without simulation, through an IDeviceObject5
    /// cast of DeviceObject, and returns defaultValue when no settings exist for it.
    /// </summary>
    public int GetIntSetting(string path, int defaultValue)
    {
      var targetSetting = AP.Deps.TargetSettingsMgr.Settings;
      var settings = targetSetting.GetTargetSettingsById(((IDeviceObject5)DeviceObject).DeviceIdentificationNoSimulation);
      return settings != null ? settings.GetIntValue(path, defaultValue) : defaultValue;
    }

    /// <summary>
    /// Each call runs exactly one check: the redundancy AT check before compilation, or the
    /// allocation check after it.
    /// </summary>
    public void Verify(IVerifier verifier, bool afterCompile)
    {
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
    /// Matches a device by exact ordinal name, but only in the primary project; a handle of any
    /// other project returns null. A null or empty name throws ArgumentException.
    /// </summary>
    [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
    private static IDeviceObject FindDeviceByName(int projectHandle, string deviceName)
    {
      if (string.IsNullOrEmpty(deviceName))
      {
        throw new ArgumentException("The 'deviceName' cann't be null or empty.", "deviceName");
      }

      var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;

      if (primaryProject == null || primaryProject.Handle != projectHandle)
      {
        return null;
      }

      return ObjectMgrHelper.FindObjectByStub<IDeviceObject>(projectHandle, stub => string.CompareOrdinal(stub.Name, deviceName) == 0);
    }

    private void VerifyVariablesWithAtInRedundantObjects(IVerifier verifier)
    {
      var projectHandle = verifier.Context.ProjectHandle;
      var applicationStub = verifier.Context.ApplicationStub;
      // The precompile context is keyed by the application object's GUID; without it there are no
      // signatures to inspect.
      var applicationPrecompileContext = AP.Deps.LanguageModelMgr.GetPrecompileContext(applicationStub.ObjectGuid);

      if (applicationPrecompileContext == null)
      {
        return;
      }

      // Only applications that are redundant or cluster-redundant are checked.
      if (!RedundancyHelper.IsClusterRedundantEnabledFrom(applicationStub) && !RedundancyHelper.IsRedundantFrom(applicationStub))
      {
        return;
      }

      var applicationChildFrom = applicationStub.GetApplicationChildFrom<IRedundancyObject>();
      var redundancyObject = applicationChildFrom.To<IRedundancyObject>(false);
      if (redundancyObject == null)
      {
        return;
      }

      // GUIDs of local and global programs and GVLs under redundancy; only signatures whose
      // ObjectGuid is in this list are examined.
      var redundantObjects = new List<Guid>();
      redundantObjects.AddRange(redundancyObject.GetLocalPrograms());
      redundantObjects.AddRange(redundancyObject.GetGlobalPrograms());
      redundantObjects.AddRange(redundancyObject.GetLocalGVLs());
      redundantObjects.AddRange(redundancyObject.GetGlobalGVLs());

      var shouldBreak = false;
      foreach (ISignature signature in applicationPrecompileContext.AllSignatures)
      {
        if (redundantObjects.Contains(signature.ObjectGuid))
        {
          // Check for constant variables.
          if (signature.Constant.Any() && signature.HasAttribute("subsequent"))
          {
            // A redundant object with constants and the subsequent attribute is reported once, and
            // the whole scan ends.
            verifier.NotifyError(signature.ObjectGuid, Strings.ProjectConstrainstsVerifier_ConstantVarsInRedundantObjects);
            shouldBreak = true;
            break;
          }

          AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, signature.ObjectGuid);

          // nonRedundant stays true only when the signature matches neither a non-redundant area
          // by GUID nor a default non-redundant area by name; objects inside such areas are
          // skipped.
          var nonRedundant = true;
          foreach (INonRedundantArea nonRedundantArea in redundancyObject.NonRedundantAreas)
          {
            if (nonRedundantArea.ObjectGuid == signature.ObjectGuid)
            {
              nonRedundant = false;
              break;
            }
          }

          foreach (INonRedundantArea nonRedundantArea in redundancyObject.DefaultNonRedundantAreas)
          {
            // Names are compared after invariant upper-casing, so Gvl_A and GVL_A match.
            if (nonRedundantArea.Name.ToUpper(CultureInfo.InvariantCulture) == signature.Name.ToUpper(CultureInfo.InvariantCulture))
            {
              nonRedundant = false;
              break;
            }
          }

          if (!nonRedundant)
          {
            continue;
          }

          // The first variable with an address in a redundant object raises a single error on the
          // redundancy object, and both loops stop through shouldBreak.
          foreach (var variable in signature.All)
          {
            if (variable.Address != null)
            {
              verifier.NotifyError(redundancyObject.MetaObject.ObjectGuid, Strings.TargetDevice_VariableWithATInRedundantGvlAndRedundantProject);
              shouldBreak = true;
              break;
            }
          }
        }

        if (shouldBreak)
        {
          // Do not report more than one error.
          break;
        }
      }
    }

    private void VerifyVariableAllocation(IVerifier verifier)
    {
      var context = verifier.Context;
      var applicationStub = context.ApplicationStub;
      var applicationPrecompileContext = AP.Deps.LanguageModelMgr.GetPrecompileContext(applicationStub.ObjectGuid);

      // Application precompile context may be a null refrence if precompile operation has not been performed yet.
      if (applicationPrecompileContext == null)
      {
        return;
      }

      // Takes the first device of category 43000; if it is not an ICpuDevice, the check is
      // skipped.
      var cpu = Configuration.GetDevicesByCategory(43000)[0] as ICpuDevice;
      if (cpu == null)
      {
        return;
      }

      var connector = ParameterHelper.GetMasterToolConnector((IDeviceObject)cpu.DeviceObject);
      // The check runs only when this connector parameter exists and its value parses as true; a
      // missing parameter counts as false.
      var serviceChannels = ParameterHelper.GetConnectorParameter(2231369736L, connector);

      if (serviceChannels == null ? false : bool.Parse(serviceChannels.Value))
      {
        // The retain and persistent windows and the CPU diag size are read once and reused for
        // every variable.
        var retainMemOffset = CpuDeviceMethods.GetRetainableMemoryOffset(cpu);
        var retainMemLength = CpuDeviceMethods.GetRetainableMemoryLength(cpu);
        var persistentMemOffset = CpuDeviceMethods.GetPersistentableMemoryOffset(cpu);
        var persistentMemLength = CpuDeviceMethods.GetPersistentableMemoryLength(cpu);
        var diagInfoSize = cpu.DiagInfoSize;
        foreach (ISignature signature in applicationPrecompileContext.AllSignatures)
        {
          // Variables are checked only for signatures whose scope can be created, because type
          // sizes are computed against that scope.
          var scope = AP.Deps.LanguageModelMgr.CreateScope(signature, applicationStub.ObjectGuid);
          if (scope != null)
          {
            foreach (IVariable variable in signature.All)
            {
              VerifyPersistentAndRetain(
                verifier,
                signature.ObjectGuid,
                scope,
                variable,
                retainMemOffset,
                retainMemLength,
                persistentMemOffset,
                persistentMemLength,
                diagInfoSize);
            }
          }
        }
      }
    }

    /// <summary>
    /// Handles only memory-located direct addresses. A RETAIN or PERSISTENT variable must have its
    /// first and last byte inside its own area. A variable with neither flag that touches either
    /// area is reported when it has no source object, or when its source object is a configured
    /// device without IO mapping parameters. At most one error is raised per variable.
    /// </summary>
    private void VerifyPersistentAndRetain(IVerifier verifier, Guid signatureId, IScope scope, IVariable variable, int retainMemOffset, int retainMemLength, int persistentMemOffset, int persistentMemLength, int size)
    {
      // TaskConfiguration ADR(TASK) bugfix.
      if (variable.Address != null && variable.Address.Location == DirectVariableLocation.Memory)
      {
        // Byte offset from the address components: for two components 10 and 3 it is 10 + 3 / 8 =
        // 10 in integer division; a single component is used as is.
        var byteOffset = variable.Address.Components[0];
        if (variable.Address.Components.Length == 2)
        {
          byteOffset += variable.Address.Components[1] / 8;
        }

        int varSize = 0;

        DeviceDataBase device = null;
        // A zero-sized variable named DG_<device> takes that device's DiagInfoSize, found by
        // removing DG_ from its name; for example, DG_Rack1 looks up Rack1.
        if (variable.OriginalType.Size(scope) == 0 && variable.OrgName.StartsWith("DG_", StringComparison.OrdinalIgnoreCase))
        {
          var deviceObject = FindDeviceByName(Configuration.ProjectHandle, variable.OrgName.Replace("DG_", string.Empty));
          if (deviceObject != null)
          {
            device = Configuration.FindDevice(deviceObject.MetaObject);
          }
        }

        if (device != null)
        {
          varSize = device.DiagInfoSize;
        }
        else
        {
          // For arrays, a first-dimension upper bound above Int32.MaxValue - 1 is reported, and
          // the size check still continues. An unparsable bound counts as 0.
          if (variable.Type.Class.Equals(TypeClass.T_ARRAY))
          {
            ulong maxIndex = 0;
            if (!(ulong.TryParse(((IArrayType)variable.OriginalType).Dimensions[0].UpperBorder.ToString(), out maxIndex)))
            {
              maxIndex = 0;
            }

            if (maxIndex > Int32.MaxValue - 1)
            {
              var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.TargetDevice_ArrayMaxValue, variable.OrgName);
              verifier.NotifyError(variable.SourcePosition.ObjectGuid != Guid.Empty ? variable.SourcePosition.ObjectGuid : signatureId, errorMessage);
            }
          }

          varSize = variable.OriginalType.Size(scope);
          // A zero type size falls back to the size argument, which the caller passes as the CPU's
          // DiagInfoSize.
          if (varSize == 0)
          {
            varSize = size;
          }
        }

        // retainLow tests the first byte and retainUp the last byte, byteOffset + varSize - 1,
        // against [offset, offset + length - 1]. For an area with offset 100 and length 50 (bytes
        // 100..149), a 4-byte variable at 148 has its last byte at 151, so retainUp is false.
        bool retainLow;
        bool retainUp;
        if (variable.HasFlag(VarFlag.RETAIN))
        {
          retainLow = byteOffset >= retainMemOffset && !(byteOffset > (retainMemOffset + retainMemLength) - 1);
          retainUp = byteOffset + varSize - 1 >= retainMemOffset && !(byteOffset + varSize - 1 > (retainMemOffset + retainMemLength) - 1);
        }
        else if (variable.HasFlag(VarFlag.PERSISTENT))
        {
          retainLow = byteOffset >= persistentMemOffset && !(byteOffset > (persistentMemOffset + persistentMemLength) - 1);
          retainUp = byteOffset + varSize - 1 >= persistentMemOffset && !(byteOffset + varSize - 1 > (persistentMemOffset + persistentMemLength) - 1);
        }
        else
        {
          // With neither flag, each end counts as inside if it lies in the retain area or, failing
          // that, in the persistent area.
          retainLow = byteOffset >= retainMemOffset && !(byteOffset > (retainMemOffset + retainMemLength) - 1);
          if (!retainLow)
          {
            retainLow = byteOffset >= persistentMemOffset && !(byteOffset > (persistentMemOffset + persistentMemLength) - 1);
          }

          retainUp = byteOffset + varSize - 1 >= retainMemOffset && !(byteOffset + varSize - 1 > (retainMemOffset + retainMemLength) - 1);
          if (!retainUp)
          {
            retainUp = byteOffset + varSize - 1 >= persistentMemOffset && !(byteOffset + varSize - 1 > (persistentMemOffset + persistentMemLength) - 1);
          }
        }

        if (variable.HasFlag(VarFlag.RETAIN))
        {
          // A RETAIN variable needs both ends inside the retain area.
          if (!retainLow || !retainUp)
          {
            var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_RetainVarOutOfMem, variable.OrgName);
            verifier.NotifyError(variable.SourcePosition.ObjectGuid != Guid.Empty ? variable.SourcePosition.ObjectGuid : signatureId, errorMessage);
            return;
          }
        }
        else if (variable.HasFlag(VarFlag.PERSISTENT))
        {
          // A PERSISTENT variable needs both ends inside the persistent area.
          if (!retainLow || !retainUp)
          {
            var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_PersistentVarOutOfMem, variable.OrgName);
            verifier.NotifyError(variable.SourcePosition.ObjectGuid != Guid.Empty ? variable.SourcePosition.ObjectGuid : signatureId, errorMessage);
            return;
          }
        }
        else
        {
          // A plain variable is reported if either end lands in a retain or persistent area,
          // subject to the source-device exception below.
          if (retainLow || retainUp)
          {
            if (variable.SourcePosition.ObjectGuid != Guid.Empty)
            {
              var dd = Configuration.GetDevice(variable.SourcePosition.ObjectGuid);
              if (dd != null)
              {
                if (dd.GetIOMappingParameters().Count.Equals(0))
                {
                  var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_NonRetainVarInMem, variable.OrgName);
                  verifier.NotifyError(variable.SourcePosition.ObjectGuid != Guid.Empty ? variable.SourcePosition.ObjectGuid : signatureId, errorMessage);
                  return;
                }
              }
            }
            else
            {
              var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_NonRetainVarInMem, variable.OrgName);
              verifier.NotifyError(variable.SourcePosition.ObjectGuid != Guid.Empty ? variable.SourcePosition.ObjectGuid : signatureId, errorMessage);
            }
          }
        }
      }
    }

    /// <summary>
    /// Holds a device, start address, size, channel type and name, all set only through the
    /// constructor and exposed read-only.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "TODO: Fix and remove this when possible.")]
    private class MappingRangeType
    {
      private DeviceDataBase _device;
      private decimal _startAddress;
      private decimal _size;
      private ChannelType _type;
      private string _name;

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
        get
        {
          return _device;
        }
      }

      public decimal StartAddress
      {
        get
        {
          return _startAddress;
        }
      }

      public decimal Size
      {
        get
        {
          return _size;
        }
      }

      public ChannelType Type
      {
        get
        {
          return _type;
        }
      }

      public string Name
      {
        get
        {
          return _name;
        }
      }
    }
  }

  /// <summary>
  /// Adds no members; both constructors forward their arguments to BaseBusMasterData.
  /// </summary>
  [Serializable]
  public class VickieBusMasterData : BaseBusMasterData
  {
    public VickieBusMasterData()
      : base()
    {
    }

    public VickieBusMasterData(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
    {
    }
  }
}
