/*
 * Confirmation step for a target update that warns when the new CPU lacks connectors the current
 * project uses. It looks up the CPU that matches the new PLC description. For three connector
 * module types, it compares the connector names declared by that CPU's description with the
 * explicit connectors of the current CPU device object. It collects names that exist now but are
 * not declared, then asks a Yes/No question. The update continues only if nothing is missing or
 * the user answers Yes. The pipeline entry point builds a fresh instance with real dependencies
 * from the update context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;
using NextoSet;
using ProjectUpdate;
using NextoSystem.ProjectUpdate;
using Evsatro.Resources;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
    [_3S.ElreVia.Core.Components.TypeGuid("{672EC32B-23DD-40B8-991D-DBF2D377BA79}")]
    internal class ConfirmMissingConnectors : INextoSystemTargetUpdateConfirmation, IUpdateProjectAction
    {
        private readonly INextoFinder nextoFinder;
        private readonly ITargetUpdateInformationProvider targetUpdateInfo;

        /// <summary>
        /// The update pipeline creates its actions by type GUID; the finder comes with the update
        /// context.
        /// </summary>
        public ConfirmMissingConnectors()
        {
        }

        /// <summary>
        /// Both dependencies are required; the parameterless constructor leaves them null and is
        /// used only to reach the explicit IUpdateProjectAction.Execute.
        /// </summary>
        public ConfirmMissingConnectors(INextoFinder nextoFinder, ITargetUpdateInformationProvider targetUpdateInfo)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(nextoFinder, nameof(nextoFinder));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(targetUpdateInfo, nameof(targetUpdateInfo));

            this.nextoFinder = nextoFinder;
            this.targetUpdateInfo = targetUpdateInfo;
        }

        public bool Execute()
        {
            return this.CheckCpuUpdateRestrictions();
        }

        private bool CheckCpuUpdateRestrictions()
        {
            IDeviceDescription newPlcDescription = this.targetUpdateInfo.NewPlcDescription;

            // Takes the first CPU whose identification matches the new PLC description. When there
            // is none, no connectors are compared and the method returns true without prompting.
            var targetCpu = this.nextoFinder.NextoSet.Service.GetAllCpus(
                    newPlcDescription.DeviceIdentification, TargetCpuFeatures.ForInstance
                )
                .FirstOrDefault();

            List<string> connsMissing = new List<string>();

            if (targetCpu != null)
            {
                var deviceById = DeviceHelper.GetDeviceById(targetCpu.Id).FirstOrDefault();
                // Module type 60000 is the only one checked with connectorAlwaysExist true. It is
                // therefore skipped when the new CPU declares no connector of that type.
                connsMissing.AddRange(GetConnectorRestrictions(deviceById, 60002, false));
                connsMissing.AddRange(GetConnectorRestrictions(deviceById, 60000, true));
                connsMissing.AddRange(GetConnectorRestrictions(deviceById, 60005, false));
            }

            return this.ShowMissingConnectorsDialog(connsMissing);
        }

        private List<string> GetConnectorRestrictions(IDeviceDescription nextCpuDevDesc, int connectorModuleType, bool connectorAlwaysExist)
        {
            var restrictedConnectors = new List<string>();

            // Gathers the interface names the new CPU description declares for this module type.
            foreach (IConnector connector in nextCpuDevDesc.Connectors)
            {
                if (connector.ModuleType == connectorModuleType)
                {
                    restrictedConnectors.Add(connector.VisibleInterfaceName);
                }
            }

            var existingConnectors = new List<string>();

            // Reads the explicit connectors of the current CPU device object. If that object is
            // unavailable, existingConnectors stays empty and nothing is reported for this type.
            var cpuDeviceObject = this.nextoFinder.GetCpuDeviceEditor().GetObject(false);
            if (cpuDeviceObject != null)
            {
                foreach (var connector in ParameterHelper.GetExplicitConnectors(cpuDeviceObject, connectorModuleType))
                {
                    existingConnectors.Add(connector.VisibleInterfaceName);
                }
            }

            var missingConnectors = new List<string>();
            if (restrictedConnectors.Count > 0 || !connectorAlwaysExist)
            {
                // Names are reported only when the project has more explicit connectors than the
                // new CPU declares. With existing [A, B, C] and declared [A, B], C is reported.
                // With existing [A, X] and declared [A, B], the counts are equal and nothing is
                // reported.
                if (existingConnectors.Count > 0 && existingConnectors.Count > restrictedConnectors.Count)
                {
                    foreach (string existing in existingConnectors)
                    {
                        if (!restrictedConnectors.Contains(existing))
                        {
                            missingConnectors.Add(existing);
                        }
                    }
                }
            }

            return missingConnectors;
        }

        private bool ShowMissingConnectorsDialog(List<string> connsMissing)
        {
            bool overRestriction = false;
            var msg = new StringBuilder();

            // With an empty list no dialog is shown and the update continues.
            if (connsMissing.Any())
            {
                msg.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsTopMessage);
                msg.AppendLine();
                foreach (string conn in connsMissing)
                {
                    msg.AppendLine(string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.ProjectUpdate_ConnectorMissing, conn));
                    overRestriction = true;
                }
                if (overRestriction)
                {
                    msg.AppendLine();
                    msg.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsMissingConn);
                }
                msg.AppendLine();
                msg.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsQuestion);

                // Yes is the default choice, and only an explicit Yes lets the update continue.
                return AP.Deps.Engine.MessageService.Prompt(msg.ToString(), PromptChoice.YesNo, PromptResult.Yes) == PromptResult.Yes;
            }

            return true;
        }

        /// <summary>
        /// Accepts every target identification, so this confirmation runs for any target update.
        /// </summary>
        bool IUpdateProjectAction.Match(_3S.ElreVia.Core.Device.IDeviceIdentification targetIdentification)
        {
            return true;
        }

        UpdateControl IUpdateProjectAction.Execute(IUpdateContext updateContext)
        {
            // Creates the target update information provider through the component manager by its
            // type GUID, and a finder from the update context. It then delegates to the checked
            // constructor.
            var targetUpdateInfo = (ITargetUpdateInformationProvider)_3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(new Guid("{D40915D6-F404-456A-9C6D-9437EF05A434}"));
            var confirmation = new ConfirmMissingConnectors(new NextoFinder(AP.NextoSystem, updateContext.Finder, AP.Deps.EditorHelper), targetUpdateInfo);
            // A false confirmation becomes Cancel and stops the update pipeline.
            return confirmation.Execute() ? UpdateControl.Continue : UpdateControl.Cancel;
        }
    }
}
