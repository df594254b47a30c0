/*
 * Defers the license check until the UI is ready. At that point it runs the license command only
 * if the license is invalid and LicenseInfo reports that no configuration attempt has been made
 * yet.
 */
using System;
using License;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;

using Key;
using Evsatro.DiagramEditor.Plugin.Interface.Guids;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{22807fce-b3c2-4950-aef3-c83b5cbc805b}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.LicenseCheck")]
    // El nombre de clase "interna" se mantiene por compatibilidad actualizaciones con versiones anteriores de plugins Evsatro.
    class LicenseCheck : ISystemInstanceRequiresInitialization
    {
        public void OnAllSystemInstancesAvailable()
        {
            // Subscribing here instead of checking at once means the command runs only after the
            // UI exists.
            AP.Engine.UIReady += OnUIReady;
        }

        private static void CheckLicenseValidate()
        {
            var Manager = Key.SoftwareInformation.Instance.License;
            if (Manager.IsValid == false && !LicenseInfo.AlreadyTryConfigLicense)
            {
                ((ICommandManager2)AP.CommandManager).ExecuteCommand(CommandGuids.LicenseCommandGuid, Array.Empty<string>());
            }
        }

        private void OnUIReady()
        {
            CheckLicenseValidate();
        }
    }
}
