/*
 * Resolves an application's online device by its GUID through the shared online manager. The as
 * cast gives null when the device lacks IOnlineDevice9.
 */
using System;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.PluginAccess
{
	sealed class OnlineManagerAccess
	{
		internal static IOnlineDevice9 GetOnlineDevice(Guid gdOnlineApplication)
		{
            return APEnvironment.OnlineMgr.GetApplication(gdOnlineApplication).OnlineDevice as IOnlineDevice9;
		}

        private OnlineManagerAccess()
        {
        }
	}
}
