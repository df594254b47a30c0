/*
 * Update action that warns the user when the target update changes the CPU's byte order. It asks
 * the endianness comparer whether the byte order differs between the pre-update CPU and the
 * current one. Only then does it show a warning whose text comes from the OEM settings under the
 * "CpuEndianessMessage" key. It only informs and never stops the update.
 */
using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Devices.Values;
using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Objects;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.DiagramEditor.ProjectUpdate.Services;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using NextoSet;
using ProjectUpdate;
using NextoSystem.ProjectUpdate.Actions;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
    internal class NotifyCpuEndiannesChange : INextoSystemTargetUpdateAction
    {
        private readonly IEndiannessComparer endiannessComparer;
        private readonly IMessageService messageService;
        private readonly IOemCommonFeatures oemCommonFeatures;

        public NotifyCpuEndiannesChange(
              IEndiannessComparer endiannessComparer
            , IMessageService messageService
            , IOemCommonFeatures oemCommonFeatures)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(endiannessComparer, nameof(endiannessComparer));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(messageService, nameof(messageService));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));

            this.endiannessComparer = endiannessComparer;
            this.messageService = messageService;
            this.oemCommonFeatures = oemCommonFeatures;
        }

        public void Execute()
        {
            // When the comparer cannot determine both devices, it reports no change, so no warning
            // appears.
            if (this.endiannessComparer.HasEndiannessChanged())
            {
                // The message text is taken from OEM settings rather than from the resource
                // strings, so each OEM can word it differently.
                string endiannessMessage = this.oemCommonFeatures.GetString("CpuEndianessMessage");
                this.messageService.Warning(endiannessMessage);
            }
        }
    }
}
