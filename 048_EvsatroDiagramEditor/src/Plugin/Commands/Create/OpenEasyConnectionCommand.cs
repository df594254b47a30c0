/*
 * Adds a command that opens the ScanNetwork form, reusing the category and icons of the
 * scan-network command fetched from AP.CommandManager.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase;
using CodeBase.Guids;
using System;
using System.Drawing;
using Evsatro.DiagramEditor.Plugin.ScanNetwork;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Commands.Create
{
    [TypeGuid("{d3af4bdc-d863-41a9-8d12-088d2673b472}")]
    public class OpenEasyConnectionCommand : IStandardCommand
    {
        public string[] BatchCommand { get; } = new string[] { "easy-connection", "open" };



        /// <summary>
        /// Static and lazy, so the lookup by CommandGuids.ScanNetworkCommandGuid runs once, on the
        /// first read of Category, LargeIcon or SmallIcon, and every instance shares the result.
        /// </summary>
        private static Lazy<ICommand> LazyScanNetworkCommand = new Lazy<ICommand>(() => AP.CommandManager.GetCommand(CommandGuids.ScanNetworkCommandGuid));
        public Guid Category => LazyScanNetworkCommand.Value.Category;

        public string Description { get; } = Strings.EasyConnection_Menu;

        public bool Enabled => true;

        public Icon LargeIcon => LazyScanNetworkCommand.Value.LargeIcon;

        public string Name { get; } = Strings.EasyConnection_Menu;

        public Icon SmallIcon => LazyScanNetworkCommand.Value.SmallIcon;

        public string ToolTipText { get; } = Strings.EasyConnection_Menu;

        /// <summary>
        /// Offered in menus but not in context menus.
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public void ExecuteBatch(string[] arguments)
        {
            // Each call creates and shows a new ScanNetwork form; the arguments are not read.
            new Evsatro.DiagramEditor.Plugin.ScanNetwork.ScanNetwork().Show();
        }
    }
}
