/*
 * Batch command that writes IP, subnet and gateway addresses into the Ethernet connector whose
 * visible name matches a given net number in the primary project. On redundant systems it also
 * writes the partner IP and partner subnet. It refuses to run while logged in and checks the exact
 * argument count before touching any object. The connector is fetched for modification and stored
 * back, then fetched again and edited. It is stored once more in a finally block, so edits made
 * before an exception are still written.
 */
using System;
using System.Drawing;
using System.Net;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Base.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{95507369-b7bd-44df-88c9-b38dd0ad6ac7}")]
    public class EditNetInformation : IStandardCommand
    {
        public Guid Category => CodesysGuids.OnlineMenuCategory;

        public string Name => Strings.EditNetInformation_CommandName;

        public string Description => Strings.EditNetInformation_Description;

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => SmallIcon;

        public bool Enabled => true;

        public string[] BatchCommand => null;

        /// <summary>
        /// Hidden in menus and context menus alike, so it is reached through ExecuteBatch.
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            return false;
        }

        public void AddedToUI()
        {
            //Implementation not needed.
        }

        public void RemovedFromUI()
        {
            //Implementation not needed.
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (AP.Deps.Engine.Projects.PrimaryProject != null)
            {
                int primaryProjectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
                IDeviceObject rootDevice = CoDeSysDeviceHelper.GetCpuDevice(primaryProjectHandle);
                // Redundancy counts as on when either the cluster setting or the CPU device's own
                // redundancy flag is enabled.
                var isRedundant = RedundancyHelper.IsClusterRedundantEnabled(primaryProjectHandle)
                                  || RedundancyHelper.IsCpuRedundancyEnable(rootDevice.MetaObject);

                if (LoginHelper.IsLogged())
                {
                    throw new Exception(Strings.EditNetInformation_LoginException);
                }

                // Argument order is net number, IP, subnet, gateway, then partner IP and partner
                // subnet. For example, a redundant system needs 6 arguments and a single one needs
                // 4.
                var length = isRedundant ? 6 : 4;

                // Extra or missing arguments throw before any connector is looked up or changed.
                if (arguments.Length > length)
                {
                    throw new BatchTooManyArgumentsException(arguments, arguments.Length, length);
                }

                if (arguments.Length < length)
                {
                    throw new BatchTooFewArgumentsException(arguments, arguments.Length, length);
                }

                var netNumber = arguments[0];

                var explicitConnector = GetNetExplicitConnector(netNumber, primaryProjectHandle);

                // When no connector matches the net number, the command does nothing and reports
                // no error.
                if (explicitConnector != null)
                {
                    // Fetch, store, then fetch again, so the edits below apply to the instance
                    // returned after the first SetObject.
                    var connectorToModify = (IExplicitConnector)AP.Deps.ObjectMgr
                        .GetObjectToModify(explicitConnector.MetaObject).Object;
                    AP.Deps.ObjectMgr.SetObject(connectorToModify.MetaObject, true);

                    connectorToModify = (IExplicitConnector)AP.Deps.ObjectMgr
                        .GetObjectToModify(explicitConnector.MetaObject).Object;

                    try
                    {
                        var ip = ParameterHelper.GetConnectorParameter((long)EthernetNetConnectorParameter.Ip, connectorToModify);
                        var ipValue = arguments[1];
                        var subnet = ParameterHelper.GetConnectorParameter((long)EthernetNetConnectorParameter.Subnet, connectorToModify);
                        var subnetValue = arguments[2];
                        var gateway = ParameterHelper.GetConnectorParameter((long)EthernetNetConnectorParameter.Gateway, connectorToModify);
                        var gatewayValue = arguments[3];
                        // Each value is applied on its own, so one invalid address leaves only
                        // that parameter unchanged.
                        SetNetParameter(ip, ipValue);
                        SetNetParameter(subnet, subnetValue);
                        SetNetParameter(gateway, gatewayValue);

                        if(isRedundant)
                        {
                            var partnerIp = ParameterHelper.GetConnectorParameter((long)EthernetNetConnectorParameter.IpPartner, connectorToModify);
                            string partnerIpValue = arguments[4];
                            var partnerSubnet = ParameterHelper.GetConnectorParameter((long)EthernetNetConnectorParameter.SubnetPartner, connectorToModify);
                            string partnerSubnetValue = arguments[5];
                            SetNetParameter(partnerIp, partnerIpValue);
                            SetNetParameter(partnerSubnet, partnerSubnetValue);
                        }
                    }
                    finally
                    {
                        // Runs even if a parameter lookup or assignment throws, so partial edits
                        // are stored.
                        AP.Deps.ObjectMgr.SetObject(connectorToModify.MetaObject, true);
                    }
                }
            }
            else
            {
                throw new Exception(Strings.ScanNetwork_NoNet1Available);
            }
        }

        private void SetNetParameter(IParameter6 parameter, string value)
        {
            if (value != null && IPAddress.TryParse(value, out _))
            {
                parameter.Value = ParameterHelper.FromIPAddress(value);
            }
        }

        [Obsolete("MULTI-TARGET.")]
        private IExplicitConnector GetNetExplicitConnector(string netNumber, int projectHandle)
        {
            // An unparsable net number leaves netIndex at 0. So "abc" looks for "NET 0", while "2"
            // or "02" both look for "NET 2".
            int.TryParse(netNumber, out int netIndex);
            string netValue = string.Format("NET {0}", netIndex);

            var connectors = ParameterHelper.GetEthConnectors(projectHandle);

            // The first connector whose visible name equals the target exactly (case-sensitive) is
            // returned.
            foreach (var connector in connectors)
            {
                var visibleName = connector.VisibleInterfaceName;
                if (visibleName.ToString().Equals(netValue))
                {
                    return connector;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds no arguments, so callers must supply all of them to ExecuteBatch themselves.
        /// </summary>
        public string[] CreateBatchArguments()
        {
            return new string[0];
        }
    }
}
