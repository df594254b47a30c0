/*
 * Applies these diagnostic variable settings only to projects that contain a Nexto PLC device;
 * IsSupported always reports true.
 */
using _3S.ElreVia.Core.Components;
using Protocols.Diagnostic;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor {

    [TypeGuid("{d824457a-1370-47f3-bd60-5a23463dfd32}")]
    internal class DiagnosticVariableSettingsForNexto : IDiagnosticVariableSettings {
        #region Public Properties
        public bool IsSupported {
            get { return true; }
        }
        #endregion

        #region Public Methods
        [System.Obsolete("MULTI-TARGET.")]
        public bool IsMatch(int projectHandle) {
            return CoDeSysDeviceHelper.HasNextoPlcDevice(projectHandle);
        }
        #endregion
    }
}
