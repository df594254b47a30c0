using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.Views;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Products;
using Evsatro.Resources;
using Evsatro.Utilities.Print;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	[TypeGuid("C83617DA-7A5A-4EAA-BE27-F50A36E1854E")]
	public partial class ConfigAndConsumptionEditorView : IEditorView, IPrintableEx
	{
		#region Private Fields

		private ConfigAndConsumptionEditor _editor;

		private ConfigAndConsumptionPage _control;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// The page gets this view's own editor instance, so both share the same object state.
		/// </summary>
		public ConfigAndConsumptionEditorView()
		{
			_editor = new ConfigAndConsumptionEditor();
			_control = new ConfigAndConsumptionPage(_editor);
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets Editor associated to View
		/// </summary>
		public IEditor Editor => _editor;

		/// <summary>
		/// Gets a management title, also used by tabs, nodes is object directories, ... as reserved by other software
		/// </summary>
		public string Caption => Editor.GetObjectToRead().Name;

		/// <summary>
		/// Gets view's control instance
		/// </summary>
		public Control Control => _control;

		/// <summary>
		/// Gets docking position of view when opened
		/// </summary>
		public DockingPosition DefaultDockingPosition => DockingPosition.Document;

		/// <summary>
		/// Gets a description of object to be used in status bars, for example if fully qualified name is too long
		/// </summary>
		public string Description => Caption;

		/// <summary>
		/// Gets a big icon (for example, 32x32 pixels) for object, to be shown in lists
		/// </summary>
		public Icon LargeIcon => Icons.ConfigAndConsumption;

		/// <summary>
		/// Gets a list of panes to be shown in a special view tab
		/// </summary>
		public Control[] Panes => null;

		/// <summary>
		/// Gets possible docking positions
		/// </summary>
		public DockingPosition PossibleDockingPositions => DockingPosition.Document;

		/// <summary>
		/// Gets small icon (for example, 16x16 pixels) for object, to be shown in tabs and other, small items
		/// </summary>
		public Icon SmallIcon => Icons.ConfigAndConsumption;

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// The view exposes no positions, so every pair compares as equal.
		/// </summary>
		public int ComparePositions(long nPosition1, long nPosition2)
		{
			return 0;
		}

		public void GetSelection(out long nPosition, out int nLength)
		{
			// Position -1 with length 0 reports that nothing is selected.
			nPosition = -1;
			nLength = 0;
		}

		public void Mark(long nPosition, int nLength, object tag)
		{
			// nothing to do
		}

		public void Select(long nPosition, int nLength)
		{
			// nothing to do
		}

		public void UnmarkAll(object tag)
		{
			// nothing to do
		}

		#endregion Public Methods

		#region Command Methods

		/// <summary>
		/// No standard command is handled by this view.
		/// </summary>
		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return false;
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			// nothing to do
		}

		#endregion Command Methods

		#region Certification Methods

		/// <summary>
		/// Two views are equal when their editors point to the same project object.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as ConfigAndConsumptionEditorView;
			return other != null && Editor.Equals(other.Editor);
		}

		public override int GetHashCode()
		{
			int hashCode = 17;
			// Only the editor, which Equals compares; the control is left out.
			hashCode = hashCode * 23 + _editor.GetHashCode();
			return hashCode;
		}

		#endregion Certification Methods

		/// <summary>The host opens the view on an object through this; the editor reads it.</summary>
		public void SetObject(int projectHandle, Guid objectGuid)
		{
			_editor.SetObject(projectHandle, objectGuid);
		}
	}
}
