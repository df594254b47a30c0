/*
 * Maps each context menu command to its caption, taken from the localized Strings resources, with
 * an empty string for commands that have no text.
 */
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Base.ContextMenu
{
	/// <summary>
	/// Описывает команды в контекстном меню
	/// </summary>
	public static class ContextMenuCommandToString
	{

		/// <summary>
		/// Возвращает текст соответствующий команде
		/// </summary>
		/// <param name="command"></param>
		/// <returns>Текст, соответствующий команде</returns>
		public static string ToString(ContextMenuCommand command)
		{
			// Each case returns directly. A new ContextMenuCommand member needs its own case here,
			// or it falls to default and gets an empty string.
			switch (command)
			{
				// None and unmapped values both give an empty string, so a caller cannot tell them
				// apart by the result.
				case ContextMenuCommand.None:
					return string.Empty;

				case ContextMenuCommand.Cut:
					return Strings.DiagramEditorWrapper_Cut;

				case ContextMenuCommand.Copy:
					return Strings.DiagramEditorWrapper_Copy;

				case ContextMenuCommand.Paste:
					return Strings.DiagramEditorWrapper_Paste;

				case ContextMenuCommand.Delete:
					return Strings.DiagramEditorWrapper_Delete;

				case ContextMenuCommand.EditObject:
					return Strings.DiagramEditorWrapper_EditObject;

				case ContextMenuCommand.Reset:
					return Strings.DiagramEditorWrapper_Reset;

				case ContextMenuCommand.View:
					return Strings.DiagramEditorWrapper_View;

				case ContextMenuCommand.Grid:
					return Strings.DiagramEditorWrapper_Grid;

				case ContextMenuCommand.Rulers:
					return Strings.DiagramEditorWrapper_Rulers;

				case ContextMenuCommand.Ports:
					return Strings.DiagramEditorWrapper_Ports;

				case ContextMenuCommand.Arrowheads:
					return Strings.DiagramEditorWrapper_Arrowheads;

				case ContextMenuCommand.Shadows:
					return Strings.DiagramEditorWrapper_Shadows;

				case ContextMenuCommand.ZoomIn:
					return Strings.DiagramEditorWrapper_ZoomIn;

				case ContextMenuCommand.ZoomOut:
					return Strings.DiagramEditorWrapper_ZoomOut;
				
				case ContextMenuCommand.SnapToGrid:
					return Strings.DiagramEditorWrapper_SnapToGrid;

				case ContextMenuCommand.Properties:
					return Strings.DiagramEditorWrapper_Properties;

				case ContextMenuCommand.SiteSearch:
					return Strings.DiagramEditorWrapper_SiteSearch;

				// The import and export captions come from the command-name resources, not the
				// DiagramEditorWrapper_ group used by the other cases.
				case ContextMenuCommand.ImportFromCsv:
					return Strings.ImportCommand_Name;

				case ContextMenuCommand.ExportToCsv:
					return Strings.ExportCommand_Name;

				// Any value without a named case, including an integer cast to the enum, returns
				// an empty string instead of throwing.
				default:
					return string.Empty;
			}
		}
	}
}
