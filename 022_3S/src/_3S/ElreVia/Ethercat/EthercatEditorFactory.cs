#pragma warning disable
using System.Text;
using System.Collections;
using System.Diagnostics;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.OnlineUI;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// Provides the factory for the EtherCat device user interface components.
	/// </summary>
	[TypeGuid("{6886aefa-d93a-4694-9062-e3b0360b2998}")]
	public class EthercatEditorFactory : IConnectorEditorFactory
	{
		public static readonly uint TAG_ETC_MASTERLIST = 0x81;
		public static readonly uint TAG_ETC_MASTERNAME = 0x02;
		public static readonly uint TAG_ETC_MASTERDESC = 0x03;
		public static readonly uint TAG_ETC_MASTERMAC = 0x04;

		/// <summary>
		/// Returns the match of this factory for the given connector.
		/// </summary>
		/// <param name="deviceObject">The device object.</param>
		/// <param name="connector">The connector.</param>
		/// <returns>Predefined value con the connector</returns>
		public int GetMatch(IDeviceObject deviceObject, IConnector connector)
		{
			// Masters always match; slaves match only on their child connector, so the parent side
			// gets no editor from this factory.
			if (connector.ModuleType == Evsatro.CYTATRO.ETCConstants.MASTER_TYPE ||
			   (connector.ModuleType == Evsatro.CYTATRO.ETCConstants.SLAVE_TYPE && connector.ConnectorRole == ConnectorRole.Child))
			{
				// Returns 1000 as this factory's match value for connectors it handles; -1 means
				// no match.
				return 1000;
			}

			return -1;
		}

		/// <summary>
		/// Creates a view object for the given connector.
		/// If no view object is created, null is returned.
		/// </summary>
		/// <param name="deviceObject">The device object.</param>
		/// <param name="connector">The connector in the device object.</param>
		/// <param name="paramFilter">.</param>
		/// <returns></returns>
		public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
		{
			if (connector.ModuleType == Evsatro.CYTATRO.ETCConstants.MASTER_TYPE)
				return new EthercatMasterConnectorEditor();
			else if (connector.ModuleType == Evsatro.CYTATRO.ETCConstants.SLAVE_TYPE)
				return new EthercatSlaveConnectorEditor(deviceObject.MetaObject.ObjectGuid);
			else
				return null;
		}


      /// <summary>
      /// Connects, asks the controller for its master network adapters and disconnects again;
      /// throws DeviceNotConnectedException if connecting did not succeed.
      /// </summary>
      public static NetworkAdapter[] GetAdapters(IOnlineDevice dev)
      {
         // Connect
         dev.Connect();

         // Make sure we are connected
         if (dev.IsConnected)
         {
            ITaggedServiceWriter stc = dev.CreateService((ushort)CommandGroup.EtherCAT, (ushort)EtcCommands.GetMasterDeviceAddr);
            IServiceReader returnValues = dev.ExecuteService(stc);
            // The assert only acts in debug builds; in release a null reply would fail in the
            // foreach.
            Debug.Assert(returnValues != null);
            ArrayList temp = new ArrayList();

            // Get tags
            foreach (IServiceTagReader list in returnValues)
            {
               // Each non-data tag at the top level holds one adapter; data tags at this level are
               // skipped.
               if (!list.IsDataTag)
               {
                  MacAddress mac = new MacAddress();
                  NetworkAdapter adapter = new NetworkAdapter();

                  foreach (IServiceTagReader tag in list)
                  {
                     // Check it "this" is a tag with data
                     if (tag.IsDataTag)
                     {
                        // Get MAC address
                        if (tag.TagId == TAG_ETC_MASTERMAC)
                        {
                           // A MAC address takes 6 bytes.
                           byte[] addr = tag.ReadBytes(6);
                           mac.SetMacAddress(addr);
                           adapter.stMacAddress = mac.GetMacAddress();
                        }// Get device name
                        else if (tag.TagId == TAG_ETC_MASTERNAME)
                        {
                           adapter.stName = tag.ReadString(Encoding.ASCII);
                        }// Get device description
                        else if (tag.TagId == TAG_ETC_MASTERDESC)
                        {
                           adapter.stDescription = tag.ReadString(Encoding.ASCII);
                        }
                     }
                  }
                  // An adapter is added even when some tags are missing, so its fields may stay
                  // unset.
                  temp.Add(adapter);
               }
            }
            NetworkAdapter[] retVal = new NetworkAdapter[temp.Count];
            for (int i = 0; i < temp.Count; i++)
            {
               retVal[i] = (NetworkAdapter)temp[i];
            }
            // Disconnect is not reached if the service call or parsing throws.
            dev.Disconnect();
            return retVal;
         }
         else
            throw new DeviceNotConnectedException("Not logged in to device");
      }
      #region enumeration
		internal enum CommandGroup:ushort
		{
			EtherCAT=0x07,
		}

		internal enum EtcCommands:ushort
		{
			GetMasterDeviceAddr = 119,
		}
      #endregion
   }
}
