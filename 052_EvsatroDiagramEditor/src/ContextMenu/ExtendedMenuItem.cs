/*
 * Maps each context menu command to its localized display text, and defines a Windows Forms menu
 * item that carries a diagram shape and a command along with its text, click handler and optional
 * shortcut. The shape and command are set only in the constructors and can be read afterward
 * through the read-only properties.
 */
using Nevron.Diagram;
using Evsatro.Resources;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ContextMenu
{
    public static class ContextMenuCommandToString
    {
        /// <summary>
        /// Returns the localized resource string for the command. None, and any value without a
        /// case of its own, falls through to an empty string, so an unknown command yields blank
        /// text rather than an exception.
        /// </summary>
        public static string ToString(ContextMenuCommand command)
        {
            switch (command)
            {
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
                case ContextMenuCommand.Diagnostics:
                    return Strings.DiagramEditorWrapper_Diagnostics;
                case ContextMenuCommand.SiteSearch:
                    return Strings.DiagramEditorWrapper_SiteSearch;
                // The two CSV commands take their text from the import and export command
                // resources, not from the DiagramEditorWrapper strings.
                case ContextMenuCommand.ImportFromCsv:
                    return Strings.ImportCommand_Name;
                case ContextMenuCommand.ExportToCsv:
                    return Strings.ExportCommand_Name;
                default:
                    return string.Empty;
            }                
        }
    }

    /// <summary>
    /// The shape and command are assigned only by the constructors and exposed without setters, so
    /// they stay fixed for the item's lifetime. An item built with the parameterless constructor
    /// leaves both unset.
    /// </summary>
    public class ExtendedMenuItem : MenuItem
    {
        private NShape _shape;
        private ContextMenuCommand _command;

        /// <summary>
        /// Passing "-" as the text makes Windows Forms draw this item as a separator line rather
        /// than a clickable entry.
        /// </summary>
        public ExtendedMenuItem()
            : base("-")
        {
        }

        public ExtendedMenuItem(string text, System.EventHandler onClick, NShape shape, ContextMenuCommand command)
            : base(text, onClick)
        {
            _shape = shape;
            _command = command;
        }

        /// <summary>
        /// Same as the previous constructor, but it also binds a keyboard shortcut to the item.
        /// </summary>
        public ExtendedMenuItem(string text, System.EventHandler onClick, Shortcut shortcut, NShape shape, ContextMenuCommand command)
            : base(text, onClick, shortcut)
        {
            _shape = shape;
            _command = command;
        }

        public NShape Shape
        {
            get { return _shape; }
        }

        public ContextMenuCommand Command
        {
            get { return _command; }
        }

        private static void InitializeComponent()
        {
        }
    }
}
