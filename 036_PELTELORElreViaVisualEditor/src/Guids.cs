namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	
	/// <summary>
	/// Holds GUID constants only. The values identify commands and view factories, so they must
	/// stay unchanged to keep matching them.
	/// </summary>
	internal abstract class Guids
	{
		#region Edit commands
		/// <summary>
		/// Guid for undo edit command.
		/// </summary>
		public static readonly Guid EditUndo = new Guid("{9ECCAF22-3293-4165-943E-88C2C40B4A58}");
		/// <summary>
		/// Guid for redo edit command.
		/// </summary>
		public static readonly Guid EditRedo = new Guid("{871B29A1-9E9F-47f9-A5CE-D56C40976743}");
		/// <summary>
		/// Guid for cut edit command.
		/// </summary>
		public static readonly Guid EditCut = new Guid("{586FB001-60CA-4dd1-A2F9-F9319EE13C95}");
		/// <summary>
		/// Guid for edit copy command.
		/// </summary>
		public static readonly Guid EditCopy = new Guid("{E76B8E0B-9247-41e7-93D5-80FE36AF9449}");
		/// <summary>
		/// Guid for edit paste command.
		/// </summary>
		public static readonly Guid EditPaste = new Guid("{73A7678B-2707-44f6-963B-8A4B3C05A331}");
		/// <summary>
		/// Guid for edit delete command.
		/// </summary>
		public static readonly Guid EditDelete = new Guid("{C5AAECF0-F55A-4864-871E-4584D1CCC9AF}");
		/// <summary>
		/// Guid for edit select all command.
		/// </summary>
		public static readonly Guid EditSelectAll = new Guid("{1C36CA5E-E26D-4edc-9AB7-C7D87690C328}");
		#endregion

		/// <summary>
		/// The GUID of the toolbox view factory.
		/// </summary>
		public static readonly Guid ToolboxViewFactory = new Guid("{1C243B97-28C7-494b-BF6C-4B158342FA86}");

        /// <summary>
        /// GUID of the tag toolbox view factory, separate from the ordinary toolbox factory above.
        /// </summary>
        public static readonly Guid TagToolboxViewFactory = new Guid("{bb2ddb9f-7490-4702-962c-e63194e7bd94}");

		/// <summary>
		/// The GUID of the property view factory.
		/// </summary>
		public static readonly Guid PropertyViewFactory = new Guid("{458169A4-3ABD-4340-AB70-8B75496D76AA}");

		/// <summary>
		/// GUID of the visual property page.
		/// </summary>
		public static readonly Guid VisualPropertyGuid = new Guid("{477D844B-9B2A-407E-90A4-D36FD6DDE2FC}");
		
		/// <summary>
		/// The UUID of the structured view devices factory.
		/// </summary>
		internal static readonly Guid StructuredViewDevices = 
			new Guid("{D9B2B2CC-EA99-4c3b-AA42-1E5C49E65B84}");


		/// <summary>
		/// The UUID of the structured view pous factory.
		/// </summary>
		internal static readonly Guid StructuredViewPous = 
			new Guid("{21AF5390-2942-461a-BF89-951AAF6999F1}");

	}
}
