/*
 * Gives this plug-in's localized error texts; each property looks up its key in the Res resources
 * for Culture.
 */
using System.Globalization;
using System.Resources;

namespace _3S.ElreVia.DeviceEditorProfibusSlave
{
	/// <summary>The texts of this plug-in (Res.resx).</summary>
	static class Res
	{
		internal static readonly ResourceManager ResourceManager = new ResourceManager("_3S.ElreVia.DeviceEditorProfibusSlave.Res", typeof(Res).Assembly);

		/// <summary>
		/// When null, GetString uses the current UI culture.
		/// </summary>
		internal static CultureInfo Culture { get; set; }

		internal static string ErrorMaxInputs
		{
			get { return ResourceManager.GetString("ErrorMaxInputs", Culture); }
		}

		internal static string ErrorMaxOutputs
		{
			get { return ResourceManager.GetString("ErrorMaxOutputs", Culture); }
		}
	}
}
