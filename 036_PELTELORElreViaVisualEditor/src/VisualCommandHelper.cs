using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// How the visual editor's commands reach the editor in front of the frame (written from its callers, the
	/// alignment, size, order, add-element and tab page commands, the element multiplier and the trend wizard).
	/// </summary>
	internal static class VisualCommandHelper
	{
		/// <summary>The compound visual editor in front of the frame, or null.</summary>
		internal static CompoundVisualEditor CurrentlyOpenCompoundVisualEditorInFront
		{
			get { return APEnvironment.Engine.Frame?.EditorViewInFront as CompoundVisualEditor; }
		}

		/// <summary>The visual editor in front of the frame, shown on its own or within a compound editor, or null.</summary>
		internal static VisualEditor CurrentOpenVisualEditorWithinCompoundElementList
		{
			get
			{
				IEditorView view = APEnvironment.Engine.Frame?.EditorViewInFront;
				if (view is CompoundVisualEditor compound)
					return compound.VisualEditor as VisualEditor;
				return view as VisualEditor;
			}
		}

		internal static bool CompoundVisualEditorActive
		{
			get { return CurrentlyOpenCompoundVisualEditorInFront != null; }
		}

		internal static bool VisualEditorActive
		{
			get { return APEnvironment.Engine.Frame?.EditorViewInFront is VisualEditor; }
		}

		/// <summary>The visual editor's commands show while a visual editor is in front.</summary>
		internal static bool IsVisualEditorCommandVisible(bool bContextMenu)
		{
			return CurrentOpenVisualEditorWithinCompoundElementList != null;
		}

		/// <summary>The names of the elements the visual editor in front offers in its toolbox.</summary>
		internal static string[] GetAvailableElements()
		{
			VisualEditor editor = CurrentOpenVisualEditorWithinCompoundElementList;
			List<string> names = new List<string>();
			if (editor != null)
			{
				foreach (ToolBox.IToolBoxItem item in editor.ToolBoxItems)
				{
					if (item is VisualElemToolBoxItem)
						names.Add(item.Name);
				}
			}
			return names.ToArray();
		}

		/// <summary>Adds the element of the given toolbox name to the visual editor in front; an unknown name adds nothing.</summary>
		internal static void AddVisualElement(string stElementName)
		{
			VisualEditor editor = CurrentOpenVisualEditorWithinCompoundElementList;
			if (editor == null)
				return;
			foreach (ToolBox.IToolBoxItem item in editor.ToolBoxItems)
			{
				VisualElemToolBoxItem elemItem = item as VisualElemToolBoxItem;
				if (elemItem != null && item.Name == stElementName)
				{
					editor.AddVisualElement(new VisualElementCreatorByToolboxItem(elemItem), null, true);
					return;
				}
			}
		}

		/// <summary>
		/// The size and spacing commands need an editable visual editor in front: the size-to-grid command one selected
		/// element, the others two (the first selected element is the reference).
		/// </summary>
		internal static class VisualCommandTypeEnabledHelper
		{
			internal static bool Enabled(VisualCommandType vcType)
			{
				VisualEditor editor = CurrentOpenVisualEditorWithinCompoundElementList;
				if (editor == null || editor.IsOnline())
					return false;
				return editor.SelectionCount >= (vcType == VisualCommandType.SizeToGrid ? 1 : 2);
			}
		}

		/// <summary>The order commands need an editable visual editor in front with a selected element.</summary>
		internal static class OrderHelper
		{
			internal static bool Enabled
			{
				get
				{
					VisualEditor editor = CurrentOpenVisualEditorWithinCompoundElementList;
					return editor != null && !editor.IsOnline() && editor.SelectionCount > 0;
				}
			}
		}
	}
}
