/*
 * Customizes the text status field identified by the fixed GUID. Its text, colors, visibility and
 * double-click command pass through unchanged from the original field. The only change is the
 * width, which grows when the text needs more room.
 */
using System;
using System.Drawing;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;

namespace Evsatro.DiagramEditor
{
	[TypeGuid("{43726DE8-42B2-451C-AC16-D094D3219FB7}")]
	public class CustomizedOperatingStateStatusField : ICustomizedTextStatusField
	{
		public Guid OriginalStatusFieldGuid
		{
			get
			{
				return new Guid("{79848691-21e2-4031-b4e3-336445711bc9}");
			}
		}

		private const int AverageCharacterSize = 6;

		/// <summary>
		/// The width is estimated at six units per character and used only if it exceeds the
		/// original width. For example, 30 characters give 180. Non-text fields keep their original
		/// width.
		/// </summary>
		public int GetWidth(IStatusField originalStatusField)
		{
			if (originalStatusField is ITextStatusField textOriginalStatusField)
			{
				int width = AverageCharacterSize * textOriginalStatusField.Text.Length;

				if (width > originalStatusField.Width)
				{
					return width;
				}
			}

			return originalStatusField.Width;
		}

		public string GetText(ITextStatusField originalStatusField)
		{
			return originalStatusField.Text;
		}

		public Color GetForeColor(IStatusField originalStatusField)
		{
			return originalStatusField.ForeColor;
		}

		public Color GetBackColor(IStatusField originalStatusField)
		{
			return originalStatusField.BackColor;
		}

		public bool IsVisible(IStatusField originalStatusField)
		{
			return originalStatusField.Visible;
		}

		public ICommand GetDoubleClickCommand(IStatusField originalStatusField)
		{
			return originalStatusField.DoubleClickCommand;
		}
	}
}
