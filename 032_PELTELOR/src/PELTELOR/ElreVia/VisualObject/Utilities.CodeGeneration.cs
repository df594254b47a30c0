using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The device a visualisation's code is generated for. Written from its caller (the code
	/// generation's static shapes, which take the byte order of that device).
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// The identification of the device above the object in the project tree, also where the device
		/// runs in simulation; null where no device is above it.
		/// </summary>
		public static IDeviceIdentification GetParentDeviceIdentificationIncludingSimulation(int nProjectHandle, System.Guid objectGuid)
		{
			IMetaObjectStub mosDevice = APEnvironment.ObjectManagerUtilities.FindOwningObject(nProjectHandle, objectGuid, typeof(IDeviceObject));
			if (mosDevice == null)
				return null;
			IMetaObject moDevice = APEnvironment.ObjectMgr.GetObjectToRead(mosDevice.ProjectHandle, mosDevice.ObjectGuid);
			IDeviceObject device = moDevice != null ? moDevice.Object as IDeviceObject : null;
			return device != null ? device.DeviceIdentification : null;
		}

		/// <summary>The warning that the client's start visualization is not found, so it shows any one of them.</summary>
		public static string InvalidStartVisuDisplayArbitrary(string stStartVisu)
		{
			return string.Format(Strings.InvalidStartVisuDisplayArbitrary, stStartVisu);
		}

		/// <summary>The font style as the number of the paint commands' font flags (FontStyleFlags), e.g. "6" for bold and underline.</summary>
		public static string ConvertFontStyle(System.Drawing.FontStyle style)
		{
			FontStyleFlags flags = FontStyleFlags.FS_NORMAL;
			if ((style & System.Drawing.FontStyle.Italic) != 0)
				flags |= FontStyleFlags.FS_ITALIC;
			if ((style & System.Drawing.FontStyle.Bold) != 0)
				flags |= FontStyleFlags.FS_BOLD;
			if ((style & System.Drawing.FontStyle.Underline) != 0)
				flags |= FontStyleFlags.FS_UNDERLINE;
			if ((style & System.Drawing.FontStyle.Strikeout) != 0)
				flags |= FontStyleFlags.FS_STRIKEOUT;
			return ((uint)flags).ToString();
		}

		/// <summary>The font's style as the number of the paint commands' font flags (FontStyleFlags), e.g. 3 for bold italic.</summary>
		public static uint ConvertFontStyle(PELTELOR.ElreVia.VisualElem.IFontDescription font)
		{
			return uint.Parse(ConvertFontStyle(font.Style));
		}
	}
}
