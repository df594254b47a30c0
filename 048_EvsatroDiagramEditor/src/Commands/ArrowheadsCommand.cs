/*
 * A toolbar toggle command tied to the Arrowheads context-menu command of the active diagram
 * editor. The base class supplies its enabled and checked state and its batch execution. Its
 * visibility override keeps it out of both the toolbar and the context menu.
 */
#region

using System.Drawing;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Base.ContextMenu;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{ed14bf7e-675f-48ed-b068-02ae011047d5}")]
    public class ArrowheadsCommand : BaseToolBarCommand
    {
        protected override ContextMenuCommand Command
        {
            get { return ContextMenuCommand.Arrowheads; }
        }

        public override string Name
        {
            get { return Resources.Strings.DiagramEditorWrapper_Arrowheads; }
        }

        public override Icon SmallIcon
        {
            get { return Properties.Resources.Arrowheads; }
        }

        /// <summary>
        /// BatchCommand returns this one static array on every call, so all callers share the same
        /// instance.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = {"diagram", "arrowheads"};

        public override string[] BatchCommand
        {
            get { return DummyBatchCommandIdentifiers; }
        }

        /// <summary>
        /// Replaces the base rule, which shows the command when the active toolbox is enabled. The
        /// command is therefore never shown, while Enabled and Checked still follow the active
        /// editor.
        /// </summary>
        public override bool IsVisible(bool isContextMenu)
        {
            return false;
        }
    }
}
