/*
 * Turns a device stub into an identifier, which is the module ID when the identification is a
 * module identification and the device ID otherwise. It then looks that identifier up in a fixed
 * table to find the library reference to install. A null, empty or unknown identifier yields null.
 */
using System.Collections.Generic;
using _3S.ElreVia;
using CodeObject;
using _3S.ElreVia.Core.Device;
using NextoSystem;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
	public class InstallLibraryList : ILibraryInstall
	{
		public string GetObjectId(IMetaObjectStub stub)
		{
			IDeviceIdentification deviceIdentification = Devicer.GetDeviceIdentification(stub);
			IModuleIdentification moduleID = deviceIdentification as IModuleIdentification;
			if (deviceIdentification is IModuleIdentification)
				return moduleID.ModuleId;
			else
				return deviceIdentification.Id;
		}

		/// <summary>
		/// Keys are matched exactly with ordinal, case-sensitive comparison, both by ContainsKey
		/// and by the loop's == check.
		/// </summary>
		public static readonly Dictionary<string, string> MatchLib = new Dictionary<string, string>()
		{
			{"0x0215_0x5104_IDD_1","#LibDiagProfinetNexto"},
			{"IDM_NX6014","#LibHART"}
		};

		public string GetLibraryInstall(string objectId)
		{
			if (!string.IsNullOrEmpty(objectId) && MatchLib.ContainsKey(objectId))
			{
				foreach (var k in MatchLib)
				{
					if (k.Key == objectId)
					{
						return k.Value;
					}
				}
			}
			return null;
		}
	}
}
