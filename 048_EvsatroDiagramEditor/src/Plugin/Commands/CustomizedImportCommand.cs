/*
 * Hides and disables the platform command identified by OriginalDocumentCommandGuid in every menu,
 * yet forwards any batch execution to it unchanged, so it still runs when executed directly.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeBase.Guids;
using System;
using _3S.ElreVia.Core.Messages;
using ImportExport;
using Key;
using Outils;
using Specials;
using Welnefen.SafetyLibrary.Guids;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Firewall;
using Evsatro.Devices.Configurations.RTI.Object;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DiagnosticPages;
using Evsatro.DiagramEditor.Plugin.Atom.CmdMng.CustomizedCommands;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.DiagramEditor.Plugin.DiagramEditor.ToolWindows.ObjectsWindow;
using Evsatro.DiagramEditor.Plugin.EditorMgr;
using Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads;
using Evsatro.DiagramEditor.Plugin.Specials.RTI;
using Evsatro.Utilities;
using static Evsatro.DiagramEditor.Plugin.Atom.EditorMgr.PageCruProjectArchive;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{63F381A2-79D2-4270-987D-193AFDCAE12D}")]
    public class CustomizedImportCommand : BaseOveriddenCommand
    {
        // Document - Project Archive - Import Menu
        private static readonly Guid OriginalDocumentCommandGuid = new Guid("{97F08523-FF6E-4c15-A0C3-C0084FC5FE55}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalDocumentCommandGuid;  }
        }

        /// <summary>
        /// Returns false for both regular and context menus, so the entry never appears.
        /// </summary>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        /// <summary>
        /// Also false, so shortcuts bound to the original command cannot trigger it either.
        /// </summary>
        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {            
            // Adds no checks or side effects before or after the original command.
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
