/*
 * Decides whether a PLC identification uses symbolic diagnostics by asking every registered Nexto
 * diagnostic provider, stopping at the first that answers true, and caches the answer per
 * identification.
 */
namespace Evsatro.DiagramEditor.Diagnostic {
  using System.Collections.Generic;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.Core.Device;
  using Protocols.Diagnostic;

  [TypeGuid("9D223EC7-7243-4C04-AD72-9EA3985D9F00")]
  public class NextoDiagnosticManager : INextoDiagnosticManager {
    private IDictionary<IDeviceIdentification, bool> plcIdentificationCache;

    public NextoDiagnosticManager() {
      // The comparer lets identifications it treats as equal share one cache entry, so separate
      // instances of the same identification still hit.
      this.plcIdentificationCache = new Dictionary<IDeviceIdentification, bool>(new CodeObject.DeviceIdentificationEqualityComparer());
    }

    private IEnumerable<INextoDiagnosticProvider> NextoDiagnosticProviders {
      get { return AP.Deps.NextoDiagnosticProvider; }
    }

    public bool UseSymbolicDiagnostic(IDeviceIdentification plcIdentification) {
      bool value;
      if (this.plcIdentificationCache.TryGetValue(plcIdentification, out value))
        return value;

      foreach (var diagnosticProvider in this.NextoDiagnosticProviders) {
        bool isSymbolicDiagnostic = diagnosticProvider.UseSymbolicDiagnostic(plcIdentification);
        if (isSymbolicDiagnostic) {
          this.plcIdentificationCache.Add(plcIdentification, isSymbolicDiagnostic);
          return true;
        }
      }

      // A false result is cached too, so providers are queried only once per identification.
      this.plcIdentificationCache.Add(plcIdentification, false);

      return false;
    }
  }
}
