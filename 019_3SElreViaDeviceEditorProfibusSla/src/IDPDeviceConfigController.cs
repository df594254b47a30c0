using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorProfibusSlave
{
	/// <summary>
	/// The system interface of the DP slave configuration controller: the buffer of the Profibus
	/// devices it watches.
	/// </summary>
	public interface IDPDeviceConfigController
	{
		IDeviceManagerBuffer PBDeviceGuids { get; }
	}
}
