/*
 * Holds pre-compile checks for NX5001 Profibus modules and for Ethernet expansion modules.
 * BaudRateVerifier reports each redundant NX5001 whose master baud rate is below the
 * Baudrate187500 value. NX5001Verifier wraps every NX5001 in a DeviceVerifier, which reads its
 * slot and redundancy flag. It sorts these by slot and pairs a redundant module with the module
 * that starts right after it. Each RedundancyPair then compares parameters of the two modules and
 * reports mismatches against the first module. The two Ethernet expansion actions count NX5000
 * modules: one requires a license feature, and the other enforces a per-target maximum.
 */
namespace Evsatro.DiagramEditor.Verifications.Profibus.NX5001Verifiers
{
  using IVerifyContext = CdsObjectsHelper.Verifications.IVerifyContext;
  using Evsatro.Devices;
  using CodeObject;
  using NextoSystem.LanguageModel.Actions;
  using NextoSet;
  using static Evsatro.DiagramEditor.AP;
  using Evsatro.Devices.ModuleBindings.Enums.BaudRate;
  using Evsatro.Devices.ShapeControllers.Modules;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.Core.Messages;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
  using CdsObjectsHelper.Messages;
  using CommunityToolkit.Diagnostics;
  using Evsatro.DiagramEditor.Verifications.Profibus;
  using System.Reflection;

  [TypeGuid("{265C640D-AA4A-44E3-BD4D-865DD9061D49}")]
  public partial class BaudRateVerifier : CdsObjectsHelper.Verifications.IOnBeforeCompileVerifier
  {
    /// <summary>
    /// This is the minimum baud rate value. Selections whose value is lower than this raise an
    /// error.
    /// </summary>
    private readonly int baudRateLimit = BaudRateExtensions.GetBaudRateValue(BaudRateIdentifierEnum.Baudrate187500);

    private void VerifySelectBaudRate(CdsObjectsHelper.Verifications.IVerifyContext context, IMetaObjectStub deviceStub, string baudRate)
    {
      // Enum.IsDefined with a string checks for a member name. An unknown name, including the
      // empty string passed when the numeric id has no name, ends the check silently.
      var isDefined = Enum.IsDefined(typeof(BaudRateIdentifierEnum), baudRate);
      if (!isDefined)
      {
        return;
      }

      var parseSuccess = Enum.TryParse(baudRate, out BaudRateIdentifierEnum enumerator);
      if (parseSuccess)
      {
        // This is true only when the selected rate's value is strictly below the limit, so
        // Baudrate187500 itself passes.
        var isRedundantMinimumBaudRateApply = baudRateLimit > BaudRateExtensions.GetBaudRateValue(enumerator);
        if (isRedundantMinimumBaudRateApply)
        {
          context.Messager.Add(ObjectRef.ToObjectRef(deviceStub), Severity.Error, StringsLocal.RedundantMininumBaudRate, deviceStub.Name);
        }
      }
    }

    /// <summary>
    /// Each redundant NX5001 of the compiled application's PLC has the baud rate of its Profibus
    /// master (the numeric id in the "baudrate" element of the DP connector's parameter 327680)
    /// checked against the minimum.
    /// </summary>
    public void VerifyBeforeCompile(IVerifyContext context)
    {
      var targetStub = AP.NextoSystem.GetTargetDeviceFrom(context.Finder.ReferenceStub);
      // Only NX5001 modules whose DeviceVerifier reports them as redundant are checked.
      foreach (var deviceStub in AP.NextoSystem.GetModulesFrom(targetStub).Where(stub => NextoModule.NX5001.IsDevice(stub) && new DeviceVerifier(stub).IsRedundant))
      {
        var connector = deviceStub.To<IDeviceObject>(false)?.Connectors.GetConnector(Evsatro.Devices.ProfibusHelper.ProfibusCommonDP);
        var parameter = connector != null ? Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(327680L, connector) : null;
        // No message is produced if the connector or parameter is missing, if there is no
        // "baudrate" element, or if its value is not an integer.
        if (parameter?.SubElements.Contains("baudrate") == true && int.TryParse(parameter.SubElements["baudrate"].Value, out int baudRateId))
        {
          VerifySelectBaudRate(context, deviceStub, Enum.GetName(typeof(BaudRateIdentifierEnum), baudRateId) ?? string.Empty);
        }
      }
    }
  }

  public class RedundancyPair
  {
    public RedundancyPair(DeviceVerifier firstVerifier, DeviceVerifier secondVerifier, IVerifier verifier)
    {
      FirstDevice = firstVerifier;
      SecondDevice = secondVerifier;
      Verifier = verifier;
    }

    public DeviceVerifier FirstDevice { get; set; }
    public DeviceVerifier SecondDevice { get; set; }

