/*
 * Draws the name column of the parameter selection table and adds bold to top-level rows whose
 * model node has children, such as a group holding parameters.
 */
using _3S.ElreVia.Controls.Controls;
using System.Drawing;

namespace _3S.ElreVia.DeviceEditorCIP
{
	public class ParamSelectRenderer : LabelTreeTableViewRenderer
	{
		/// <summary>
		/// One static instance without path ellipses, handed out by NormalString.
		/// </summary>
		private static ITreeTableViewRenderer s_normalString = new ParamSelectRenderer(false);

		public ParamSelectRenderer(bool bPathEllipses)
			: base(bPathEllipses)
		{
		}

		protected override FontStyle GetFontStyle(TreeTableViewNode node, int nColumnIndex)
		{
			if (node != null && node.Parent == null && node.View.GetModelNode(node).HasChildren)
				return base.GetFontStyle(node, nColumnIndex) | FontStyle.Bold;
			else
				return base.GetFontStyle(node,nColumnIndex);
		}

		public static ITreeTableViewRenderer NormalString
		{
			get
			{
				return s_normalString;
			}
		}
	}
}
