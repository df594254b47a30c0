using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Base.ContextMenu
{
	/// <summary>
	/// Draws the menu items it is enabled for itself, with an image of its image list in front of
	/// the text.
	/// </summary>
	[ProvideProperty("ExtEnable", typeof(MenuItem))]
	[ProvideProperty("ImageIndex", typeof(MenuItem))]
	public class MenuExtender : Component, IExtenderProvider
	{
		private const int ImageMargin = 2;

		private readonly Dictionary<MenuItem, int> _imageIndexes = new Dictionary<MenuItem, int>();
		private readonly HashSet<MenuItem> _enabledItems = new HashSet<MenuItem>();

		public MenuExtender()
		{
		}

		public MenuExtender(IContainer container)
			: this()
		{
			container?.Add(this);
		}

		/// <summary>The font of the items when <see cref="SystemFont"/> is off; null takes the menu font.</summary>
		public Font Font { get; set; }

		public ImageList ImageList { get; set; }

		/// <summary>When on, the items are drawn in the system's menu font.</summary>
		public bool SystemFont { get; set; }

		public bool CanExtend(object extendee)
		{
			return extendee is MenuItem;
		}

		public bool GetExtEnable(MenuItem menuItem)
		{
			return _enabledItems.Contains(menuItem);
		}

		public void SetExtEnable(MenuItem menuItem, bool enable)
		{
			if (enable == _enabledItems.Contains(menuItem))
			{
				return;
			}

			menuItem.OwnerDraw = enable;
			if (enable)
			{
				_enabledItems.Add(menuItem);
				menuItem.MeasureItem += MenuItemMeasureItem;
				menuItem.DrawItem += MenuItemDrawItem;
			}
			else
			{
				_enabledItems.Remove(menuItem);
				menuItem.MeasureItem -= MenuItemMeasureItem;
				menuItem.DrawItem -= MenuItemDrawItem;
			}
		}

		public int GetImageIndex(MenuItem menuItem)
		{
			return _imageIndexes.TryGetValue(menuItem, out int index) ? index : -1;
		}

		public void SetImageIndex(MenuItem menuItem, int index)
		{
			_imageIndexes[menuItem] = index;
		}

		private Font ItemFont
		{
			get { return SystemFont || Font == null ? SystemInformation.MenuFont : Font; }
		}

		private Size ImageSize
		{
			get { return ImageList?.ImageSize ?? new Size(16, 16); }
		}

		private void MenuItemMeasureItem(object sender, MeasureItemEventArgs e)
		{
			var menuItem = (MenuItem)sender;
			if (menuItem.Text == "-")
			{
				e.ItemHeight = SystemInformation.MenuHeight / 2;
				e.ItemWidth = 0;
				return;
			}

			var textSize = e.Graphics.MeasureString(menuItem.Text, ItemFont);
			e.ItemHeight = System.Math.Max(ImageSize.Height + (2 * ImageMargin), (int)textSize.Height + (2 * ImageMargin));
			e.ItemWidth = ImageSize.Width + (4 * ImageMargin) + (int)textSize.Width;
		}

		private void MenuItemDrawItem(object sender, DrawItemEventArgs e)
		{
			var menuItem = (MenuItem)sender;
			e.DrawBackground();
			if (menuItem.Text == "-")
			{
				int y = e.Bounds.Top + (e.Bounds.Height / 2);
				e.Graphics.DrawLine(SystemPens.ControlDark, e.Bounds.Left + ImageSize.Width + (2 * ImageMargin), y, e.Bounds.Right, y);
				return;
			}

			int imageIndex = GetImageIndex(menuItem);
			if (ImageList != null && imageIndex >= 0 && imageIndex < ImageList.Images.Count)
			{
				ImageList.Draw(e.Graphics, e.Bounds.Left + ImageMargin, e.Bounds.Top + ((e.Bounds.Height - ImageSize.Height) / 2), imageIndex);
			}

			var textColor = !menuItem.Enabled ? SystemColors.GrayText : (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : SystemColors.MenuText;
			var textBounds = new Rectangle(e.Bounds.Left + ImageSize.Width + (3 * ImageMargin), e.Bounds.Top, e.Bounds.Width - ImageSize.Width - (3 * ImageMargin), e.Bounds.Height);
			TextRenderer.DrawText(e.Graphics, menuItem.Text, ItemFont, textBounds, textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
		}
	}
}