    private IVerifier Verifier { get; }

    /// <summary>
    /// The checks run in a fixed order: redundancy flag of the second module, its children, then
    /// the three parameters. Every failed check adds its own error, all reported on the first
    /// module's object.
    /// </summary>
    public void Verify()
    {
      NotifySecondDeviceRedundantError();
      NotifySecondDeviceChildrenError();

      const long diagnosticStartAddressAreaId = 2147483653L;
      VerifyConfiguration(diagnosticStartAddressAreaId, StringsLocal.RedundancyDiagnosticStartAddressAreaError);

      const long identificationSelectionId = 2147483657L;
      VerifyConfiguration(identificationSelectionId, StringsLocal.RedundancyIdentificationError);

      const long failureModeId = 2147483655L;
      VerifyConfiguration(failureModeId, StringsLocal.RedundancyFailureModeError);
    }

    private void VerifyConfiguration(long parameterId, string message)
    {
      // A parameter that cannot be read on either module counts as a mismatch, not as a match.
      var isFirstParamValue = Deps.ParameterHelper.TryGetInt32Value(FirstDevice.CytatroConnector, parameterId, out var firstParamValue);
      var isSecondParamValue = Deps.ParameterHelper.TryGetInt32Value(SecondDevice.CytatroConnector, parameterId, out var secondParamValue);
      var isCorrectConfig = isFirstParamValue && isSecondParamValue && firstParamValue == secondParamValue;
      // The message format receives the first and second slot as its two arguments.
      var errorMessage = string.Format(CultureInfo.InvariantCulture, message, FirstDevice.Slot, SecondDevice.Slot);
      NotifyConfigurationError(isCorrectConfig, errorMessage);
    }

    private void NotifySecondDeviceChildrenError()
    {
      // The second module must have no sub-objects. Any child device makes this check fail.
      var isHierchyChildEmpty = SecondDevice.Stub.SubObjectGuids.Length == 0;
      var errorMessage = string.Format(CultureInfo.InvariantCulture, StringsLocal.RedundancyNetworkChildError);
      NotifyConfigurationError(isHierchyChildEmpty, errorMessage);
    }

    private void NotifySecondDeviceRedundantError()
    {
      const long isNotRedundantParameterId = 2147483658L;
      var getCytatroConnectorSuccess = Deps.ParameterHelper.TryGetBoolValue(SecondDevice.CytatroConnector, isNotRedundantParameterId, out var isRedundant);
      // The check passes only if the parameter can be read and its value is true.
      var isSecondDeviceRedundant = getCytatroConnectorSuccess && isRedundant;
      NotifyConfigurationError(isSecondDeviceRedundant, StringsLocal.RedundancyNetworkConfiguration);
    }

    /// <summary>
    /// The boolean is the passing condition, so an error is added only when it is false. The error
    /// always targets the first module's ObjectGuid.
    /// </summary>
    private void NotifyConfigurationError(bool isCorrectConfig, string message)
    {
      if (!isCorrectConfig)
      {
        Verifier.NotifyError(FirstDevice.Stub.ObjectGuid, message);
      }
    }
  }

  /// <summary>
  /// Reads redundancy flag and slot from the connector with id 40065 once, at construction; later
  /// changes to Stub or CytatroConnector do not update them.
  /// </summary>
  public class DeviceVerifier
  {
    /// <summary>
    /// CytatroConnector must be assigned first, because Slot and IsRedundant are both read from it.
    /// </summary>
    public DeviceVerifier(IMetaObjectStub deviceStub)
    {
      Stub = deviceStub;
      CytatroConnector = GetCytatroConnector();
      // The slot width is taken from the NX5001 description and is the same for every instance.
      SlotLength = (int)new NX5001().Slots;
      Slot = GetSlotPosition();
      IsRedundant = IsDeviceRedundant();
    }

    public IMetaObjectStub Stub { get; set; }
    public IConnector CytatroConnector { get; set; }

    public bool IsRedundant { get; }
    public int Slot { get; }
    public int SlotLength { get; }

    private IConnector GetCytatroConnector()
    {
      var deviceObject = Stub.To<IDeviceObject>(false);
      return Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnector(deviceObject, 40065);
    }

    private bool IsDeviceRedundant()
    {
      const bool isNotRedundant = false;
      // If the parameter cannot be read, the module counts as not redundant.
      return Deps.ParameterHelper.GetBoolValue(CytatroConnector, 2147483654L, isNotRedundant);
    }

    private int GetSlotPosition()
    {
      // If the slot parameter cannot be read, the slot defaults to 0.
      return Deps.ParameterHelper.GetInt32Value(CytatroConnector, 1074855936L, 0);
    }
  }

