/*
 * Finds programs and functions marked with the "subsequent" attribute whose analyzable variables
 * are not placed in ascending, tightly packed order within each memory area. Create resolves the
 * PLC identification from the project and returns null when there is none; the constructor then
 * reads the target's pack mode and the application's compile context once. GetUnOrderedSignatures
 * filters the compile context's signatures through IsUnordered, while
 * ShouldCheckSubsequentVariables is a separate target-setting query it does not consult.
 */
namespace Evsatro.DiagramEditor.Fixing.SubsequentAttribute {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Evsatro.DiagramEditor;
  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Device;
  using _3S.ElreVia.Core.LanguageModel;
  using Evsatro.Devices.DeviceData;

  internal class UnOrderedSignaturesService {
    private readonly IDeviceIdentification plcDeviceIdentification;
    private readonly Guid applicationGuid;
    private readonly ICompileContext compileContext;
    /// <summary>
    /// Largest gap allowed between the end of one variable and the start of the next in the same
    /// area.
    /// </summary>
    private readonly int packMode;

    public UnOrderedSignaturesService(IDeviceIdentification plcDeviceIdentification, Guid applicationGuid) {
      if (plcDeviceIdentification == null)
        throw new ArgumentNullException("plcDeviceIdentification");

      if (applicationGuid == Guid.Empty)
        throw new ArgumentException("The argument cann't be empty.", "applicationGuid");

      this.applicationGuid = applicationGuid;
      this.plcDeviceIdentification = plcDeviceIdentification;
      this.packMode = LocalTargetSettings.GetPackMode(plcDeviceIdentification);
      this.compileContext = AP.Deps.LanguageModelMgr.GetCompileContext(applicationGuid);
    }

    /// <summary>
    /// Gets a value indicating whether the check should be performed or not.
    /// </summary>
    public bool ShouldCheckSubsequentVariables {
      get { return LocalTargetSettings.ShouldCheckSubsequentVariables(this.plcDeviceIdentification); }
    }

    public static UnOrderedSignaturesService Create(IProject project, Guid applicationGuid) {
      var cpuStub = CodeBase.DeviceHelper.GetPlcDeviceStubFromChild(project, applicationGuid);

      var identification = CodeBase.DeviceHelper.GetDeviceIdentification(cpuStub);

      if (identification == null)
        return null;

      return new UnOrderedSignaturesService(identification, applicationGuid);
    }

    public IEnumerable<ISignature> GetUnOrderedSignatures() {
      // Where is lazy: IsUnordered runs only as the result is enumerated, and again on each
      // enumeration.
      return this.compileContext.AllSignatures.Where(signature => IsUnordered(signature));
    }

    private IScope CreateScope(ISignature signature) {
      return AP.Deps.LanguageModelMgr.CreateScope(signature, this.applicationGuid);
    }

    private bool IsUnordered(ISignature signature) {
      switch (signature.POUType) {
        case Operator.Program:
        case Operator.Function: {
            if (signature.HasAttribute("subsequent")) {
              var variables = signature.All;
              // Per-area state indexed by the data location's area, which must be 0 to 2: the last
              // offset seen, and where that variable ends (offset plus compiled size), null until
              // one is seen.
              var bitAddressIndexes = new int[] { 0, 0, 0 };
              var previousBitAddressIndexes = new int?[] { null, null, null };
              var scope = CreateScope(signature);
              foreach (var variable in variables) {
                var dataLocation = variable.DataLocation;
                var areaPrefix = dataLocation.Area;

                if (UnOrderedSignatureHelper.IsAnalyzableVariable(variable)) {
                  var previousAddress = bitAddressIndexes[areaPrefix];
                  var currentAddress = dataLocation.Offset;
                  if (currentAddress < previousAddress)
                    return true;

                  var previousBitIndex = previousBitAddressIndexes[areaPrefix];
                  // Example with pack mode 2: a variable at 0 of size 4 ends at 4; a next one at 6
                  // leaves gap 2 and passes, at 8 leaves gap 4 and marks the signature unordered.
                  if (previousBitIndex.HasValue &&
                        currentAddress - previousBitIndex > this.packMode) {
                    return true;
                  }

                  bitAddressIndexes[areaPrefix] = currentAddress;
                  previousBitAddressIndexes[areaPrefix] = currentAddress +  variable.CompiledType.Size(scope);
                }
              }
            }

          } break;
        default:
          break;
      }

      return false;
    }
  }
}
