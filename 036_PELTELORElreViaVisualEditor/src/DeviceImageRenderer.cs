/*
 * Loads a device picture for the visual editor and draws it behind the editor contents, shifting
 * and clipping the drawing so that it lands on the picture's display area. The constructor walks
 * from the edited object to its parent device, reads that device's target settings, and loads the
 * file whose key matches the configured image name. Every public call first checks the option
 * switches for templates, online and offline mode, and does nothing when the picture is hidden.
 * For best fit, SetScalingRectangles must run before OffsetCoordinates, because it stores the clip
 * rectangle and the online flag that OffsetCoordinates reads.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using System.Windows.Forms;
using System.Drawing;

namespace PELTELOR.ElreVia.VisualEditor
{
	internal class DeviceImageRenderer
	{
		/// <summary>
		/// Target settings of the parent device; they supply the image name and the OffsetX/OffsetY
		/// values, and stay null when no parent device is found.
		/// </summary>
		VisualizationTargetsettings _ts = null;
		Image _deviceImage = null;
		/// <summary>
		/// Ratio of image size to editor size; set by SetScalingRectangles, and 1 until then.
		/// </summary>
		double _dDiffX = 1, _dDiffY = 1;
		/// <summary>
		/// Set only by SetScalingRectangles; it tells OffsetCoordinates that _rectToClip holds a
		/// best-fit clip rectangle.
		/// </summary>
		private bool _bOnline = false;
		bool _bTemplate;
		Rectangle _rectToClip = Rectangle.Empty;

		public DeviceImageRenderer(int iProjectHandle, Guid objectGuid, bool bTemplate)
		{
			try
			{
				_bTemplate = bTemplate;
				IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, objectGuid);
				if (stub != null && stub.ParentObjectGuid != Guid.Empty)
				{
					IDeviceObject device = Utilities.GetParentDevice(stub);
					if (device != null)
					{
						_ts = new VisualizationTargetsettings(device.DeviceIdentification);
						if (_ts != null)
						{
							string sImageName = _ts.VisualizationEditorDeviceImageName;
							if (!string.IsNullOrEmpty(sImageName))
							{
								// Keys are compared exactly, so a name that differs in case finds
								// no file and no picture is loaded.
								foreach (string sFileKey in device.DeviceInfo.AdditionalFiles.FileRefKeys)
								{
									if (sFileKey == sImageName)
									{
										IRepositoryFileReference2 fileRef = device.DeviceInfo.AdditionalFiles[sFileKey] as IRepositoryFileReference2;
										if (fileRef != null)
										{
											string sPath = fileRef.GetFilePath;
											if (!string.IsNullOrEmpty(sPath))
											{
												// Any exception in this chain is swallowed, so a
												// failed load leaves _deviceImage null and
												// ShowDeviceImage returns false.
												_deviceImage = Image.FromFile(sPath);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The picture is shown only when each option for the current context allows it: the
		/// template option for templates, plus the online or offline option for the mode.
		/// </summary>
		private bool ShowInContext(bool bOnline)
		{
			if (_bTemplate && !OptionHelper.ShowDeviceImageInTemplates)
			{
				return false;
			}
			if (bOnline && !OptionHelper.ShowDeviceImageOnline)
			{
				return false;
			}
			if (!bOnline && !OptionHelper.ShowDeviceImageOffline)
			{
				return false;
			}
			return true;
		}

		internal bool ShowDeviceImage(bool bOnline)
		{
			if (!ShowInContext(bOnline))
			{
				return false;
			}
			return _deviceImage != null;
		}

		/// <summary>
		/// Example: image 800x600, editor 400x300, offset (100,50), display 320x240 gives ratios
		/// 2.0. The origin becomes (50,25), the far corner (420,290)/2 = (210,145), and the clip
		/// rectangle is (50,25,160,120). The scaled image always fills the editor size.
		/// </summary>
		internal void SetScalingRectangles(Size edSize, ref Rectangle rectScaledImage, ref Rectangle rectToClip, Size targetDisplaySize)
		{
			Image deviceImage = DeviceImage;
			if (deviceImage != null && OptionHelper.BestFit && OptionHelper.ShowDeviceImageOnline)
			{
				_bOnline = true;
				Size imageSize = deviceImage.Size; // how big is the image?
				Point iOrigin = new Point(OffsetX, OffsetY);
				Point iSize = new Point(OffsetX + targetDisplaySize.Width, OffsetY + targetDisplaySize.Height);
				rectScaledImage = new Rectangle(0, 0, imageSize.Width, imageSize.Height);
				_dDiffX = (imageSize.Width * 1.0) / edSize.Width;
				_dDiffY = (imageSize.Height * 1.0) / edSize.Height;
				// omit bestfit above
				rectScaledImage = new Rectangle(0, 0, edSize.Width, edSize.Height);

				iOrigin.X = (int)(iOrigin.X / _dDiffX);
				iOrigin.Y = (int)(iOrigin.Y / _dDiffY);
				iSize.X = (int)(iSize.X / _dDiffX);
				iSize.Y = (int)(iSize.Y / _dDiffY);
				rectToClip = new Rectangle(iOrigin, new Size(iSize.X - iOrigin.X, iSize.Y - iOrigin.Y));
				_rectToClip = rectToClip;
			}
		}

		internal void SetClippingRegion(Graphics g, bool bOnline, bool bBestFit, Rectangle rectScaledImage, Rectangle rectToClip)
		{
			if (!ShowInContext(bOnline))
			{
				return;
			}
			// Unions the display area with four 2000-pixel bands around the image bounds. The
			// surrounding translations cancel out, so the net transform is unchanged.
			if (_deviceImage != null && !bOnline)
			{
				g.TranslateTransform(-OffsetX, -OffsetY);
				Size imageSize = _deviceImage.Size;
				Region region = new Region(new Rectangle(OffsetX, OffsetY, 
					rectToClip.Width, rectToClip.Height));
				region.Union(new Rectangle(-2000, -2000, 2000, 6000)); // left
				region.Union(new Rectangle(0, -2000, imageSize.Width, 2000)); // top
				region.Union(new Rectangle(0, imageSize.Height, imageSize.Width, 2000)); // bottom
				region.Union(new Rectangle(imageSize.Width, -2000, 2000, 6000)); // right
				g.SetClip(region, System.Drawing.Drawing2D.CombineMode.Replace);
				g.TranslateTransform(OffsetX, OffsetY);
			}
		}

		internal void DrawDeviceImageAndTransformOrigin(Graphics g, bool bOnline, bool bBestFit, 
			Rectangle rectScaledImage, Rectangle rectToClip)
		{
			if (!ShowInContext(bOnline))
			{
				return;
			}
			if (_deviceImage != null)
			{
				// Best fit draws the picture stretched to the editor and moves the origin to the
				// clip corner. Otherwise it draws the picture at its natural size and moves the
				// origin by the settings offset.
				if (bOnline && bBestFit)
				{
					g.DrawImage(_deviceImage, rectScaledImage);
					g.SetClip(rectToClip);
					g.TranslateTransform(rectToClip.Left, rectToClip.Top);
				}
				else
				{
					Size imageSize = _deviceImage.Size;
					g.DrawImage(_deviceImage, new Rectangle(0, 0, imageSize.Width, imageSize.Height));
					g.TranslateTransform(OffsetX, OffsetY);
					g.SetClip(rectToClip);
				}
			}
		}

		internal void OffsetCoordinates(ref int iX, ref int iY, float fZoomFactor, bool bOnline)
		{
			if (!ShowInContext(bOnline))
			{
				return;
			}
			if (bOnline && _bOnline && OptionHelper.BestFit)
			{
				iX = iX - _rectToClip.Left;
				iY = iY - _rectToClip.Top;
			}
			else
			{
				// The offset is scaled by the zoom and truncated, so an offset of 100 at zoom 1.5
				// subtracts 150.
				iX = iX - (int)(OffsetX * fZoomFactor);
				iY = iY - (int)(OffsetY * fZoomFactor);
			}
		}

		internal void OffsetRect(ref Rectangle rect, float fZoomFactor, bool bOnline, Size editorSize)
		{
			if (!ShowInContext(bOnline))
			{
				return;
			}

			float fZoomFactorPrivate = 1.0f;

			if (bOnline && !OptionHelper.BestFit)
			{
				fZoomFactorPrivate = fZoomFactor;
			}

			int iRectOffsetX = OffsetX, iRectOffsetY = OffsetY;

			// In best fit the offset is scaled by editor/image size, so an editor 400 wide over an
			// image 800 wide turns OffsetX 100 into 50. The zoom is applied only online without
			// best fit.
			if (bOnline && OptionHelper.BestFit && _deviceImage != null)
			{
				Size imageSize = _deviceImage.Size; // how big is the image?
				double diffX = (editorSize.Width * 1.0) / imageSize.Width;
				double diffY = (editorSize.Height * 1.0) / imageSize.Height;
				iRectOffsetX = (int)(iRectOffsetX * diffX);
				iRectOffsetY = (int)(iRectOffsetY * diffY);
			}

			rect.Offset(new Point((int)(iRectOffsetX * fZoomFactorPrivate), (int)(iRectOffsetY * fZoomFactorPrivate)));
		}

		/// <summary>
		/// The device source image.
		/// </summary>
		internal Image DeviceImage
		{
			get
			{
				return _deviceImage;
			}
		}

		/// <summary>
		/// The pixels to shift the image to the left side
		/// </summary>
		internal int OffsetX
		{
			get
			{
				if (_ts != null)
				{
					return _ts.VisualizationEditorDeviceImageOffsetX;
				}
				return 0;
			}
		}

		/// <summary>
		/// The pixels to shift the image to the top side
		/// </summary>
		internal int OffsetY
		{
			get
			{
				if (_ts != null)
				{
					return _ts.VisualizationEditorDeviceImageOffsetY;
				}
				return 0;
			}
		}
	}
}