  [TypeGuid("{68199214-b980-4466-a8b1-278912477666}")]
  public class NX5001Verifier : IProjectVerifier
  {
    /// <summary>
    /// This field is set on each VerifyBeforeCompile call. It is needed both by the pairs created
    /// later and by the license error, so it must be assigned before Verify runs.
    /// </summary>
    private IVerifier verifier;

    public void VerifyBeforeCompile(IVerifier verifier)
    {
      this.verifier = verifier;
      var plcStub = this.verifier.Context.GetPlcDeviceStub();
      Verify(plcStub);
    }

    public void VerifyAfterCompile(IVerifier verifier)
    {
    }

    private void Verify(IMetaObjectStub targetStub)
    {
      // When no pairs exist, the license is not consulted and nothing is reported.
      var redundancyPairs = GetRedundancyPairs(targetStub);
      var isRedundancyPairsEmpty = redundancyPairs.Count == 0;
      if (isRedundancyPairsEmpty)
      {
        return;
      }

      var isAllowedToConfigureRedundancy = Deps.LicenseFeatures.IsProfibusAllowed();
      if (!isAllowedToConfigureRedundancy)
      {
        // A missing Profibus license adds one error with Guid.Empty as the object and skips every
        // pair check.
        NotifyLicenseError();
        return;
      }

      redundancyPairs.ForEach(r => r.Verify());
    }

    private List<RedundancyPair> GetRedundancyPairs(IMetaObjectStub targetStub)
    {
      // The list is materialized once, so IndexOf in GetNextDeviceVerifierFrom finds the same
      // instances. Re-enumerating GetVerifiers would build new ones.
      var deviceVerifiers = GetVerifiers(targetStub).OrderBy(d => d.Slot).ToList();
      if (deviceVerifiers.Count == 0)
      {
        return new List<RedundancyPair>();
      }
      return GetRedundancyPairs(deviceVerifiers).ToList();
    }

    /// <summary>
    /// Returns the neighbour in slot order, or null for the last element.
    /// </summary>
    private DeviceVerifier GetNextDeviceVerifierFrom(List<DeviceVerifier> deviceVerifiers, DeviceVerifier deviceVerifier)
    {
      var nextIndex = deviceVerifiers.IndexOf(deviceVerifier) + 1;
      var isOutOfBoundaries = nextIndex >= deviceVerifiers.Count;
      if (isOutOfBoundaries)
      {
        return null;
      }
      return deviceVerifiers[nextIndex];
    }

    private bool IsSecondDevice(DeviceVerifier firstDeviceVerifier, DeviceVerifier secondDeviceVerifier)
    {
      if (secondDeviceVerifier == null)
      {
        return false;
      }

      // Two modules pair only if the second starts exactly where the first ends. With a SlotLength
      // of 2, slots 3 and 5 pair, but slots 3 and 6 do not.
      return (firstDeviceVerifier.Slot + firstDeviceVerifier.SlotLength) == secondDeviceVerifier.Slot;
    }

    /// <summary>
    /// The result is produced lazily and compares each module only with its immediate successor.
    /// The first module must be redundant; the second one's flag is checked later in
    /// RedundancyPair.Verify.
    /// </summary>
    private IEnumerable<RedundancyPair> GetRedundancyPairs(List<DeviceVerifier> deviceVerifiers)
    {
      foreach (DeviceVerifier currenDeviceVerifier in deviceVerifiers)
      {
        var otherVerifier = GetNextDeviceVerifierFrom(deviceVerifiers, currenDeviceVerifier);
        if (IsSecondDevice(currenDeviceVerifier, otherVerifier) && currenDeviceVerifier.IsRedundant)
        {
          yield return new RedundancyPair(currenDeviceVerifier, otherVerifier, verifier);
        }
      }
    }

    private void NotifyLicenseError()
    {
      this.verifier.NotifyError(Guid.Empty, StringsLocal.RedundancyLicenseError);
    }

    private IEnumerable<DeviceVerifier> GetVerifiers(IMetaObjectStub targetStub)
    {
      return AP.NextoSystem.GetModulesFrom(targetStub).Where(stub => NextoModule.NX5001.IsDevice(stub)).Select(stub => new DeviceVerifier(stub));
    }
  }
}

namespace Evsatro.DiagramEditor.Verifications.EthernetExpansions
{
  using _3S.ElreVia.Core.Messages;
  using _3S.ElreVia.Core.Objects;
  using CdsObjectsHelper.Devices.Services;
  using CdsObjectsHelper.Messages;
  using CommunityToolkit.Diagnostics;
  using Evsatro.DiagramEditor.Licensing;
  using NextoSet;
  using NextoSystem.LanguageModel.Actions;
  using System.Linq;
  using Evsatro.DiagramEditor.VickieDevices;
  using Evsatro.Devices.ShapeControllers.Modules;
  using Evsatro.Devices;

