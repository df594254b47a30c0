/*
 * Adds to the VisualEditor partial class the cursor kinds the editor distinguishes and three
 * private delegate types: one with no arguments, and two for grouping and ungrouping elements.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
	#region Using Directives

	using System;
	using System.Runtime;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;
	using System.Resources;
	using PELTELOR.ElreVia;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Commands;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Messages;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Online;
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.Core.OnlineHelp;
	using PELTELOR.ElreVia.VisualObject;
	using PELTELOR.ElreVia.VisualPaintCommands;
	using PELTELOR.ElreVia.VisualElem;
	using PELTELOR.ElreVia.Controls;
	using PELTELOR.ElreVia.LanguageModelUtilities;
	using PELTELOR.ElreVia.OnlineExpressionInterpreter;
    using PELTELOR.ElreVia.OnlineUI;
	using OnlineApplicationState = PELTELOR.ElreVia.Core.Online.ApplicationState;
	using PELTELOR.ElreVia.ApplicationObject;
	using PELTELOR.ElreVia.VisualElemRepository;
	using PELTELOR.ElreVia.Refactoring;
	using PELTELOR.ElreVia.DeviceObject;
	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.LibManObject;
	using PELTELOR.ElreVia.ConvertedIECCode;
	using PELTELOR.ElreVia.Utilities;
	using PELTELOR.ElreVia.DataSourceObject;
	using PELTELOR.ElreVia.UnitConversionObject;
	#endregion

	/// <summary>
	/// Editor control for visualizations.
	/// </summary>
	public partial class VisualEditor : UserControl, IVisualEditor3
	{
		#region Internal Structs
		/// <summary>
		/// Describes the cursor type in the visualization editor.
		/// </summary>
		public enum CursorType
		{
			/// <summary>
			/// The members have no explicit values, so they are numbered 0 to 8 in declaration
			/// order, starting with ARROW at 0; inserting a member shifts the numbers of every
			/// member after it.
			/// </summary>
			ARROW,
			HAND,
			MOVE,
			MODIFY,
			EDIT,
			LEFT,
			RIGHT,
			UP,
			DOWN
		}
		#endregion

		#region Delegates
		delegate void VoidDelegate();
		/// <summary>
		/// Receives the GUID of the group and the GUIDs of the elements the grouping affects.
		/// </summary>
		private delegate void GroupHandler(Guid gdGroup, IEnumerable<Guid> affectedElems);
		/// <summary>
		/// Same arguments as GroupHandler plus a moveOnly flag.
		/// </summary>
		private delegate void UngroupHandler(Guid gdGroup, IEnumerable<Guid> affectedElems, bool moveOnly);
		#endregion

	}
}
