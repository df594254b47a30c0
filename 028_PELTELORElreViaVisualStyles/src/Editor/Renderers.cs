/*
 * Supplies the background and cell drawing of the style editor's tree table rows. Each renderer
 * overrides GetBackColorBrush and passes its base brush as a fallback to RendererHelp.
 * RendererHelp returns the grey base-style brush for rows inherited from the base style, and
 * otherwise calls the fallback. The colour renderer also draws a square swatch for integer values
 * after the normal cell drawing.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	/// <summary>
	/// Background of the cells: rows taken over from the base style are shaded.
	/// </summary>
	internal static class RendererHelp
	{
		/// <summary>
		/// The light grey that marks rows taken over from the base style.
		/// </summary>
		internal static readonly Color BaseStyleBackColor = Color.FromArgb(235, 235, 235);

		internal static void DrawCellBackground(TreeTableViewNode node, int nColumnIndex, Graphics g, Brush backBrush)
		{
			// Fills the whole cell rectangle that the label renderer reports for this Graphics
			// with the given brush.
			g.FillRectangle(backBrush, LabelTreeTableViewRenderer.CellBounds(g));
		}

		internal static Brush GetBackColorBrushLocalization(TreeTableViewNode node, int nColumnIndex, Func<Brush> defaultBrush)
		{
			return defaultBrush();
		}

		internal static Brush GetBackColorBrushStyles(TreeTableViewNode node, int nColumnIndex, bool bCategory, Func<Brush> defaultBrush)
		{
			// Only rows of style nodes can be shaded; any other model node, or a node with no
			// view, keeps the default brush.
			StyleControlStylesNode stylesNode = node.View?.GetModelNode(node) as StyleControlStylesNode;
			// An entry row follows its own FromBaseStyle flag. A group row without an entry is
			// shaded only when every entry below it comes from the base style.
			bool bFromBase = stylesNode != null && (stylesNode.StyleEntry != null ? stylesNode.StyleEntry.FromBaseStyle : stylesNode.ContainsOnlyBaseChildren());
			return bFromBase ? new SolidBrush(BaseStyleBackColor) : defaultBrush();
		}
	}

	internal class CategoryAwareLabelRenderer : LabelTreeTableViewRenderer
	{
		internal static readonly CategoryAwareLabelRenderer Singleton = new CategoryAwareLabelRenderer();

		private CategoryAwareLabelRenderer() : base(false) { }

		protected override Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
		{
			// Tells the helper whether the row is a category node; the default brush comes from
			// the label renderer.
			return RendererHelp.GetBackColorBrushStyles(node, nColumnIndex, node.View?.GetModelNode(node) is StyleControlStylesCategoryNode, () => base.GetBackColorBrush(node, nColumnIndex));
		}
	}

	internal class BaseStyleAwareFontRenderer : ColoredFontViewRenderer
	{
		protected override Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
		{
			return RendererHelp.GetBackColorBrushStyles(node, nColumnIndex, false, () => base.GetBackColorBrush(node, nColumnIndex));
		}
	}

	/// <summary>
	/// Int entries are colours (ARGB): the cell shows a swatch of the colour before its value.
	/// </summary>
	internal class BaseStyleAwareColorRenderer : LabelTreeTableViewRenderer
	{
		internal BaseStyleAwareColorRenderer() : base(false) { }

		protected override Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
		{
			return RendererHelp.GetBackColorBrushStyles(node, nColumnIndex, false, () => base.GetBackColorBrush(node, nColumnIndex));
		}

		/// <summary>
		/// The base draws the label first, so the swatch is painted over its left edge.
		/// </summary>
		public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
		{
			base.DrawCell(node, nColumnIndex, g);
			object value = node.GetValue(nColumnIndex);
			// Only int values get a swatch; other types draw as plain labels.
			if (value is int)
			{
				// The swatch is a square with side Height-2, one pixel in from the top left: an 18
				// pixel high cell gets a 16×16 square.
				Rectangle bounds = CellBounds(g);
				using (Brush swatch = new SolidBrush(Color.FromArgb((int)value)))
					g.FillRectangle(swatch, bounds.X + 1, bounds.Y + 1, bounds.Height - 2, bounds.Height - 2);
			}
		}
	}
}