  internal class VerifyEthernetExpansionForLicense : IBeforeCompileNextoSystemAction
  {
    private readonly ILicenseFeatures licenseFeatures;
    private readonly IMessager messager;
    private readonly INextoModules<NextoNXTag> nxModules;
    private readonly INX5000 nx5000;

    public VerifyEthernetExpansionForLicense(INextoModules<NextoNXTag> nxModules, INX5000 nx5000, ILicenseFeatures licenseFeatures, IMessager messager)
    {
      // Guard.IsNotNull throws ArgumentNullException for any missing dependency, so construction
      // fails early.
      Guard.IsNotNull(nxModules, nameof(nxModules));
      Guard.IsNotNull(licenseFeatures, nameof(licenseFeatures));
      Guard.IsNotNull(messager, nameof(messager));
      Guard.IsNotNull(nx5000, nameof(nx5000));

      this.nxModules = nxModules;
      this.licenseFeatures = licenseFeatures;
      this.messager = messager;
      this.nx5000 = nx5000;
    }

    /// <summary>
    /// An error is reported only when the Ethernet expansion license feature is off and at least
    /// one NX5000 module is present. The message is attached to the CPU and given the license
    /// operation mode.
    /// </summary>
    public void Execute()
    {
      var isAllowed = licenseFeatures.IsEthernetExpansionAllowed();
      if (isAllowed)
      {
        return;
      }

      var nx5000DeviceId = nx5000.DeviceId;
      var nxCount = nxModules.CountModules(nx5000DeviceId);
      if (nxCount == 0)
      {
        return;
      }

      var finder = nxModules.NextoFinder;
      var targetStub = finder.GetCpuDeviceStub();
      messager.Add(CodeObject.ObjectRef.ToObjectRef(targetStub), Severity.Error, StringsLocal.VerifyProfibusExpansionForLicense_ErrorMessage, licenseFeatures.OperationMode);
    }
  }

  internal class VerifyEthernetExpansionCount : IBeforeCompileNextoSystemAction
  {
    private readonly ILocalTargetSettings localTargetSettings;
    private readonly ISimulationMode simulationMode;
    private readonly INextoModules<NextoNXTag> nxModules;
    private readonly IMessager messager;
    private readonly INX5000 nx5000;

    public VerifyEthernetExpansionCount(INextoModules<NextoNXTag> nxModules, INX5000 nx5000, ISimulationMode simulationMode, ILocalTargetSettings localTargetSettings, IMessager messager)
    {
      Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));
      Guard.IsNotNull(simulationMode, nameof(simulationMode));
      Guard.IsNotNull(nxModules, nameof(nxModules));
      Guard.IsNotNull(messager, nameof(messager));
      Guard.IsNotNull(nx5000, nameof(nx5000));

      this.simulationMode = simulationMode;
      this.localTargetSettings = localTargetSettings;
      this.messager = messager;
      this.nxModules = nxModules;
      this.nx5000 = nx5000;
    }

    /// <summary>
    /// Nothing is checked in simulation mode or when no NX5000 modules exist.
    /// </summary>
    public void Execute()
    {
      var isSimulated = simulationMode.IsActivated();
      if (isSimulated)
      {
        return;
      }

      var nx5000DeviceId = nx5000.DeviceId;
      var nxCount = nxModules.CountModules(nx5000DeviceId);
      if (nxCount == 0)
      {
        return;
      }

      var finder = nxModules.NextoFinder;
      var deviceIdentification = finder.Finder.PlcDeviceIdentification;
      var maximumEthernetExpansions = localTargetSettings.GetMaximumEthernetExpansions(deviceIdentification);
      // The count may equal the maximum. For example, with a maximum of 4, four modules pass and
      // five raise the error.
      if (nxCount <= maximumEthernetExpansions)
      {
        return;
      }

      const bool ignoreSubsequentChanges = false;
      var cpuEditor = finder.GetCpuDeviceEditor();
      // The CPU object is fetched only to put its device name into the message.
      var cpuDeviceObject = cpuEditor.GetObject(ignoreSubsequentChanges);
      var objectName = cpuDeviceObject.DeviceInfo.Name;
      var targetStub = finder.GetCpuDeviceStub();
      // The message arguments are the CPU name, the allowed maximum, the NX5000 name and the
      // actual count.
      messager.Add(CodeObject.ObjectRef.ToObjectRef(targetStub), Severity.Error, Evsatro.Resources.Strings.CpuDataBase_ExtensionsInterfacesEthInstances, objectName, maximumEthernetExpansions, nx5000.Name, nxCount);
    }
  }
}
