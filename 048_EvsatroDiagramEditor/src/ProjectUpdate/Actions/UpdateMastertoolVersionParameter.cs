/*
 * Writes the running tool's version into a parameter of the CPU's mastertool connector during
 * target update or wizard runs. It gets the CPU device editor, asks for the id of the connector
 * that holds the parameter, and checks that the parameter exists. It then writes the four version
 * parts into the parameter's Major, Minor, Build and Revision sub-elements. If the connector lacks
 * the parameter, nothing is written.
 */
using CdsObjectsHelper.Devices.Values;
using CdsObjectsHelper.Editors;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using NextoSet;
using NextoSystem.ProjectUpdate.Actions;
using NextoSystem.Wizard.Actions;
using Evsatro.DiagramEditor.MastertoolConnector.Services;
using Evsatro.DiagramEditor.Services.Mastertool.Versions;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
    internal class UpdateMastertoolVersionParameter :
        INextoSystemTargetUpdateAction,
        INextoSystemTargetWizardAction
    {
        /// <summary>
        /// Id of the <see cref="IParameter"/> with mastertool version.
        /// </summary>
        public const long ParameterId = 2231369741;

        private readonly IGetMastertoolConnectorId getMastertoolConnectorId;
        private readonly IGetMastertoolVersion getMastertoolVersion;
        private readonly INextoFinder nextoFinder;

        public UpdateMastertoolVersionParameter(
              INextoFinder nextoFinder
            , IGetMastertoolConnectorId getMastertoolConnectorId
            , IGetMastertoolVersion getMastertoolVersion)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(nextoFinder, nameof(nextoFinder));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(getMastertoolConnectorId, nameof(getMastertoolConnectorId));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(getMastertoolVersion, nameof(getMastertoolVersion));

            this.nextoFinder = nextoFinder;
            this.getMastertoolConnectorId = getMastertoolConnectorId;
            this.getMastertoolVersion = getMastertoolVersion;
        }

        public void Execute()
        {
            IEditorDevice cpu = this.nextoFinder.GetCpuDeviceEditor();
            
            // The connector id is computed from the CPU editor, so it follows whatever connector
            // that CPU uses for the parameter.
            int mastertoolConnectorId = this.getMastertoolConnectorId.Execute(cpu);
            
            IEditorConnector mastertoolConnector = cpu.CreateEditorConnector(mastertoolConnectorId);
            // Returns without writing when the parameter is absent, so CPUs that lack this
            // parameter are left untouched.
            if (mastertoolConnector.GetParameter(ParameterId, false) == null)
            {
                return;
            }

            // A second editor connector is created for the same id and used for the writes.
            IEditorConnector connector = cpu.CreateEditorConnector(mastertoolConnectorId);
            var mastertoolVersion = this.getMastertoolVersion.Execute();
            connector.TryUpdateValue(mastertoolVersion.Major, ParameterId, "Major");
            connector.TryUpdateValue(mastertoolVersion.Minor, ParameterId, "Minor");
            connector.TryUpdateValue(mastertoolVersion.Build, ParameterId, "Build");
            connector.TryUpdateValue(mastertoolVersion.Revision, ParameterId, "Revision");
        }
    }
}
