/*
 * Keeps the standard scan-for-devices command and its execution, but narrows when it is enabled.
 * The decision uses the first selected node, its application's login state, and the type of the
 * selected device.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using CodeBase;
using CodeBase.Guids;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Utilities;
using System.Linq;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{4bb59652-61be-45b9-b0cf-77da5247a1c2}")]
    public class CustomizedScanForDevicesCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get { return CommandGuids.ScanForDevicesCommandGuid; }
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return originalCommand.IsVisible(isContextMenu);
        }

        /// <summary>
        /// Checks run in this order: original disabled → false; the selected node's application is
        /// logged in → false; the node is not the expected PLC device → original value (true).
        /// Otherwise the result is true only when the device type matches or the
        /// ShowContextScanForDevices option is set.
        /// </summary>
        public override bool GetEnabled(ICommand originalCommand)
        {
            var originalCommandValue = originalCommand.Enabled;
            if (!originalCommandValue)
                return false;

            // Only the first selected node is considered, even when several are selected. Its
            // application is looked up to read the login state.
            var selectedStub = Stubber.ToStub(AP.PrimaryProject.SelectedSVNodes.FirstOrDefault());
            var appStub = Finder.GetApplicationFrom(selectedStub);
            if (AP.Deps.OnlineMgr.GetApplication(appStub.ObjectGuid).IsLoggedIn)
                return false;

            if (!NextoDeviceHelper.HasNextoPlcDevice(selectedStub))
                return originalCommandValue;

            if (IsScanDeviceMenuEnable(selectedStub) || ConfigurationOptions.ShowContextScanForDevices.Value)
                return originalCommandValue;
            return false;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        /// <summary>
        /// Enabled only when a device identification exists and its Type is one of the four listed
        /// values. A missing identification or any other type gives false.
        /// </summary>
        private static bool IsScanDeviceMenuEnable(IMetaObjectStub selectedStub)
        {
            var ident = Devicer.GetDeviceIdentification(selectedStub);
            if (ident == null)
                return false;
            switch (ident.Type)
            {
                case 16:
                case 64:
                case 80:
                case 100:
                    return true;
                default:
                    return false;
            }
        }
    }
}
