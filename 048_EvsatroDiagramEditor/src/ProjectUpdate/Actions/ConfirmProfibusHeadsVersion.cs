/*
 * Confirmation step for a target update that asks the user before continuing when the project
 * contains old PROFIBUS heads. It collects every device whose identification matches device type
 * 33 and one of three head IDs. It parses a four-part revision out of each identification's
 * version text. If any revision is at or below the limit, it shows a Yes/No prompt that names the
 * required firmware version. Heads whose version text has no parsable revision are ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Objects;
using NextoSystem.ProjectUpdate;
using ProjectUpdate;
using Evsatro.Resources;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
    [_3S.ElreVia.Core.Components.TypeGuid("{EF9921EF-0A76-4D96-8909-5A0265D7A0BF}")]
    internal sealed class ConfirmProfibusHeadsVersion : INextoSystemTargetUpdateConfirmation, IUpdateProjectAction
    {
        private const string RevisionGroup = "Revision";
        private const int ConnectorDeviceType = 33;
        private readonly IDevicer devicer;
        private readonly IFinder finder;
        private readonly IMessageService messageService;

        /// <summary>
        /// The update pipeline creates its actions by type GUID; the finder comes with the update
        /// context.
        /// </summary>
        public ConfirmProfibusHeadsVersion()
        {
        }

        /// <summary>
        /// All three dependencies are required; only the engine's message service is kept.
        /// </summary>
        public ConfirmProfibusHeadsVersion(IDevicer devicer, IFinder finder, IEngine3 engine)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(devicer, nameof(devicer));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(finder, nameof(finder));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(engine, nameof(engine));

            this.devicer = devicer;
            this.finder = finder;
            this.messageService = engine.MessageService;
        }

        private static Regex ProfibusRevision => new Regex("Revision\\s*=\\s*(?<Revision>[0-9]+.[0-9]+.[0-9]+.[0-9]+),");

        private static Version HeadLimitVersion => new Version(0, 0, 0, 27);

        private static Version RequiredFirmwareVersion => new Version(1, 14, 0, 0);


        public bool Execute()
        {
            // Without any old head the update continues silently.
            if (!this.HasOldVersions())
            {
                return true;
            }

            var msg = string.Format(CultureInfo.InvariantCulture, Strings.ProfibusHeadsVersionVerifier_ProjectUpdate, RequiredFirmwareVersion);

            // Only an explicit Yes continues; Yes is also the preselected answer.
            return PromptResult.Yes == this.messageService.Prompt(msg, PromptChoice.YesNo, PromptResult.Yes);
        }

        private bool HasOldVersions()
        {
            List<IDeviceIdentification> nxHeads = this.GetNxProfibusHeads(); 
            if (nxHeads.Count > 0)
            {
                // A null revision (no match) never counts as old, so a head with unparsable
                // version text cannot trigger the prompt.
                return nxHeads.Select(dev => this.GetProfibusRevision(dev))
                .Any(ver => ver != null && ver <= HeadLimitVersion);
            }
            return false;
        }

        private List<IDeviceIdentification> GetNxProfibusHeads()
        {
            string[] desiredDevices = new[] { ProfibusHelper.NX5110DeviceId, ProfibusHelper.NX5210DeviceId, ProfibusHelper.NX5110NJDeviceId };
            // Scans every device in the project, converts each stub to its identification, and
            // keeps those the devicer accepts for the connector device type and the three IDs.
            return this.finder.GetAllDevices()
                    .Select(stub => this.devicer.GetDeviceIdentification(stub))
                    .Where(ident => this.devicer.IsDevice(ident, ConnectorDeviceType, desiredDevices))
                    .ToList();
        }

        private Version GetProfibusRevision(IDeviceIdentification profibusIdent)
        {
            Match revisionMatch = ProfibusRevision.Match(profibusIdent.Version);
            if (revisionMatch.Success)
            {
                return new Version(revisionMatch.Groups[RevisionGroup].ToString());
            }

            return null;
        }

        /// <summary>
        /// Accepts every target identification, so this check runs for any target update.
        /// </summary>
        bool IUpdateProjectAction.Match(IDeviceIdentification targetIdentification)
        {
            return true;
        }

        UpdateControl IUpdateProjectAction.Execute(IUpdateContext updateContext)
        {
            // Builds a fully wired instance from the update context's finder and the global
            // engine, then maps the confirmation result to Continue or Cancel.
            var confirmation = new ConfirmProfibusHeadsVersion(new Devicer(), updateContext.Finder, (IEngine3)SystemInstances.Engine);
            return confirmation.Execute() ? UpdateControl.Continue : UpdateControl.Cancel;
        }
    }
}
