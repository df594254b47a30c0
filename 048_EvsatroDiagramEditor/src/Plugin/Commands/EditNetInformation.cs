/*
 * Batch command that rewrites the IP settings of one "NET n" Ethernet connector in the primary
 * project. ExecuteBatch refuses to run while logged in and requires an exact argument count. The
 * arguments are the net number, the IP, the subnet mask and the gateway, plus two addresses for
 * PLC A and PLC B when cluster or CPU redundancy is enabled. It finds the connector by its visible
 * interface name, takes an editable copy through ObjectMgr, and writes each argument that parses
 * as an IP address into the connector parameter with the matching id. The copy is then stored
 * back. Without a primary project the command throws.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Helpers;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Drawing;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;
using System.Net;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
	[TypeGuid("{95507369-b7bd-44df-88c9-b38dd0ad6ac7}")]
    public class EditNetInformation : IStandardCommand
    {
        #region Public Properties

        public Guid Category
		{
			get { return CodesysGuids.OnlineMenuCategory; }
		}

		public string Name
		{
			get { return Strings.EditNetInformation_CommandName; }
		}

		public string Description
		{
			get { return Strings.EditNetInformation_Description; }
		}

		public string ToolTipText
		{
			get { return Name; }
		}

		public Icon SmallIcon
		{
			get { return null; }
		}

		public Icon LargeIcon
		{
			get { return SmallIcon; }
		}

		public bool Enabled
		{
			get { return true; }
		}

		public string[] BatchCommand
		{
			get { return null; }
		}

		public bool IsVisible(bool bContextMenu)
		{
            // The command is hidden in every menu and context menu, so it runs only through
            // ExecuteBatch.
            return false;
		}

		public void AddedToUI() { }

		public void RemovedFromUI() { }
		#endregion

		public void ExecuteBatch(string[] arguments)
		{
			if (SystemInstances.Engine.Projects.PrimaryProject != null)
			{   
                int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
				IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
				// Because || short-circuits, cpuDevice is dereferenced only when cluster
				// redundancy is off.
				bool hasRedundancy =  RedundancyHelper.IsClusterRedundantEnabled(projectHandle) || RedundancyHelper.IsCpuRedundancyEnable(cpuDevice.MetaObject);

				// The login check comes before argument validation, so a logged-in session fails
				// even when the arguments are correct.
				if (LoginHelper.IsLogged() )
				{
					throw new Exception(Strings.EditNetInformation_LoginException);
				}

				// For example, with redundancy the arguments are {net, ip, mask, gateway, ipA,
				// ipB}, which is 6; without it they are 4. Any other count throws before anything
				// is changed.
				int argumentsExpected = hasRedundancy ? 6 : 4;
				int arugmentsReceived = arguments.Length;

				if (arugmentsReceived > argumentsExpected)
				{
					throw new BatchTooManyArgumentsException(arguments, arugmentsReceived, argumentsExpected);
				}
				else if (arugmentsReceived < argumentsExpected)
				{
					throw new BatchTooFewArgumentsException(arguments, arugmentsReceived, argumentsExpected);
				}

				string netRequired = arguments[0];

				IExplicitConnector netExplicitConnector = GetNetExplicitConnector(netRequired, projectHandle);

				// An unknown net number changes nothing and raises no error.
				if (netExplicitConnector != null)
				{
					// The steps run in this order: a modifiable copy is fetched, it is stored
					// once, and a fresh copy is fetched for editing. The finally block stores the
					// edited copy even if a parameter update throws.
					IExplicitConnector netExplicitConnectorClone = (IExplicitConnector)SystemInstances.ObjectMgr.GetObjectToModify(netExplicitConnector.MetaObject).Object;

					SystemInstances.ObjectMgr.SetObject(netExplicitConnectorClone.MetaObject, true);
					netExplicitConnectorClone = (IExplicitConnector)SystemInstances.ObjectMgr.GetObjectToModify(netExplicitConnector.MetaObject).Object;

					try
					{
						// Parameter ids 1 to 3 receive arguments 1 to 3 in order. Ids 4 and 5 are
						// used only in the redundancy case.
						IParameter communicationParameter = ParameterHelper.GetConnectorParameter(1, netExplicitConnectorClone);
						string communicationParameterValue = arguments[1];

						IParameter subnetParameter = ParameterHelper.GetConnectorParameter(2, netExplicitConnectorClone);
						string subnetParameterValue = arguments[2];

						IParameter gatewayParameter = ParameterHelper.GetConnectorParameter(3, netExplicitConnectorClone);
						string gatewayParameterValue = arguments[3];

                        SetNetParameter(communicationParameter, communicationParameterValue);
						SetNetParameter(subnetParameter, subnetParameterValue);
						SetNetParameter(gatewayParameter, gatewayParameterValue);

						if (hasRedundancy)
						{
							IParameter ipPlcAActive = ParameterHelper.GetConnectorParameter(4, netExplicitConnectorClone);
							string ipPlcAActiveValue = arguments[4];

							IParameter ipPlcBActive = ParameterHelper.GetConnectorParameter(5, netExplicitConnectorClone);
							string ipPlcBActiveValue = arguments[5];

							SetNetParameter(ipPlcAActive, ipPlcAActiveValue);
							SetNetParameter(ipPlcBActive, ipPlcBActiveValue);
						}
					}
					finally
					{
						SystemInstances.ObjectMgr.SetObject(netExplicitConnectorClone.MetaObject, true);
					}
				}
			}
			else
			{
				throw new Exception(Strings.ScanNetwork_NoNet1Available);
			}
		}

        private void SetNetParameter(IParameter parameter, String value)
        {
            IPAddress netValue;
            // Null or non-IP text leaves the parameter unchanged. For example, "abc" keeps the old
            // value. A valid address is converted from the original string by
            // ParameterHelper.FromIPAddress.
            if(value != null && IPAddress.TryParse(value, out netValue))
            {
                parameter.Value = ParameterHelper.FromIPAddress(value);
            }
        }

		private IExplicitConnector GetNetExplicitConnector(string netNumber, int projectHandle)
		{
			// An unparsable net number leaves intValue at 0, so the search looks for "NET 0". For
			// example, "2" and "02" both search for "NET 2".
			int.TryParse(netNumber, out int intValue);
			string netToFind = string.Format("NET {0}", intValue);

			IList<IExplicitConnector> explicitConnectors = ParameterHelper.GetEthConnectors(projectHandle);
			foreach (var conn in explicitConnectors)
			{
				// The match is exact and case-sensitive, and the first connector with that name is
				// returned.
				if (conn.VisibleInterfaceName.ToString().Equals(netToFind))
				{
					return conn;
				}
			}

			return null;
		}

		/// <summary>
		/// The command supplies no default batch arguments.
		/// </summary>
		public string[] CreateBatchArguments() { return new string[] { }; }
	}
}
