using System;
using System.Drawing.Imaging;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.TargetSettings;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Written from its callers (the visualisation manager's image declarations and VisuDownload):
	/// the image formats the target visualisation of the device a visualisation manager stands
	/// below shows, and those its images are converted to, from the device's target settings.
	/// </summary>
	internal class TargetVisualizationImageFormats
	{
		private readonly ITargetSettings _settings = NoSettings.Instance;

		public TargetVisualizationImageFormats(IMetaObject moVisuManager)
		{
			IDeviceObject device = FindDevice(moVisuManager.ProjectHandle, moVisuManager.ObjectGuid);
			if (device != null)
				_settings = APEnvironment.TargetSettingsMgr.Settings.GetTargetSettingsById(device.DeviceIdentification) ?? NoSettings.Instance;
		}

		/// <summary>The device the object stands below, or null.</summary>
		private static IDeviceObject FindDevice(int nProjectHandle, Guid gdObject)
		{
			for (Guid gd = gdObject; gd != Guid.Empty; )
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gd);
				if (typeof(IDeviceObject).IsAssignableFrom(mos.ObjectType))
					return APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gd).Object as IDeviceObject;
				gd = mos.ParentObjectGuid;
			}
			return null;
		}

		private string Value(LocalTargetSettings.TargetSetting setting)
		{
			return setting.GetStringValue(_settings);
		}

		public bool NativeSVGSupport
		{
			get { return LocalTargetSettings.TargetvisualizationNativeSVGSupport.GetBoolValue(_settings); }
		}

		public bool FullSVGSupport
		{
			get { return LocalTargetSettings.TargetvisualizationFullSVGSupport.GetBoolValue(_settings); }
		}

		/// <summary>The extension of the files an SVG image is converted to, e.g. "png".</summary>
		public string SVGReplacementExtension
		{
			get { return Value(LocalTargetSettings.TargetvisualizationSVGReplacementFormat).TrimStart('.').ToLowerInvariant(); }
		}

		public ImageFormat SVGReplacementFormat
		{
			get { return FormatOf(SVGReplacementExtension); }
		}

		/// <summary>The extension of the files the images of the formats to convert are converted to, e.g. "bmp".</summary>
		public string ImageReplacementExtension
		{
			get { return Value(LocalTargetSettings.TargetvisualizationImageReplacementFormat).TrimStart('.').ToLowerInvariant(); }
		}

		public ImageFormat ImageReplacementFormat
		{
			get { return FormatOf(ImageReplacementExtension); }
		}

		/// <summary>The image files the target cannot show, as patterns separated by '|'.</summary>
		public string ImageFormatsToConvert
		{
			get { return Value(LocalTargetSettings.TargetvisualizationImageFormatsToConvert); }
		}

		/// <summary>The bit counts of the bitmaps the target shows, separated by ','; empty for all.</summary>
		public string SupportedBMPBitCounts
		{
			get { return Value(LocalTargetSettings.TargetvisualizationSupportedBMPBitCounts); }
		}

		private static ImageFormat FormatOf(string stExtension)
		{
			switch (stExtension)
			{
				case "bmp":
					return ImageFormat.Bmp;
				case "jpg":
				case "jpeg":
					return ImageFormat.Jpeg;
				case "gif":
					return ImageFormat.Gif;
				case "tif":
				case "tiff":
					return ImageFormat.Tiff;
				default:
					return ImageFormat.Png;
			}
		}

		/// <summary>The settings of a manager below no device: each setting's default.</summary>
		private sealed class NoSettings : ITargetSettings
		{
			internal static readonly NoSettings Instance = new NoSettings();

			public string GetStringValue(string stSettingName, string stDefault)
			{
				return stDefault;
			}
		}
	}
}
