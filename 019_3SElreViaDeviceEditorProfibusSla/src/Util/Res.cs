namespace _3S.ElreVia.DeviceEditorProfibusSlave.Util
{
	/// <summary>The texts the helpers use, from the plug-in's Res.resx.</summary>
	static class Res
	{
		internal static string ErrorValueNotInRange
		{
			get { return DeviceEditorProfibusSlave.Res.ResourceManager.GetString("ErrorValueNotInRange", DeviceEditorProfibusSlave.Res.Culture); }
		}
	}
}
