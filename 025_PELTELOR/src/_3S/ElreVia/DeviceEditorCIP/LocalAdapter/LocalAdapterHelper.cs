/*
 * Looks up the device object for a project handle and object GUID and returns its first
 * parent-role connector with module type 120. Returns null when no connector matches or when any
 * step throws.
 */
using System;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
	public static class LocalAdapterHelper
	{
		public static IConnector GetLocalAdapterConnector(int ProjectHandle, Guid objectGuid)
		{
			IConnector CommAdapter = null;
			try
			{
				IDeviceObject dev = CIPHelper.GetDeviceObject(APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, objectGuid));

				if (dev != null)
				{
					foreach (IConnector conn in dev.Connectors)
					{
						if (conn.ModuleType == 120 && conn.ConnectorRole == ConnectorRole.Parent)
						{
							CommAdapter = conn;
							break;
						}
					}
				}
			}
			catch
			{
				CommAdapter = null;
			}

			return CommAdapter;
		}
	}

}
