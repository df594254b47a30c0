/*
 * Renders property-grid cells whose value is a font-size object or a plain string, as one line of
 * text. DrawCell asks GetStringRepresentation for the text and draws it into the node's bounds.
 * The editable area and preferred width are simply the node's current bounds, so the cell never
 * asks for more room than it already has.
 */
namespace PELTELOR.ElreVia.VisualElem.RendererEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using PELTELOR.ElreVia.PropertyView;

	#region FontSizeObjectRenderer

	public class FontSizeObjectRenderer : IPropertyViewRenderer
	{
		#region IPropertyViewRenderer Members

		public void DrawCell(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, Graphics g)
		{
			if (nodeDescription == null)
				throw new ArgumentNullException("nodeDescription");

			// A null value draws nothing. That early exit comes before the Graphics check, so a
			// null g is only rejected when there is something to draw.
			if (nodeDescription.Value != null)
			{
				if (g == null)
					throw new ArgumentNullException("g");

				// Bounds is a struct copy, so shifting it 2 pixels right and narrowing it by 2
				// insets the text without changing the node's bounds.
				Rectangle bounds = nodeDescription.Bounds;
				bounds.X += 2;
				bounds.Width -= 2;

				TextFormatFlags flags = (TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
				TextRenderer.DrawText(g, GetStringRepresentation(nodeDescription, nColumnIndex), nodeDescription.Font, bounds, nodeDescription.ForeColor, Color.Transparent, flags);
			}
		}

		public System.Drawing.Rectangle GetEditableArea(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, System.Drawing.Graphics g)
		{
			return nodeDescription.Bounds;
		}

		public int GetPreferredWidth(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, System.Drawing.Graphics g)
		{
			return nodeDescription.Bounds.Width;
		}

		public string GetStringRepresentation(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
		{
			string stString;

			IFontSizeObject fontSizeObject = nodeDescription.Value as IFontSizeObject;
			if (fontSizeObject != null)
			{
				// An empty expression gives an empty cell even when a unit is set. Otherwise the
				// unit is added in angle brackets: expression "12" with unit "pt" gives "12 <pt>",
				// and expression "12" with no unit gives "12".
				stString = string.IsNullOrEmpty(fontSizeObject.Expression) ? string.Empty : fontSizeObject.Expression + (string.IsNullOrEmpty(fontSizeObject.Unit) ? string.Empty : " <" + fontSizeObject.Unit + ">");
			}
			else
			{
				// A value that is neither a font-size object nor a string becomes null here and is
				// shown as an empty string.
				stString = nodeDescription.Value as String;
			}

			return (stString == null) ? String.Empty : stString;
		}

		#endregion
	}

	#endregion
}
