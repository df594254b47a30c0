using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Compression.Checksums;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.VisualObject
{
	// Written from the callers in the visualisation manager (VisualManagerObject and its halves) and VisuDownload.
	internal static partial class Utilities
	{
		/// <summary>
		/// A checksum of the object's stored content: each stored value under its keyword, in the
		/// order of the keywords (contained objects by their own content). The profile names the
		/// plug-in versions the content is stored for; the content here is stored one way for all.
		/// </summary>
		public static long CalculateObjectContentCRC(IObject obj, Profile profile)
		{
			Crc32 crc = new Crc32();
			crc.Update(Encoding.UTF8.GetBytes(ContentText(obj)));
			return crc.Value;
		}

		private static string ContentText(object value)
		{
			GenericObject2 stored = value as GenericObject2;
			if (stored != null)
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> entry in stored.GetStoredValues().OrderBy(e => e.Key, StringComparer.Ordinal))
					sb.Append(entry.Key).Append('=').Append(ContentText(entry.Value)).Append(';');
				return "{" + sb + "}";
			}
			if (value is string || value == null)
				return (string)value ?? string.Empty;
			IEnumerable items = value as IEnumerable;
			if (items != null)
				return "[" + string.Join(",", items.Cast<object>().Select(ContentText)) + "]";
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>The application the object stands below, or Guid.Empty.</summary>
		public static Guid GetApplicationGuid(IMetaObjectStub mos)
		{
			return Common.GetApplicationGuid(mos);
		}

		/// <summary>
		/// The path of a text list file in the project's folder, where the visualisation files of
		/// the project are written when they are not transferred to the controller (the folder the
		/// generated __VISU_PROJECTPATH names); lower-cased and with forward slashes as asked.
		/// </summary>
		public static string GetGlobalTextListFilePath(string stFileName, bool bLowerCase, bool bForwardSlashes)
		{
			string stProjectPath = APEnvironment.Engine.Projects.PrimaryProject.Path;
			string stFolder = stProjectPath != null ? Path.GetDirectoryName(stProjectPath) : Directory.GetCurrentDirectory();
			string stPath = Path.Combine(stFolder, stFileName);
			if (bLowerCase)
				stPath = stPath.ToLowerInvariant();
			if (bForwardSlashes)
				stPath = stPath.Replace('\\', '/');
			return stPath;
		}

		/// <summary>The text for an IEC string literal: $ written $$ and ' written $'.</summary>
		public static string MaskIecEscapeCharacters(string st)
		{
			if (st == null)
				return null;
			return st.Replace("$", "$$").Replace("'", "$'");
		}

		/// <summary>The device of that name in the project, or null.</summary>
		public static IMetaObjectStub FindDeviceObject(string stDeviceName, int nProjectHandle)
		{
			return FindObjectsByType(nProjectHandle, typeof(IDeviceObject))
				.FirstOrDefault(mos => string.Equals(mos.Name, stDeviceName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The application of that name below the device, or null.</summary>
		public static IMetaObjectStub FindApplicationObject(IMetaObjectStub deviceStub, string stApplicationName)
		{
			return FindObjectsByType(deviceStub.ProjectHandle, typeof(IApplicationObject), deviceStub.ObjectGuid)
				.FirstOrDefault(mos => string.Equals(mos.Name, stApplicationName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
