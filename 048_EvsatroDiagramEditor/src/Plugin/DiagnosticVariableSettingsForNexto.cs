/*
 * Declares diagnostic variable settings as supported, and as applying to any project that
 * CoDeSysDeviceHelper reports as containing a Nexto PLC device.
 */
using _3S.ElreVia.Core.Components;
using Protocols.Diagnostic;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin {
    [TypeGuid("{d824457a-1370-47f3-bd60-5a23463dfd32}")]
    internal class DiagnosticVariableSettingsForNexto : IDiagnosticVariableSettings {
        #region Properties

        public bool IsSupported {
            get {
                return true;
            }
        }

        #endregion Properties


        public bool IsMatch(int projectHandle) {
            return CoDeSysDeviceHelper.HasNextoPlcDevice(projectHandle);
        }
    }
}
