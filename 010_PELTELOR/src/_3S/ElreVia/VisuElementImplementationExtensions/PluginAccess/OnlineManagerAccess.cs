using System;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Utilities;

namespace _3S.ElreVia.VisuElementImplementationExtensions.PluginAccess
{
	/// <summary>
	/// Static helper; the private constructor prevents instances.
	/// </summary>
	sealed class OnlineManagerAccess
	{
		/// <summary>
		/// Returns null if the application's device does not implement IOnlineDevice9.
		/// </summary>
		internal static IOnlineDevice9 GetOnlineDevice(Guid gdOnlineApplication)
		{
            // Does not check the result of GetApplication, so an unknown application identifier is
            // not caught here.
            return APEnvironment.OnlineMgr.GetApplication(gdOnlineApplication).OnlineDevice as IOnlineDevice9;
		}

        private OnlineManagerAccess()
        {
        }
	}
}
