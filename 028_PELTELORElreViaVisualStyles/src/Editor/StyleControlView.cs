/*
 * Chooses, per table cell, which helper draws and which helper edits a style row. GenericRenderer
 * and GenericEditor both look up the model row behind a view node and pick a helper from its entry
 * type: Font, Int (handled as a colour) or Image. Rows without an entry, and all other types, fall
 * back to a label renderer or a text box. The choice depends only on the entry type, not on the
 * column; the chosen helper still receives the column index.
 */
#region ***** Using *****

using PELTELOR.ElreVia.Controls.Controls;
using VisuStylesRes = PELTELOR.ElreVia.VisualStyles.Resources.Strings;

#endregion // Using

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	#region ///// GenericRenderer /////

	/// <summary>
	/// Every method forwards to the renderer chosen for the node, so drawing, sizing, text and
	/// tooltips always come from the same helper.
	/// </summary>
	internal class GenericRenderer : ITreeTableViewRenderer2
	{
		#region ***** Fields *****

		/// <summary>
		/// Created once per GenericRenderer and reused for every cell.
		/// </summary>
		private readonly ColoredFontViewRenderer FontRenderer = new BaseStyleAwareFontRenderer();
		private readonly BaseStyleAwareColorRenderer ColorRenderer = new BaseStyleAwareColorRenderer();
		private readonly BaseStyleAwareIconLabelRenderer ImageRenderer = new BaseStyleAwareIconLabelRenderer();

		#endregion // Fields

		#region ***** Methods *****

		public bool NeedsTooltip(TreeTableViewNode node, int nColumnIndex)
		{
			// Only helpers that also implement ITreeTableViewRenderer2 are asked. For any other
			// helper the answer is false.
			ITreeTableViewRenderer2 rendererImpl = this.GetRendererFromNode(node, nColumnIndex) as ITreeTableViewRenderer2;
			return rendererImpl != null && rendererImpl.NeedsTooltip(node, nColumnIndex);
		}

		public void DrawCell(TreeTableViewNode node, int nColumnIndex, System.Drawing.Graphics g)
		{
			this.GetRendererFromNode(node, nColumnIndex).DrawCell(node, nColumnIndex, g);
		}

		public System.Drawing.Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, System.Drawing.Graphics g)
		{
			return this.GetRendererFromNode(node, nColumnIndex).GetEditableArea(node, nColumnIndex, g);
		}

		public int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, System.Drawing.Graphics g)
		{
			return this.GetRendererFromNode(node, nColumnIndex).GetPreferredWidth(node, nColumnIndex, g);
		}

		public string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
		{
			return this.GetRendererFromNode(node, nColumnIndex).GetStringRepresentation(node, nColumnIndex);
		}

		private ITreeTableViewRenderer GetRendererFromNode(TreeTableViewNode node, int nColumnIndex)
		{
			if (node == null)
				throw new System.ArgumentNullException("null");
			if (node.View == null)
				throw new System.ArgumentException("The node is not associated with a view", "node");

			// Grouping rows, category rows and non-styles rows have no entry and use the label
			// renderer.
			StyleControlStylesNode stylesNode = node.View.GetModelNode(node) as StyleControlStylesNode;
			if (stylesNode != null && stylesNode.StyleEntry != null)
			{
				switch (stylesNode.StyleEntry.Type)
				{
					case VisualizationStyleEntryType.Font:
						return this.FontRenderer;
					// Int entries are drawn as colours.
					case VisualizationStyleEntryType.Int:
						return this.ColorRenderer;
					case VisualizationStyleEntryType.Image:
						return this.ImageRenderer;
				}
			}
			return CategoryAwareLabelRenderer.Singleton;
		}

		#endregion // Methods
	}

	#endregion // GenericRenderer

	#region ///// GenericEditor /////

	internal class GenericEditor : ITreeTableViewEditor
	{
		#region ***** Fields *****

		private readonly ColoredFontTreeTableViewEditor FontEditor = new ColoredFontTreeTableViewEditor(false);
		private readonly FileTreeTableViewEditor ImageFileEditor = new FileTreeTableViewEditor(VisuStylesRes.ImageFileDlgFilter, VisuStylesRes.ImageFileDlgTitle, new System.Guid("{B5739374-87A3-4960-AF7A-B43B332CC68E}"));

		#endregion // Fields

		#region ***** Methods *****

		/// <summary>
		/// The editor is picked again from the node alone. It matches the one used in BeginEdit
		/// only as long as the entry type has not changed in between.
		/// </summary>
		public object AcceptEdit(TreeTableViewNode node, System.Windows.Forms.Control control)
		{
			return this.GetEditorFromNode(node).AcceptEdit(node, control);
		}

		public System.Windows.Forms.Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			return this.GetEditorFromNode(node).BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
		}

		public bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return this.GetEditorFromNode(node).OneClickEdit(node, nColumnIndex);
		}

		private ITreeTableViewEditor GetEditorFromNode(TreeTableViewNode node)
		{
			if (node == null)
				throw new System.ArgumentNullException("null");
			if (node.View == null)
				throw new System.ArgumentException("The node is not associated with a view", "node");

			// Rows without an entry get the shared text box editor, as do entry types other than
			// Font, Int and Image.
			StyleControlStylesNode stylesNode = node.View.GetModelNode(node) as StyleControlStylesNode;
			if (stylesNode != null && stylesNode.StyleEntry != null)
			{
				switch (stylesNode.StyleEntry.Type)
				{
					case VisualizationStyleEntryType.Font:
						return this.FontEditor;
					case VisualizationStyleEntryType.Int:
						// Int entries are edited with the shared colour and alpha editor, in line
						// with the colour renderer.
						return ColorAndAlphaTreeTableViewEditor.ColorEditor;
					case VisualizationStyleEntryType.Image:
						return this.ImageFileEditor;
				}
			}

			return TextBoxTreeTableViewEditor.TextBox;
		}

		#endregion // Methods
	}

	#endregion // GenericEditor
}
