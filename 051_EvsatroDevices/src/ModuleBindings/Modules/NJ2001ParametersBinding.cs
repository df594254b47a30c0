using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Modules
{
	/// <summary>Binds a IDeviceBinding to a device, to map its parameters from the device description file.
	/// <br />Device Identification Id: 16777218</summary>
	[DeviceBindAttribute(typeof(NJ2001),nameof(NJ2001.DeviceIdentificationId),"")]
	[ConnectorBindAttribute("Nexto.CYTATRO")]
	public class NJ2001ParametersBinding : IDeviceBinding
	{
		/// <summary>
		/// No parameter properties, so the bound meta object is the only state. Null until
		/// SetDeviceBinding runs.
		/// </summary>
		public IMetaObject MetaObject { get; private set; }
		public void SetDeviceBinding(IMetaObject metaObject)
		{
			MetaObject = metaObject;
		}
	}
}
