/*
 * Replaces the project's PLC device with the new device description while keeping the old device's
 * attributes and its diagnosis setting. Execute first takes a snapshot of both from the current
 * device stub. It then runs the replace-device command and writes both values back to the same
 * stub, so the snapshot must be taken before the replacement runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;
using CodeObject;
using Evsatro.Utilities;

namespace ProjectUpdate
{
    [TypeGuid("{CE0D5003-7B10-49E7-8FE0-D4AFDFDA95C8}")]
    internal sealed class UpdateTargetDevice : IUpdateProjectAction
    {
        public bool Match(IDeviceIdentification targetIdentification)
        {
            return true;
        }

        public UpdateControl Execute(IUpdateContext updateContext)
        {
            var deviceStub = updateContext.Finder.PlcDeviceStub;
            // Captured before the replace command so the old attribute values can be written onto
            // the device afterwards.
            var masterToolAttributes = GetMasterToolAttributes(deviceStub);
            // Read before replacement and set again at the end, so the replacement does not leave
            // a different diagnosis setting in place.
            var enableDiagnosisForDevicesState = AP.Deps.TargetHelper.GetEnableDiagnosisForDevices(deviceStub);

            ReplaceTargetDevice(updateContext, deviceStub);
            UpdateMasterToolAttributes(masterToolAttributes, deviceStub);

            AP.Deps.TargetHelper.SetEnableDiagnosisForDevices(deviceStub, enableDiagnosisForDevicesState);

            return UpdateControl.Continue;
        }

        private void ReplaceTargetDevice(IUpdateContext updateContext, IMetaObjectStub targetStub)
        {
            var deviceIdentification = updateContext.NewPlcDescription.DeviceIdentification;
            // The replace command gets five strings in this order: project handle, device type,
            // device id, device version and the target object's Guid. The numbers are formatted
            // with the invariant culture.
            var args = new[]
            {
                targetStub.ProjectHandle.ToString(CultureInfo.InvariantCulture),
                deviceIdentification.Type.ToString(CultureInfo.InvariantCulture),
                deviceIdentification.Id,
                deviceIdentification.Version,
                targetStub.ObjectGuid.ToString()
            };
            AP.CommandMgr.ExecuteCommand(CodesysGuids.OriginalReplaceDeviceCommandGuid, args);
        }

        private Dictionary<string, string> GetMasterToolAttributes(IMetaObjectStub targetStub)
        {
            var plcUnitAttributes = targetStub.To<IDeviceObject>(false).Attributes;

            var plcAttributes = new Dictionary<string, string>();

            // Copies every attribute name and value into a plain dictionary so the snapshot stays
            // separate from the device object that is about to be replaced.
            foreach (string attributeName in plcUnitAttributes)
            {
                plcAttributes[attributeName] = plcUnitAttributes[attributeName];
            }

            return plcAttributes;
        }

        private void UpdateMasterToolAttributes(Dictionary<string, string> masterToolAttributes, IMetaObjectStub targetStub)
        {
            // With no saved attributes there is nothing to restore, so the device editor is not
            // opened at all.
            if (masterToolAttributes.Count == 0)
            {
                return;
            }

            // The Boolean result of TryModifyAndSaveDevice is not checked, so a failed modify
            // leaves the new device's attributes as the replacement set them.
            AP.Deps.EditorHelper.TryModifyAndSaveDevice(targetStub, editor =>
            {
                IDeviceObject updatedTargetDevice = editor.GetObject(true);
                foreach (var keyValue in masterToolAttributes)
                {
                    // The indexer sets each saved key, adding or overwriting it. Attributes on the
                    // new device that were not in the snapshot are left as they are.
                    updatedTargetDevice.Attributes[keyValue.Key] = keyValue.Value;
                }
            });
        }
    }
}
