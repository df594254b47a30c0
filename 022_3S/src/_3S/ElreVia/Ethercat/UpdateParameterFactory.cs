/*
 * Controls how the device-parameter update treats EtherCAT slave connectors. GetMatch claims only
 * connectors of the slave module type. StartUpdateParameters inspects a child connector and sets
 * _bKeepSettings, which the merge, add and remove callbacks consult to leave PDO, PDO-entry,
 * mapping-info and sync-manager parameters untouched. The flag lives on the instance and changes
 * only for child connectors, so it carries over from the previous StartUpdateParameters call.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
	[TypeGuid("{99d149e6-839d-4b7f-811d-fb1430289fd3}")]
	public class UpdateParameterFactory : IUpdateDeviceParametersFactory2
	{
		/// <summary>
		/// True by default, so PDO-related parameters are preserved until StartUpdateParameters
		/// decides otherwise.
		/// </summary>
		bool _bKeepSettings = true;
		#region IUpdateDeviceParametersFactory2

		public bool GetMatch(IDeviceObject deviceObject, IConnector con)
		{
			if (con.ModuleType == ETCConstants.SLAVE_TYPE)
				return true;
			return false;
		}

		/// <summary>
		/// Returning false keeps the old PDO-related parameter; every other parameter is merged.
		/// </summary>
		public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
		{
			if (_bKeepSettings && IsPdoParameter(oldparam))
				return false;

			return true;	//merge all others as standard
		}

		public bool AddParameter(IParameterSet paramset, IParameter newparam)
		{
			if (_bKeepSettings && IsPdoParameter(newparam))
				return false;

			return true;	//set all other as standard
		}

		public bool RemoveParameter(IParameterSet paramset, IParameter newparam)
		{
			if (_bKeepSettings && IsPdoParameter(newparam))
				return false;
			
			return true;
		}

		public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector)
		{

			// Same device type and identical Id apart from its last 8 characters keeps the
			// settings, unless the OEM customization value reports the no-UI project update
			// command as running; then every host parameter is removed. A different device always
			// has its host parameters cleared and PDO protection turned off. Exceptions leave the
			// flag as it was.
			if (connector.ConnectorRole == ConnectorRole.Child)	//Only child connectors need a reset of parameters
			{
				try
				{
					//Check, if it is the same device (DeviceObjectID without NoVendorSpecificInfo Section)
					IMetaObject subOb = AP.Deps.ObjectMgr.GetObjectToRead(deviceObject.MetaObject.ProjectHandle, deviceObject.MetaObject.ObjectGuid);
					if (subOb != null && subOb.Object is IDeviceObject)
					{
						IDeviceObject currentDeviceObject = subOb.Object as IDeviceObject;
						string device1id = deviceObject.DeviceIdentification.Id;
						device1id = device1id.Substring(0, device1id.Length - 8);
						string device2id = currentDeviceObject.DeviceIdentification.Id;
						device2id = device2id.Substring(0, device2id.Length - 8);
						if (currentDeviceObject.DeviceIdentification.Type == deviceObject.DeviceIdentification.Type &&
								device1id.Equals(device2id))
						{
							if (Convert.ToBoolean(AP.Deps.Engine.OEMCustomization.GetValue("IsCommandExecuting", "IsProjectUpdateNoUiCommandExecuting")))
							{
								_bKeepSettings = false;
								//resetting the settings
								while (connector.HostParameterSet.Count > 0)
								{
									// Element 0 is removed by its Id each time, so the loop ends
									// once Count reaches 0.
									IParameter newparam = connector.HostParameterSet[0] as IParameter;
									connector.HostParameterSet.RemoveParameter(newparam.Id);
								}
								return;
							}
							else
								_bKeepSettings = true;
						}
						else
						{
							_bKeepSettings = false;
							//resetting the settings
							while (connector.HostParameterSet.Count > 0)
							{
								IParameter newparam = connector.HostParameterSet[0] as IParameter;
								connector.HostParameterSet.RemoveParameter(newparam.Id);
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector)
		{
		}
		#endregion

		/// <summary>
		/// PDO-related ids are: ETC_MAPNUMBEROFOUTPUTS up to but excluding ETC_MAPNUMBEROFINPUTS +
		/// 0x1000000; the 0x200000 ids from ETC_RXPDO_ENTRIES; the two no-assignment ids; the two
		/// mapping-info counts; and ETC_SYNCMANPARAADR through ETC_SYNCMANPARAADR + 80 inclusive.
		/// </summary>
		bool IsPdoParameter(IParameter param)
		{
			if (param.Id >= ETCConstants.ETC_MAPNUMBEROFOUTPUTS && param.Id < ETCConstants.ETC_MAPNUMBEROFINPUTS + 0x1000000)	//PDO
			{
				return true;
			}
			else if (param.Id >= ETCConstants.ETC_RXPDO_ENTRIES && param.Id < ETCConstants.ETC_RXPDO_ENTRIES + 0x200000 ||	//PDO Entries
					param.Id == ETCConstants.ETC_NOTXPDO || param.Id == ETCConstants.ETC_NORXPDO)									//No TX-/RX-PDO-Assignments
			{
				return true;
			}
			else if (param.Id == ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS ||
					param.Id == ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS)
			{
				return true;
			}
			else if (param.Id >= ETCConstants.ETC_SYNCMANPARAADR && param.Id <= ETCConstants.ETC_SYNCMANPARAADR + 80)  // Bug 7872, new SyncManager setting for some slaves
			{
				return true;
			}
			return false;
		}
		

	}
}
