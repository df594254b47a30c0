/*
 * Registers as a project-constraints verifier system instance and, before each compile, sets
 * hot-swap support for the primary project through the device helper, passing its handle. Its
 * OnAllSystemInstancesAvailable override only calls the base class.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices;
using CodeBase;
using Evsatro.DiagramEditor.Specials;
using CodeBase.Extensions;

namespace Evsatro.DiagramEditor.ImporExportModules
{
    [TypeGuid("{52015bca-3e40-469d-b534-d1f1f7424c05}")]
    [SystemInterface("Evsatro.DiagramEditor.ImporExportModules")]
    public class ImportExportModules : CodeBase.BaseProjectConstraintsVerifier
    {
        public ImportExportModules() { }

        public override void OnAllSystemInstancesAvailable()
        {
            base.OnAllSystemInstancesAvailable();
        }

        protected override void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            // Reads the primary project from the engine at compile time instead of caching it.
            CoDeSysDeviceHelper.SetHotSwapSupport(AP.Deps.Engine.Projects.PrimaryProject.Handle);
        }
    }
}
